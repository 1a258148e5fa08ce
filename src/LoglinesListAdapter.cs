/*
 * Supplies the rows for an Android list of loglines. Each row shows the logline's text, with a
 * bullet beside the entry whose ID matches the screenplay's current logline. The screenplay is
 * read again on every bind, so the bullet follows the current logline whenever the rows are
 * redrawn.
 */
using System;
using Android.App;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Java.Lang;
using Android.Gestures;
using Android.Media;
using Environment = System.Environment;

namespace RensaVan
{
	public class LoglinesListAdapter : BaseAdapter 
	{
		Activity activity;
		Screenplay screenplay;
		public List<Logline> loglines;

		public LoglinesListAdapter (Activity activity, List<Logline> loglinesList, Screenplay theScreenplay)
		{
			try
			{
				this.activity = activity;
				screenplay = theScreenplay;
				loglines = loglinesList;
			}
			catch (System.Exception ex)
			{
				// A failure here is shown as a short toast and is not propagated to the caller.
				Toast.MakeText(activity, ex.ToString(), ToastLength.Short).Show();
			}

		}

		public override int Count 
		{
			get 
			{
				return loglines.Count;
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			// Returns the boxed position; use GetItemAtPosition to get the Logline itself.
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{

			View view = convertView;

			if (view == null) // no view to re-use, create new
				view = activity.LayoutInflater.Inflate(Resource.Layout.SignatureListLogLineView, null);

			TextView tt = view.FindViewById(Resource.Id.textViewLoglineItemText) as TextView;
			TextView dt = view.FindViewById(Resource.Id.textViewLoglineItemDetail) as TextView;
			dt.Visibility = ViewStates.Gone;
			
			ImageView bullet = view.FindViewById(Resource.Id.imageViewDotLogline) as ImageView;
			// The bullet is hidden first so that a recycled row never keeps a bullet from an
			// earlier position.
			bullet.Visibility = ViewStates.Gone;
			
			// Requires screenplay.CurrentLogline to be non-null, and the match is made by
			// LoglineID rather than by reference.
			Logline selectedLogline =screenplay.CurrentLogline;
			Logline logline = loglines[position] ;	
			tt.Text = logline.LogLine;
			
			
			if (selectedLogline.LoglineID == logline.LoglineID)
			{
				bullet.Visibility = ViewStates.Visible;
			}

			return view;
		}
		public Logline GetItemAtPosition(int position)
		{
			return loglines[position];
		}
		
		
		
		
		
	}
}

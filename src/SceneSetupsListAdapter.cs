/*
 * Lists a scene's setups in setup cells, in the same way as the payoff list. Each row gets a
 * description shortened to 150 characters, a main go-to button tagged with the setup id, and
 * visibility set by ShowingAll. Tapping the main button passes the id to the activity to open that
 * setup. Binding errors are logged and rethrown, so they reach the list view.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;

namespace RensaVan
{
	public class SceneSetupsListAdapter : BaseAdapter
	{
		ProjectActionBarActivity _activity;
		bool _showingAll;
		UtilityFunctions _utilityFunctions;
		ImageButton imgMainGoTo;
		ImageButton imgSubGoTo;

		public List<SceneSetup> sceneCardSetups;

		public SceneSetupsListAdapter (Activity activity, List<SceneSetup> sceneSetups)
		{
			try 
			{
				_activity = (ProjectActionBarActivity)activity;
				sceneCardSetups = sceneSetups;
				_utilityFunctions = new UtilityFunctions ();

			}
			catch (System.Exception ex) 
			{
				Toast.MakeText (activity, ex.ToString (), ToastLength.Long).Show ();
			}
		}

		public override int Count
		{
			get {
				return sceneCardSetups.Count; 
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			try {
				View view = convertView; 

				if (view == null)
					view = _activity.LayoutInflater.Inflate (Resource.Layout._BoardCardSetupCell, null);

				TextView txtDescription = view.FindViewById<TextView> (Resource.Id._BoardCardSetupCellMainTextTextView);
				TextView txtSubText = view.FindViewById<TextView> (Resource.Id._BoardCardSetupCellSubTextTextView);

				imgMainGoTo = view.FindViewById<ImageButton>(Resource.Id._BoardCardSetupCellMainTextGoToButton);
				// The handler is detached first, so rebinding a recycled cell never stacks a
				// second one.
				imgMainGoTo.Click -= ImgMainGoTo_Click;
				imgMainGoTo.Click += ImgMainGoTo_Click;

				imgSubGoTo = view.FindViewById<ImageButton>(Resource.Id._BoardCardSetupCellSubTextGoToButton);
				imgSubGoTo.Click -= ImgSubGoTo_Click;
				imgSubGoTo.Click += ImgSubGoTo_Click;

				ImageView imgLinkedAttachment = view.FindViewById<ImageView>(Resource.Id._BoardCardAttachmentCellLinkedAttachmentImageView);

				SceneSetup o = sceneCardSetups[position];
				imgMainGoTo.Tag = o.SceneSetupID;
				// Hidden on every bind. ShowingAll mode changes it only to invisible, so it never
				// becomes visible.
				imgSubGoTo.Visibility = ViewStates.Gone;

				string _tempStr = o.Description;
				// Example: a 151-character description shows its first 150 characters plus "...".
				// A description of 150 characters or fewer shows unchanged.
				if (_tempStr.Length > 150) {
					txtDescription.Text = _tempStr.Substring(0, 150) + "...";
				} else {
					txtDescription.Text = o.Description;	
				}

				// In ShowingAll mode the buttons become invisible rather than gone, so they keep
				// their space in the cell. The link mark appears only when SceneCardID is above 0.
				if (!this.ShowingAll) {
					imgLinkedAttachment.Visibility = ViewStates.Gone;
					imgMainGoTo.Visibility = ViewStates.Visible;
				} else {
					if (o.SceneCardID > 0) {
						imgLinkedAttachment.Visibility = ViewStates.Visible;
						imgMainGoTo.Visibility = ViewStates.Invisible;
						imgSubGoTo.Visibility = ViewStates.Invisible;
					} else {
						imgLinkedAttachment.Visibility = ViewStates.Invisible;
						imgMainGoTo.Visibility = ViewStates.Invisible;
						imgSubGoTo.Visibility = ViewStates.Invisible;
					}
				}

				return view;
			} catch (System.Exception ex) {
				Android.Util.Log.Error ("SceneSetupsListAdapter", ex.ToString ());
				throw;
			}
		}

		void ImgSubGoTo_Click (object sender, EventArgs e)
		{
			ImageButton __sender = (ImageButton)sender;

			_activity.GoToScenePayoffID (Convert.ToInt32 (__sender.Tag));
		}

		void ImgMainGoTo_Click (object sender, EventArgs e)
		{
			ImageButton __sender = (ImageButton)sender;

			// Opens the setup whose id GetView stored in the main button's tag.
			_activity.GoToSceneSetupID (Convert.ToInt32 (__sender.Tag));
		}

		public SceneSetup GetItemAtPosition (int position)
		{
			return sceneCardSetups [position];
		}

		public bool ShowingAll
		{
			get {
				return _showingAll; 
			}
			set
			{
				_showingAll = value;
			}
		}
	}
}

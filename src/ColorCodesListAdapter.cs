/*
 * Adapts a list of ColorCode objects to rows showing the description and a color swatch. The
 * swatch background is built from the code's alpha, red, green and blue values. The list reference
 * is the caller's own, so the caller's edits appear after NotifyDataSetChanged. GetItem and
 * GetItemId return the position; GetItemAtPosition returns the object.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace RensaVan
{
	class ColorCodesListAdapter : BaseAdapter
	{
		Activity activity;
		public List<ColorCode> colorCodes;

		public ColorCodesListAdapter(Activity activity,	List<ColorCode> colorCodes)
		{
			this.activity = activity;
			this.colorCodes = colorCodes;
		}

		public override int Count
		{
			get { return colorCodes.Count; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{	
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			try {
				View view = convertView;
				if (view == null)
				{
					view = activity.LayoutInflater.Inflate (Resource.Layout.colorCodesListItem, null);
				}	

				TextView title = view.FindViewById<TextView> (Resource.Id.txtColorName);
				ColorCode ccitem = colorCodes [position];
				title.Text = ccitem.Description;

				TextView TxtColor = view.FindViewById<TextView>(Resource.Id.lblColor);
				Android.Graphics.Color fillColor = new Android.Graphics.Color (); 
				// Color.Argb takes components in alpha, red, green, blue order, each 0 to 255; for
				// example (255, 255, 0, 0) gives opaque red.
				fillColor = Android.Graphics.Color.Argb (ccitem.AlphaValue, ccitem.RedValue, ccitem.GreenValue, ccitem.BlueValue);
				TxtColor.SetBackgroundColor (fillColor);

				return view; 
			}
			catch(System.Exception ex) {
				Android.Util.Log.Error ("ColorCodesListAdapter", ex.ToString ());
				throw;
			}
		}
		public ColorCode GetItemAtPosition(int position) {

			return colorCodes [position];
		}
	}
}

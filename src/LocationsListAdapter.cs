/*
 * Supplies the rows for an Android list of scene locations. Each row shows the location's name and
 * description, a thumbnail, and a marker when the location's ID equals the selected location ID.
 * GetView fills either a recycled row or a newly inflated one. The thumbnail is decoded from the
 * attached object's stored bytes at 128 by 96, and a default drawable is used when there is no
 * image object or the bytes are empty. Callers get the chosen SceneLocation through
 * GetItemAtPosition, because GetItem returns only the position.
 */
using System;
using Android.App;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Media;
using Environment = System.Environment;
using Java.Util;
using Java.Lang;
using Java.Math;
using Android.Graphics;
using Android.Content.PM;
using Android.Gestures;

namespace RensaVan
{
	public class LocationsListAdapter : BaseAdapter 
	{
		Activity activity;
		public List<SceneLocation> sceneLocations;
		public int _selectedLocationID;
		UtilityFunctions _utilityFunctions;

		public LocationsListAdapter (Activity activity, List<SceneLocation> locations, int selectedLocationID)
		{
			this.activity = activity;
			sceneLocations = locations;
			_selectedLocationID = selectedLocationID;
			_utilityFunctions = new UtilityFunctions ();

		}

		public override int Count 
		{
			get 
			{
				return sceneLocations.Count;
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			// Returns the boxed position rather than the location, so a row's data has to be read
			// through GetItemAtPosition.
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			try
			{
			View view = convertView;

			if (view == null) // no view to re-use, create new
				view = activity.LayoutInflater.Inflate(Resource.Layout.NumberedSDListLocationsView, null);

			ImageView img = view.FindViewById<ImageView>(Resource.Id.ItemImage);
			TextView tt = view.FindViewById<TextView>(Resource.Id.ItemText);
			TextView dt = view.FindViewById<TextView>(Resource.Id.ItemDetail);
			// The row layout is shared with suggestion lists, so its accept and cancel buttons and
			// rejected text are hidden on every bind.
			view.FindViewById<ImageButton>(Resource.Id.acceptSuggestionImageButton).Visibility = ViewStates.Gone;
			view.FindViewById<ImageButton>(Resource.Id.cancelSuggestionImageButton).Visibility = ViewStates.Gone;
			view.FindViewById<TextView>(Resource.Id.textViewRejectedSuggestionText).Visibility = ViewStates.Gone;

			ImageView isc = view.FindViewById<ImageView>(Resource.Id.selectedImageViewNumberSDItem);
			
			SceneLocation sceneLocation =sceneLocations[position];

			tt.Text = sceneLocation.Location;
			dt.Text = sceneLocation.Description;
			SceneLocationObject sceneLocationImageObject = sceneLocation.SceneLocationImageObject;
			if (sceneLocationImageObject == null)
			{
				img.SetImageResource(Resource.Drawable.Thumbnail);
			}
			else
			{
				AttachedObject attachedObject = new AttachedObject();
				// The image object holds only an ID, so the attached object is loaded from the
				// location's own database to reach its thumbnail bytes.
				attachedObject.InitWithID(sceneLocationImageObject.AttachedObjectID, sceneLocation.database);
				byte[] bytes = attachedObject.GetThumbNailImageBytes();
				if (bytes.Length != 0)
				{
					Android.Graphics.Bitmap image = _utilityFunctions.bytesToUIImage(bytes, 128, 96);
					if (image != null)
				{
					img.SetImageBitmap(image);
				}
				}
				else
				{
					img.SetImageResource(Resource.Drawable.Thumbnail);
				}
			}

			// The marker's visibility is set in both branches because a recycled row may still
			// show it from a different location.
			if (sceneLocation.SceneLocationID == SelectedLocationID)
				{
					isc.Visibility = ViewStates.Visible;
				}
				else
				{
					isc.Visibility = ViewStates.Gone;
				}

			return view;
			}
			catch (System.Exception ex)
			{
				// The error is logged with its stack trace and then rethrown, so the list still
				// sees the failure.
				Android.Util.Log.Error ("LocationsListAdapter", ex.ToString ());
				throw;
			}
		}
		public SceneLocation GetItemAtPosition(int position)
		{
			return sceneLocations[position];
		}

		public int SelectedLocationID
		{
			get {return _selectedLocationID;}
			set 
			{
				_selectedLocationID = value;
			}
		}

	}
}

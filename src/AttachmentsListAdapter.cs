/*
 * Binds a list of AttachedObject entries to list rows, one row per entry. Each row shows a
 * thumbnail or a fallback image, the title, and a background colour taken from the object's Color
 * index. A marker appears on the row whose AttachedObjectID matches the selected ID. The list and
 * the selected ID are passed in at construction, and SelectedAttachedObjectID can be changed
 * later; rows show the new value the next time GetView draws them.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using Android.Graphics;

namespace RensaVan
{
	public class AttachmentsListAdapter : BaseAdapter
	{
		Activity activity;
		/// <summary>
		/// This is the caller's list object, not a copy, and Count and GetView read it directly.
		/// </summary>
		public List<AttachedObject> attachments;
		public int _selectedAttachedObjectID;
		UtilityFunctions _utilityFunctions = new UtilityFunctions ();

		public AttachmentsListAdapter (Activity activity, List<AttachedObject> attachments, int selectedAttachedObjectID)
		{
			this.activity = activity;
			this.attachments = attachments;
			this._selectedAttachedObjectID = selectedAttachedObjectID;
		}

		#region implemented abstract members of BaseAdapter

		public override int Count {
			get {
				return this.attachments.Count;
			}
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		/// <summary>
		/// The row id is simply the position, so an id follows the slot rather than the attachment
		/// when items move or are removed.
		/// </summary>
		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			try
			{
				var view = convertView; // re-use an existing view, if one is available
				if (view == null) // otherwise create a new one
					view = activity.LayoutInflater.Inflate(Resource.Layout.attachment_cell_layout, null);
				LinearLayout attachmentListViewLayout = view.FindViewById<LinearLayout>(Resource.Id.attachmentListViewLayout);
				ImageView iv = view.FindViewById<ImageView>(Resource.Id.attachmentImage);
				TextView nameTextView = view.FindViewById<TextView>(Resource.Id.nameTextView);
				TextView typeTextView = view.FindViewById<TextView>(Resource.Id.typeTextView);
				ImageButton cmdUp = view.FindViewById<ImageButton>(Resource.Id.cmdUp);
				ImageButton cmdDown = view.FindViewById<ImageButton>(Resource.Id.cmdDown);
				TextView lblPosition = view.FindViewById<TextView>(Resource.Id.lblPosition);
				// The reorder buttons and the position label are hidden in every row this adapter
				// draws.
				cmdUp.Visibility = ViewStates.Gone;
				cmdDown.Visibility = ViewStates.Gone;
				lblPosition.Visibility = ViewStates.Gone;
				ImageView ivSelected = view.FindViewById<ImageView>(Resource.Id.ivSelected);
				AttachedObject ao = this.attachments [position];
				byte[] thumbnailBytes = ao.GetThumbNailImageBytes ();
				// The image view is cleared first, so a recycled row does not keep the previous
				// item's picture when a thumbnail fails to decode.
				iv.SetImageDrawable (null);
				// An empty byte array means there is no thumbnail, so the bundled drawable is
				// shown. Non-empty bytes that decode to null leave the image blank.
				if (thumbnailBytes.Length > 0) {
					Bitmap bm = this._utilityFunctions.bytesToUIImage (thumbnailBytes, 128, 96);
					if (bm != null) {
						iv.SetImageBitmap (bm);
					}
				}
				else {
					iv.SetImageResource (Resource.Drawable.OlympusCatManual);
				}
				nameTextView.Text = ao.Title;
				attachmentListViewLayout.SetBackgroundColor (this._utilityFunctions.AttachmentColorForIndex(ao.Color));
				// The else branch matters because a recycled view may still show the marker from
				// an earlier row.
				if (ao.AttachedObjectID == this.SelectedAttachedObjectID) {
					ivSelected.Visibility = ViewStates.Visible;
				}
				else {
					ivSelected.Visibility = ViewStates.Gone;
				}
				return view;
			}
			catch (Exception e) {
				// e.ToString() includes the stack trace, and the rethrow still passes the failure
				// to the caller.
				Android.Util.Log.Error ("AttachmentsListAdapter", e.ToString ());
				throw;
			}
		}

		/// <summary>
		/// Returns the AttachedObject itself, whereas GetItem returns only the position.
		/// </summary>
		public AttachedObject GetItemAtPosition (int position)
		{
			return this.attachments[position];
		}

		#endregion

		public int SelectedAttachedObjectID {
			get { return this._selectedAttachedObjectID; }
			set { this._selectedAttachedObjectID = value; }
		}
	}
}

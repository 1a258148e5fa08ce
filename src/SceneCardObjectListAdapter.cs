/*
 * Shows the objects attached to a scene card, one attachment cell per entry. GetView reuses or
 * inflates the cell and hides every optional button and icon. It then shows the ones the current
 * mode needs and loads the attachment by id from the entry's database to get its title and
 * thumbnail. The two go-to buttons carry ids in their Tag. The click handlers read those ids back
 * and pass them to the owning activity, to open the attachment or to edit the entry. ShowingAll
 * switches between the editing layout and a mode that only marks which attachments are linked.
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
	public class SceneCardObjectListAdapter : BaseAdapter
	{
		/// <summary>
		/// Must be a ProjectActionBarActivity, because the click handlers call its navigation
		/// methods.
		/// </summary>
		ProjectActionBarActivity _activity;
		bool _showingAll;
		UtilityFunctions _utilityFunctions;

		public List<SceneCardObject> sceneCardObjects;

		/// <summary>
		/// The cast to ProjectActionBarActivity throws for any other activity. That exception is
		/// caught and its text is shown in a long toast instead of reaching the caller.
		/// </summary>
		public SceneCardObjectListAdapter (Activity activity, List<SceneCardObject> sceneCardObjects)
		{
			try 
			{
				_activity = (ProjectActionBarActivity)activity;
				this.sceneCardObjects = sceneCardObjects;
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
				return sceneCardObjects.Count; 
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
					view = _activity.LayoutInflater.Inflate (Resource.Layout._BoardCardAttachmentCell, null);

				ImageView thumbNail = view.FindViewById<ImageView> (Resource.Id._BoardCardAttachmentCellImageView);
				TextView txtTitle = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellTitleText);
				TextView txtDescription = view.FindViewById<TextView> (Resource.Id._BoardCardAttachmentCellDescriptionLabel);
				ImageView imgLinkedAttachment = view.FindViewById<ImageView>(Resource.Id._BoardCardAttachmentCellLinkedAttachmentImageView);
				ImageButton imgMainGoTo = view.FindViewById<ImageButton>(Resource.Id._BoardCardAttachmentCellMainTextGoToButton);
				// Every optional control is hidden first, because a recycled cell keeps whatever
				// visibility the previous row left behind.
				imgMainGoTo.Visibility = ViewStates.Gone;
				// Removing the handler before adding it keeps exactly one subscription, however
				// many times the same cell is rebound.
				imgMainGoTo.Click -= CmdGoTo_Click;
				imgMainGoTo.Click += CmdGoTo_Click;
				ImageButton imgSubGoTo = view.FindViewById<ImageButton>(Resource.Id._BoardCardAttachmentCellSubTextGoToButton);
				imgSubGoTo.Visibility = ViewStates.Gone;
				imgSubGoTo.Click -= CmdGoToDescription_Click;
				imgSubGoTo.Click += CmdGoToDescription_Click;
				ImageButton imgDescriptionGO = view.FindViewById<ImageButton> (Resource.Id._BoardCardAttachmentCellDescriptionTextGoToButton);
				imgDescriptionGO.Visibility = ViewStates.Gone;
				TextView imgDescriptionIcon = view.FindViewById<TextView>(Resource.Id._BoardCardAttachmentCellDescriptionImageView);
				imgDescriptionIcon.Visibility = ViewStates.Gone;

				SceneCardObject o = sceneCardObjects[position];
				// CmdGoTo_Click and CmdGoToDescription_Click read these ids back from the tags
				// when the buttons are tapped.
				imgMainGoTo.Tag = o.AttachedObjectID;
				imgSubGoTo.Tag = o.SceneCardObjectID;

				// In normal mode both go-to buttons and the description are shown. In ShowingAll
				// mode the buttons stay hidden and the link mark shows for entries with an id
				// above 0. For other entries the mark is invisible but still takes up space.
				if (!this.ShowingAll) {
					imgLinkedAttachment.Visibility = ViewStates.Gone;
					imgMainGoTo.Visibility = ViewStates.Visible;
					imgSubGoTo.Visibility = ViewStates.Visible;
					txtDescription.Text = o.Description;
				} else {
					if (o.SceneCardObjectID > 0) {
						imgLinkedAttachment.Visibility = ViewStates.Visible;
					} else {
						imgLinkedAttachment.Visibility = ViewStates.Invisible;
					}
				}

				AttachedObject attachment = new AttachedObject ();
				attachment.InitWithID (o.AttachedObjectID, o.database);

				byte[] cover = attachment.GetThumbNailImageBytes ();
				// An empty byte array means no thumbnail. The old image is cleared first, so a
				// recycled cell does not show the previous row's picture.
				thumbNail.SetImageBitmap (null);
				if (cover.Length != 0) {
					Bitmap _coverImage = _utilityFunctions.bytesToUIImage (cover, 128, 96);
					if (_coverImage != null)
						thumbNail.SetImageBitmap (_coverImage);
				}

				txtTitle.Text = attachment.Title;

				return view;
			} catch (System.Exception ex) {
				Android.Util.Log.Error ("SceneCardObjectListAdapter", ex.ToString ());
				throw;
			}
		}

		void CmdGoToDescription_Click (object sender, EventArgs e)
		{
			ImageButton __sender = (ImageButton)sender;

			// Convert.ToInt32 turns the boxed tag back into the id that GetView stored.
			_activity.EditSceneCardObjectWithID (Convert.ToInt32 (__sender.Tag));
		}

		void CmdGoTo_Click (object sender, EventArgs e)
		{
			ImageButton __sender = (ImageButton)sender;

			_activity.GoToAttachmentID (Convert.ToInt32 (__sender.Tag));
		}

		public SceneCardObject GetItemAtPosition (int position)
		{
			return sceneCardObjects [position];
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

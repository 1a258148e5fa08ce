/*
 * Binds a list of CharacterObject items to list rows that show an attachment thumbnail and title,
 * plus a description and two navigation buttons when ShowingAll is false. Each row's controls
 * store an ID in their Tag, so the shared click and touch handlers can tell which item was hit.
 * The buttons pass those IDs back to the ProjectActionBarActivity, and lifting a finger off a
 * preview hands the matching object to the CharacterFragment. GetView reads ShowingAll on every
 * bind, so a change affects only rows bound after it.
 */
using System;
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.Graphics;

using Android.Widget;
using Android.Views;
using Android.OS;

namespace RensaVan
{
	public class CharacterAttachmentsListAdapter : BaseAdapter
	{
		private ProjectActionBarActivity	activity;
		private CharacterFragment 			parent;
		private bool 						_showingAll;
		private UtilityFunctions			_utilityFunctions;

		public List<CharacterObject> characterObjects;

		/// <summary>
		/// Both casts throw if the activity is not a ProjectActionBarActivity or the fragment is
		/// not a CharacterFragment. The list is held by reference, so later changes to it are seen
		/// by Count and GetView.
		/// </summary>
		public CharacterAttachmentsListAdapter (Activity activity, Android.Support.V4.App.Fragment parent, List<CharacterObject> characterObjects)
		{
			this.activity 	= (ProjectActionBarActivity) activity;
			this.characterObjects		= characterObjects;
			this.parent				= (CharacterFragment) parent;
		}

		public override int Count
		{
			get { return this.characterObjects.Count; }
		}

		/// <summary>
		/// Returns the position itself rather than the object; GetItemAtPosition returns the
		/// CharacterObject.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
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
				View view = convertView; // re-use an existing view, if one is available

				if (view == null)
				{
					// otherwise create a new one
					view = activity.LayoutInflater.Inflate (Resource.Layout.ALV_AttachedMainRow, null);
				}

				// Used below only to decode the thumbnail bytes into a bitmap.
				this._utilityFunctions = new UtilityFunctions ();


				ImageView	imgPreview 				= view.FindViewById<ImageView>(Resource.Id.imgPreview);
				// Recycled rows keep their earlier handlers, so handlers are attached only when
				// the row is first inflated.
				if (convertView == null)
					imgPreview.Touch 				+= new EventHandler<View.TouchEventArgs>(this.ImgAttachment_Touch);

				TextView 	txtAttachment			= view.FindViewById<TextView> (Resource.Id.txtAttachment);
				TextView	txtAttachmentDescription= view.FindViewById<TextView> (Resource.Id.txtAttachmentDescription);
				ImageView   imgPrimaryDisplay	    = view.FindViewById<ImageView> (Resource.Id.imgPrimaryDisplay);

				ImageButton cmdGoToAttachment		= view.FindViewById<ImageButton>(Resource.Id.cmdGoToAttachment);
				// The buttons and indicators are hidden on every bind so a recycled row starts
				// from a known state; the mode checks below show them again as needed.
				cmdGoToAttachment.Visibility	 	= ViewStates.Gone;
				if (convertView == null)
					cmdGoToAttachment.Click  		+= new EventHandler(this.CmdGoTo_Click);

				ImageButton cmdGoToDescription		= view.FindViewById<ImageButton>(Resource.Id.cmdGoToDescription);
				cmdGoToDescription.Visibility	 	= ViewStates.Gone;
				if (convertView == null)
					cmdGoToDescription.Click  		+= new EventHandler(this.CmdGoToDescription_Click);

				ImageButton cmdPrimaryImage			= view.FindViewById<ImageButton>(Resource.Id.cmdPrimaryImage);
				cmdPrimaryImage.Visibility	 		= ViewStates.Gone;

				TextView	txtPrimaryIndicator		= view.FindViewById<TextView> (Resource.Id.txtPrimaryDisplay);
				txtPrimaryIndicator.Visibility	 	= ViewStates.Gone;

				CharacterObject characterObject = this.characterObjects[position];

				// The go-to button carries the attached object's ID while the other controls carry
				// the character object's ID; the handlers read these back with Convert.ToInt32.
				cmdGoToAttachment.Tag				= (int)characterObject.AttachedObjectID;
				cmdPrimaryImage.Tag					= (int)characterObject.CharacterObjectID;
				cmdGoToDescription.Tag				= (int)characterObject.CharacterObjectID;
				imgPreview.Tag						= (int)characterObject.CharacterObjectID;

				view.Tag							= (int)characterObject.CharacterObjectID;

				txtAttachmentDescription.Text 		= String.Empty;

				// Invisible rather than Gone keeps the indicator's space, so rows stay aligned
				// whether or not the flag is set.
				if (characterObject.PrimaryDisplayFlag == 0) {
					txtPrimaryIndicator.Visibility = ViewStates.Invisible;
				} else {
					txtPrimaryIndicator.Visibility = ViewStates.Visible;
				}

				// In the normal mode the buttons and description are shown and the primary display
				// image is removed. In ShowingAll mode the image is shown only for IDs above 0; an
				// ID of 0 leaves a blank space of the same size.
				if (this.ShowingAll == false) {
					imgPrimaryDisplay.Visibility		= ViewStates.Gone;
					cmdGoToAttachment.Visibility 		= ViewStates.Visible;
					cmdGoToDescription.Visibility 		= ViewStates.Visible;

					txtAttachmentDescription.Text 		= characterObject.Description;

				} else {
					if (characterObject.CharacterObjectID > 0) {
						imgPrimaryDisplay.Visibility		= ViewStates.Visible;
					} else {
						imgPrimaryDisplay.Visibility		= ViewStates.Invisible;
					}
					

				}

				// The attached object is loaded from the character object's database on every
				// bind, and its title and thumbnail come from it.
				AttachedObject attachedObject = new AttachedObject ();
				attachedObject.InitWithID (characterObject.AttachedObjectID, characterObject.database);

				byte[] ba =  attachedObject.GetThumbNailImageBytes ();

				// The image view is cleared first, so a recycled row does not show an earlier
				// thumbnail when this one is empty.
				imgPreview.SetImageDrawable (null);
				// An empty byte array means there is no thumbnail, and a null bitmap from decoding
				// at 128 by 96 also leaves the preview cleared.
				if (ba.Length > 0) {

					Bitmap bmp = this._utilityFunctions.bytesToUIImage (ba, 128, 96);

					if (bmp != null) {
						imgPreview.SetImageBitmap (bmp);
					}
				}
					

				txtAttachment.Text 	= attachedObject.Title;
				return view;

			} catch (System.Exception ex) {
				// The error is logged and then rethrown, so the exception still propagates to the
				// list view.
				Android.Util.Log.Error ("CharacterAttachmentsListAdapter", ex.ToString ());
				throw;
			}
		}


		private void ImgAttachment_Touch (object sender, View.TouchEventArgs e)
		{
			// Lifting the finger off the preview selects the character object, only when
			// ShowingAll is false.
			if (this.ShowingAll == false && e.Event.Action == MotionEventActions.Up) {


				ImageView 	cmdFakeButton	= (ImageView)sender;

				//Now get caller via tag

				foreach (CharacterObject o in this.characterObjects) {
					// This scans for the first object whose ID matches the tag; if none matches,
					// nothing is selected.
					if (o.CharacterObjectID == Convert.ToInt32 (cmdFakeButton.Tag)) {

						this.parent.CharacterObjectSelected (o);

						break;
					}
				}
			}
		}

		private void CmdGoToDescription_Click(object sender, EventArgs e)
		{

			ImageButton 	cmdGoTo	= (ImageButton)sender;
			// Opens the editor for the character object whose ID is stored in the button's tag.
			this.activity.EditCharacterObjectWithID (Convert.ToInt32(cmdGoTo.Tag));

								
		}

		private void cmdPrimaryImage_Click(object sender, EventArgs e)
		{
			ImageButton 	cmdFakeButton	= (ImageButton)sender;

			//Now get caller via tag

			foreach (CharacterObject o in this.characterObjects) {
				if (o.CharacterObjectID == Convert.ToInt32(cmdFakeButton.Tag)) {

					this.parent.CharacterObjectSelected (o);

					break;
				}

			}
		}


		private void CmdGoTo_Click(object sender, EventArgs e)
		{

			ImageButton 	cmdGoTo	= (ImageButton)sender;
			// The tag holds the AttachedObjectID, not the character object's ID.
			this.activity.GoToAttachmentID (Convert.ToInt32(cmdGoTo.Tag));


		}

		// Get item at position
		public CharacterObject GetItemAtPosition (int position)
		{
			// An out-of-range position throws, just as the list indexer does.
			return this.characterObjects [position];
		}
			
		public bool ShowingAll
		{
			get { return this._showingAll; }
			set { this._showingAll = value; }
		}
	}
}

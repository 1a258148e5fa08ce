/*
 * Lists the characters attached to a scene card, using attachment cells. For each entry GetView
 * loads the character by id. If the character has an image object, GetView also loads the
 * attachment holding its picture, and otherwise falls back to a portrait icon. The go-to buttons
 * carry the character id and the entry id in their tags. The click handlers pass these to the
 * activity to open the character or to edit the entry. ShowingAll swaps the editing buttons for a
 * linked mark, and any exception while binding makes GetView return null.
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
	public class SceneCharactersListAdapter : BaseAdapter
	{
		ProjectActionBarActivity _activity;
		bool _showingAll;
		UtilityFunctions _utilityFunctions;

		public List<SceneCardCharacter> sceneCardCharacters;

		public SceneCharactersListAdapter (Activity activity, List<SceneCardCharacter> characters)
		{
			try 
			{
				// The cast requires a ProjectActionBarActivity. If it fails, the exception text is
				// shown in a long toast rather than thrown.
				_activity = (ProjectActionBarActivity)activity;
				sceneCardCharacters = characters;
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
				return sceneCardCharacters.Count; 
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
				imgMainGoTo.Visibility = ViewStates.Gone;
				// The handler is removed and then added again, so a recycled cell keeps a single
				// subscription.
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

				SceneCardCharacter o = sceneCardCharacters[position];
				// The character is loaded on each bind, from the same database as the entry.
				Character character = new Character ();
				character.InitWithID (o.CharacterID, o.database);

				imgMainGoTo.Tag = character.CharacterID;
				imgSubGoTo.Tag = o.SceneCardCharacterID;

				CharacterObject characterImageObject = character.CharacterImageObject;
				// With no image object, or with empty thumbnail bytes, the default portrait icon
				// is shown. Otherwise the bytes are decoded, and if decoding gives null the
				// thumbnail is not set.
				if (characterImageObject == null) {
					thumbNail.SetImageResource (Resource.Drawable.CharacterPortraitIcon);
				} else {
					AttachedObject attachment = new AttachedObject ();
					attachment.InitWithID (characterImageObject.AttachedObjectID, character.database);

					byte[] cover = attachment.GetThumbNailImageBytes ();
					if (cover.Length != 0) {
						Bitmap _coverImage = _utilityFunctions.bytesToUIImage (cover, 128, 96);
						if (_coverImage != null)
							thumbNail.SetImageBitmap (_coverImage);
					} else {
						thumbNail.SetImageResource (Resource.Drawable.CharacterPortraitIcon);
					}
				}
				// The description is cleared before the mode check. Only normal mode fills it with
				// the entry's description, so rows in ShowingAll mode show it empty.
				txtDescription.Text = "";

				if (!this.ShowingAll) {
					imgLinkedAttachment.Visibility = ViewStates.Gone;
					imgMainGoTo.Visibility = ViewStates.Visible;
					imgSubGoTo.Visibility = ViewStates.Visible;
					txtDescription.Text = o.Description;
				} else {
					// In ShowingAll mode, entries with an id above 0 show the link mark. Entries
					// with 0 or below keep the mark's space but hide it.
					if (o.SceneCardCharacterID > 0) {
						imgLinkedAttachment.Visibility = ViewStates.Visible;
					} else {
						imgLinkedAttachment.Visibility = ViewStates.Invisible;
					}
				}

				txtTitle.Text = character.CharacterName;

				return view;
			} catch (System.Exception ex) {
				
			}
			return null;
		}

		void CmdGoToDescription_Click (object sender, EventArgs e)
		{
			ImageButton __sender = (ImageButton)sender;

			_activity.EditSceneCardCharacterWithID (Convert.ToInt32 (__sender.Tag));
		}

		void CmdGoTo_Click (object sender, EventArgs e)
		{
			ImageButton __sender = (ImageButton)sender;

			// The tag was set from character.CharacterID, so this opens the character itself
			// rather than its link to the scene.
			_activity.GoToCharacterID (Convert.ToInt32 (__sender.Tag));
		}

		public SceneCardCharacter GetItemAtPosition (int position)
		{
			return sceneCardCharacters [position];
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

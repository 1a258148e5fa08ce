/*
 * Binds a list of Character objects to list rows. Each row shows the name, the description, a
 * thumbnail or a placeholder icon, and a check mark when the character's CharacterID equals the
 * selected ID. GetView reuses recycled rows, so every visual property is set on each call rather
 * than only on first inflation. Changing SelectedCharacterID does not redraw the rows already on
 * screen; the list must be rebound for the new check mark to show.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace RensaVan
{
	public class CharactersListAdapter : BaseAdapter
	{
		Activity activity;
		public List<Character> characters;
		/// <summary>
		/// Compared with each character's CharacterID in GetView to decide which row gets the check
		/// mark.
		/// </summary>
		int _selectedCharacterID;

		UtilityFunctions _utilityFunctions = new UtilityFunctions ();

		public CharactersListAdapter(Activity activity,	List<Character> characters, int selectedCharacterID)
		{
			this.activity = activity;
			this.characters = characters;
			_selectedCharacterID = selectedCharacterID;
		}

		public override int Count
		{
			get { return characters.Count; }
		}

		/// <summary>
		/// Returns the position boxed, not the Character; callers wanting the object use
		/// GetItemAtPosition.
		/// </summary>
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
				// convertView is a recycled row from the ListView; a new row is inflated only when
				// none is available.
				if (view == null)
				{
					view = activity.LayoutInflater.Inflate (Resource.Layout.characterListItem, null);

				}	

				ImageView charListImage = view.FindViewById<ImageView>(Resource.Id.charListImage);
				TextView charListTitle = view.FindViewById<TextView>(Resource.Id.charListTitle);
				TextView charListDescription = view.FindViewById<TextView>(Resource.Id.charListDescription);
				ImageView checkMark = view.FindViewById<ImageView>(Resource.Id.charListCheckMark);
				ImageButton charListDeleteButton = view.FindViewById<ImageButton>(Resource.Id.charListDeleteButton);
				ImageButton charListSortButton = view.FindViewById<ImageButton>(Resource.Id.charListSortButton);
				TextView charListSortSequence = view.FindViewById<TextView>(Resource.Id.charListSortSequence);

				// The row layout also carries delete and sort controls, which this adapter hides
				// on every bind.
				charListDeleteButton.Visibility = ViewStates.Gone;
				charListSortButton.Visibility = ViewStates.Gone;
				charListSortSequence.Visibility = ViewStates.Gone;

				var character = characters[position];
				charListTitle.Text = character.CharacterName;
				charListDescription.Text = character.Description;

				var characterImageObject = character.CharacterImageObject;

				// The placeholder icon is used both when there is no image object and when its
				// thumbnail is zero bytes.
				if (characterImageObject == null) {
					charListImage.SetImageResource (Resource.Drawable.ic_person_white);
				} else { // Attached image file

					AttachedObject attachedObject = new AttachedObject();
					attachedObject.InitWithID(characterImageObject.AttachedObjectID, character.database);

					byte[] imageBytes = attachedObject.GetThumbNailImageBytes();

					if (imageBytes.Length != 0)
					{
						// The thumbnail is scaled to 128 by 96; if conversion returns null, the
						// ImageView is left as it was, so a recycled row keeps its earlier image.
						Bitmap sizedImage = _utilityFunctions.bytesToUIImage(imageBytes, 128, 96);
						if (sizedImage != null)
						{
							charListImage.SetImageBitmap(sizedImage);
						}
					} else {
						charListImage.SetImageResource (Resource.Drawable.ic_person_white);
					}
				}

				// Both branches set visibility because a recycled row may still show the mark from
				// another character.
				if (character.CharacterID == this.SelectedCharacterID) {
					checkMark.Visibility = ViewStates.Visible;
				} else {
					checkMark.Visibility = ViewStates.Gone;
				}

				return view; 
			}
			catch(System.Exception ex) {
				Android.Util.Log.Error ("CharactersListAdapter", ex.ToString ());
				// Logs the failure under the adapter's tag, then rethrows with the original stack
				// trace.
				throw;
			}
		}
		public Character GetItemAtPosition(int position) {

			return characters [position];
		}
		public int SelectedCharacterID
		{
			get { return this._selectedCharacterID; }
			set { this._selectedCharacterID = value; }
		}
	}
}

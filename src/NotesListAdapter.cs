/*
 * Supplies the rows of the notes list: each row shows a note's title on a background tinted by its
 * color index, with a checkmark on the row whose ID equals SelectedNoteID. It holds the caller's
 * list by reference, so row positions match that list. GetView reuses recycled rows and hides the
 * widgets of the shared row layout that notes do not use.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;



namespace RensaVan {
	public class NotesListAdapter : BaseAdapter
	{
		Activity activity;
		/// <summary>
		/// The same list instance the fragment passes in, so positions line up with the fragment's
		/// stickyNotes.
		/// </summary>
		public List<StickyNote> notes;

		/// <summary>
		/// Compared against each note's StickyNoteID in GetView to decide which row gets the
		/// checkmark.
		/// </summary>
		public int _selectedNoteID;

		UtilityFunctions _utilityFunctions = new UtilityFunctions();

		public NotesListAdapter (Activity activity, List<StickyNote> notes,int selectedNoteID)
		{
			this.activity = activity;
			this.notes = notes;
			this._selectedNoteID = selectedNoteID;
		}

		public override int Count {
			get { return notes.Count; }
		}

		public override Java.Lang.Object GetItem (int position) {

			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			try {
				View thisView = convertView;

				// A row is inflated only when no recycled view is supplied. Every field below is
				// reset, so a recycled row carries no stale state.
				if (thisView == null)
					thisView = activity.LayoutInflater.Inflate (Resource.Layout.scene_row_all_features, null);

				var mainLayout = thisView.FindViewById<LinearLayout> (Resource.Id.llRowFrame);

				var imgCircle = thisView.FindViewById<ImageView> (Resource.Id.imgRowCircle);
				// The row layout includes widgets that notes do not use, so they are hidden on
				// every call.
				imgCircle.Visibility = ViewStates.Gone;

				var tfRowTitle = thisView.FindViewById<TextView> (Resource.Id.tfRowTitle);

				var tfCardNumber = thisView.FindViewById<TextView> (Resource.Id.tfCardNumber);

				var cmdAdd = thisView.FindViewById<ImageButton> (Resource.Id.cmdRowAdd);
				cmdAdd.Visibility = ViewStates.Gone;

				var cmdStrikeThrough = thisView.FindViewById<ImageButton> (Resource.Id.cmdStrikeThrough);
				cmdStrikeThrough.Visibility = ViewStates.Gone;

				var tfSceneSetting = thisView.FindViewById<TextView> (Resource.Id.tfSceneSetting);
				tfSceneSetting.Visibility = ViewStates.Gone;

				var imgAttachedCheckMark = thisView.FindViewById<ImageView> (Resource.Id.imgAttachedCheckMark);


				StickyNote note = notes [position];

				tfRowTitle.Text = note.Title;
				mainLayout.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (note.Color));

				// Visibility is set in both branches because a recycled row may still show the
				// previous row's checkmark.
				if (note.StickyNoteID == SelectedNoteID) {
					imgAttachedCheckMark.Visibility = ViewStates.Visible;
				}
				else {
					imgAttachedCheckMark.Visibility = ViewStates.Gone;
				}

				return thisView;
			}
			catch (System.Exception ex){
				Android.Util.Log.Error ("NotesListAdapter", ex.ToString ());
				// The error is logged with the adapter's tag and then rethrown unchanged.
				throw;
			}
		}

		public StickyNote GetItemAtPosition(int position) {
			return notes [position];
		}


		public int SelectedNoteID {
			get {
				return this._selectedNoteID;
			}
			set {
				this._selectedNoteID = value;
			}
		}


	}
}

/*
 * Shows a set of sticky notes one at a time as a colored card, with a scrollable list mode, a
 * color picker popup, add and delete buttons, and swipe navigation. OnViewCreated loads every note
 * from the database, sorts them with SortStickyNotesByColor and restores the note last shown from
 * the DefaultSetting table. The shared state is viewingStickyNoteID: each handler changes it and
 * then calls FillCardForCurrentlyViewingStickyNote, which draws that note, sets the previous and
 * next arrows and writes the ID back to the database. Text edits are saved when a field loses
 * focus, so most handlers first call ForceFocusChangeOnEditTextWithFocus to save pending text
 * before the viewed note changes.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Locations;
using Android.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Java.Lang;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Mono.Data.Sqlite;
using System.Data;
using Java.Util.Zip;
using Language = Java.Lang.String;
using Android.Provider;
using System.Timers;
using Android.Animation;
using Android.Webkit;

namespace RensaVan {
	public class NotesFragment : Android.Support.V4.App.Fragment, Android.Views.View.IOnTouchListener, Android.Views.GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Taken from the container in OnCreateView; used to build the color picker popup and the
		/// delete confirmation dialog.
		/// </summary>
		Android.Content.Context thisContext;
		ProjectActionBarActivity myActionBarActivity;
		Screenplay screenplay;

		RelativeLayout rlMainLayout;
		RelativeLayout rlNoNotes;
		LinearLayout llMainCardNote;
		ImageButton cmdDelete;
		ImageButton cmdView;
		ImageButton cmdAdd;
		ImageButton cmdColorCode;
		Button cmdPrevious;
		Button cmdNext;
		EditText tfTitle;
		EditText tfNote;

		LinearLayout llNotesList;
		ListView lstNotes;

		int mShortAnimationDuration;
		int mLongAnimationDuration;

		NotesListAdapter notesListAdapter;

		/// <summary>
		/// ID of the note on the card, with 0 meaning no note is shown. Handlers find the note by
		/// matching this against stickyNotes, and FillCardForCurrentlyViewingStickyNote stores it
		/// as LastVisibleNoteID.
		/// </summary>
		int viewingStickyNoteID;
		/// <summary>
		/// SaveCurrentlyEditingStickyNote writes only while this is true, and both it and
		/// FillCardForCurrentlyViewingStickyNote reset it to false.
		/// </summary>
		bool currentStickyNoteChanged;

		Android.Views.GestureDetector _gestureDetector;

		UtilityFunctions _utilityFunctions;
		/// <summary>
		/// In-memory copy of all notes. It is re-sorted after loading, title changes and color
		/// changes, and its order defines the previous and next neighbours and the list row
		/// positions.
		/// </summary>
		List<StickyNote> stickyNotes = new List<StickyNote>();

		/// <summary>
		/// 0 shows the single card and 1 shows the list; cmdView_Click toggles it and
		/// lstNotes_ItemClick returns it to 0.
		/// </summary>
		int viewMode;

		/// <summary>
		/// Recreated on every color-code tap and dismissed by a color choice or by the cancel
		/// button.
		/// </summary>
		PopupWindow colorPicker;

		Button cmdColor1,cmdColor2,cmdColor3,cmdColor4,cmdColor5,cmdColor6,cmdColor7,cmdColor8,cmdColor9,cmdColor10;
		Button cmdCancelColorPicker;

		/// <summary>
		/// Root of the inflated layout, used to post card updates to the UI thread and as the
		/// anchor for the popup.
		/// </summary>
		View thisView;

		// onCreateView is called when the fragment instance is created from its containing activity.
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			thisContext = container.Context;

			// attachToRoot is false because the fragment returns the view and the framework
			// attaches it to the container.
			thisView = inflater.Inflate(Resource.Layout.notes,container,false);

			// Retrieve and cache the system's default "short" animation time.
			mShortAnimationDuration = Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
			mLongAnimationDuration = Resources.GetInteger (Android.Resource.Integer.ConfigLongAnimTime);

			_utilityFunctions = new UtilityFunctions ();

			return thisView;
		}

		// onViewCreated is called after onCreateView and is the recommended place to "find" and set up the views.
		public override void OnViewCreated(View view, Bundle savedInstanceState) {
			rlMainLayout = view.FindViewById<RelativeLayout> (Resource.Id.rlMainLayout);

			llMainCardNote = view.FindViewById<LinearLayout>(Resource.Id.llMainCardNote);
			// Touches on the card go to OnTouch, which feeds the gesture detector that turns
			// swipes into next and previous moves.
			llMainCardNote.SetOnTouchListener(this);

			rlNoNotes = view.FindViewById<RelativeLayout>(Resource.Id.rlNoNotes);
			var noNotesDraw = (GradientDrawable) rlNoNotes.Background;
			// The cast requires the layout background to be a GradientDrawable, so SetColor tints
			// the shape and keeps its outline.
			noNotesDraw.SetColor(Resources.GetColor (Resource.Color.icon_bver_green));

			llNotesList = view.FindViewById<LinearLayout>(Resource.Id.llNotesList);
			// The list panel starts hidden because the fragment opens in card mode (viewMode 0).
			llNotesList.Visibility = ViewStates.Gone;

			lstNotes = view.FindViewById<ListView>(Resource.Id.lstNotes);
			lstNotes.ItemClick += lstNotes_ItemClick;

			tfTitle = view.FindViewById<EditText> (Resource.Id.tfTitle);
			tfTitle.FocusChange += tfTitle_FocusChange;

			tfNote = view.FindViewById<EditText> (Resource.Id.tfNote);
			tfNote.FocusChange += tfNote_FocusChange;

			cmdDelete = view.FindViewById<ImageButton> (Resource.Id.cmdDelete);
			cmdDelete.Click += delegate {
				cmdDelete_Click();
			};

			cmdView = view.FindViewById<ImageButton> (Resource.Id.cmdView);
			cmdView.Click += delegate {
				cmdView_Click();
			};

			cmdAdd = view.FindViewById<ImageButton> (Resource.Id.cmdAdd);
			cmdAdd.Click += delegate {
				cmdAdd_Click();
			};

			cmdColorCode = view.FindViewById<ImageButton> (Resource.Id.cmdColorCode);
			cmdColorCode.Click += delegate {
				cmdColorCode_Click();
			};

			cmdPrevious = view.FindViewById<Button> (Resource.Id.cmdPrevious);
			cmdPrevious.Click += delegate {
				cmdPrevious_Click();
			};

			cmdNext = view.FindViewById<Button> (Resource.Id.cmdNext);
			cmdNext.Click += delegate {
				cmdNext_Click();
			};

			myActionBarActivity = (ProjectActionBarActivity)Activity;
			// Its ScreenplayID is stamped on every note created in cmdAdd_Click.
			screenplay = new Screenplay ();
			screenplay.InitWithDatabase (myActionBarActivity.db);
			// stickyNotes is a field, so it is cleared here; otherwise a recreated view would
			// append duplicates of the notes already loaded.
			stickyNotes.Clear ();

			// Only IDs are read here, and each StickyNote then loads its own fields with
			// InitWithID, one query per note.
			SqliteCommand cmdNoteList = new SqliteCommand ("SELECT StickyNoteID FROM StickyNote", myActionBarActivity.db);
			cmdNoteList.CommandType = CommandType.Text;
			try {
				SqliteDataReader sr = cmdNoteList.ExecuteReader();
				while(sr.Read()){
					StickyNote note = new StickyNote();
					note.InitWithID(Convert.ToInt32(sr["StickyNoteID"]),myActionBarActivity.db);
					stickyNotes.Add(note);
				}
				sr.Close();
				sr.Dispose();

				SortStickyNotesByColor sortStickyNotesByColor = new SortStickyNotesByColor ();
				// Sorting before the default is chosen makes index 0 the first note in display
				// order.
				stickyNotes.Sort (sortStickyNotesByColor);

				SqliteCommand cmdViewing = new SqliteCommand ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleNoteID'", myActionBarActivity.db);
				// The setting is stored as text. Convert.ToInt32 parses it, and it turns a null
				// result from a missing row into 0.
				viewingStickyNoteID = Convert.ToInt32 (cmdViewing.ExecuteScalar());
				cmdViewing.Dispose ();

				// When no note is remembered but notes exist, the first sorted note is shown and
				// saved. For example, IDs 7 and 3 sorted as [3, 7] show note 3 and store "3".
				if (viewingStickyNoteID == 0 && stickyNotes.Count > 0) {
					StickyNote note0 = stickyNotes [0];
					viewingStickyNoteID = note0.StickyNoteID;
					SqliteCommand cmdUpdateViewingID = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleNoteID'", myActionBarActivity.db);
					cmdUpdateViewingID.Parameters.Add ("@SettingValue", DbType.String);
					cmdUpdateViewingID.Parameters ["@SettingValue"].Value = viewingStickyNoteID.ToString ();
					cmdUpdateViewingID.ExecuteNonQuery ();
					cmdUpdateViewingID.Dispose ();
				}

				// FillCardForCurrentlyViewingStickyNote looks this ID up and leaves the card
				// untouched when no loaded note matches it.
				if (viewingStickyNoteID > 0) {
					FillCardForCurrentlyViewingStickyNote();
					rlNoNotes.Visibility = ViewStates.Gone;
					cmdView.Visibility = ViewStates.Visible;
					cmdDelete.Visibility = ViewStates.Visible;
					cmdColorCode.Visibility = ViewStates.Visible;


				}
				else {
					// Empty state: the card and every button that needs a note are hidden, and the
					// placeholder panel is shown.
					llMainCardNote.Visibility = ViewStates.Gone;
					cmdNext.Visibility = ViewStates.Gone;
					cmdPrevious.Visibility = ViewStates.Gone;
					rlNoNotes.Visibility = ViewStates.Visible;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
					cmdColorCode.Visibility = ViewStates.Gone;


				}

			}
			catch (System.Exception err) {
				// Any failure is only written to the console, so the view keeps whatever
				// visibility state it had reached.
				System.Console.Write (err.Message);
			}
			finally {
				cmdNoteList.Dispose ();
			}

			// The detector is fed from OnTouch, and this fragment receives its gesture callbacks.
			_gestureDetector = new Android.Views.GestureDetector (this);
		}

		/// <summary>
		/// Saves the body text when the note field loses focus and skips the write when the text is
		/// unchanged. ForceFocusChangeOnEditTextWithFocus also calls it directly.
		/// </summary>
		void tfNote_FocusChange(object sender, View.FocusChangeEventArgs e) {
			if (!e.HasFocus) {
				StickyNote note = StickyNoteForCurrentlyViewingStickyNoteID ();
				if (string.Compare(note.Note, tfNote.Text) == 0){
					return;
				}
				note.Note = tfNote.Text;
				note.Save ();

			}
		}


		/// <summary>
		/// Saves the title like tfNote_FocusChange. It then re-sorts with the load comparer and
		/// redraws the card so the arrows match the new order.
		/// </summary>
		void tfTitle_FocusChange(object sender, View.FocusChangeEventArgs e) {
			if (!e.HasFocus) {
				StickyNote note = StickyNoteForCurrentlyViewingStickyNoteID ();
				if (string.Compare(note.Title, tfTitle.Text) == 0){
					return;
				}
				note.Title = tfTitle.Text;
				note.Save ();

				SortStickyNotesByColor sortStickyNotesByColor = new SortStickyNotesByColor ();
				stickyNotes.Sort (sortStickyNotesByColor);
				FillCardForCurrentlyViewingStickyNote ();
			}
		}

		void cmdColorCode_Click() {
			// Saves any pending edit first, because the focusable popup takes focus away from the
			// fields.
			ForceFocusChangeOnEditTextWithFocus ();

			colorPicker = new PopupWindow (thisContext);

			View colorCodePicker = ((LayoutInflater)thisContext.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.ColorCodePickerLayout, null);
			colorPicker.ContentView = colorCodePicker;
			// Size and offset are fixed pixel values. The popup is placed 200 left of the button's
			// left edge and 45 below its top, so a button at (1000, 80) puts it at (800, 125).
			colorPicker.Width = 200;
			colorPicker.Height = 640;
			colorPicker.Focusable = true;

			int[] location = new int[2];
			cmdColorCode.GetLocationOnScreen (location);
			Android.Graphics.Point pickerLocation = new Android.Graphics.Point ();
			pickerLocation.X = location[0] - 200;
			pickerLocation.Y = location[1] + 45;


			cmdColor1 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor1);
			// Each Tag holds the color index 1 to 10. ColorCode_Click turns it into the note's
			// Color, and the same index chooses the swatch color through AttachmentColorForIndex.
			cmdColor1.Tag = 1;
			cmdColor1.Click += ColorCode_Click;

			cmdColor1.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(1));


			cmdColor2 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor2);
			cmdColor2.Tag = 2;
			cmdColor2.Click += ColorCode_Click;

			cmdColor2.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(2));


			cmdColor3 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor3);
			cmdColor3.Tag = 3;
			cmdColor3.Click += ColorCode_Click;

			cmdColor3.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(3));

			cmdColor4 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor4);
			cmdColor4.Tag = 4;
			cmdColor4.Click += ColorCode_Click;

			cmdColor4.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(4));

			cmdColor5 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor5);
			cmdColor5.Tag = 5;
			cmdColor5.Click += ColorCode_Click;

			cmdColor5.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(5));

			cmdColor6 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor6);
			cmdColor6.Tag = 6;
			cmdColor6.Click += ColorCode_Click;

			cmdColor6.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(6));

			cmdColor7 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor7);
			cmdColor7.Tag = 7;
			cmdColor7.Click += ColorCode_Click;

			cmdColor7.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(7));

			cmdColor8 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor8);
			cmdColor8.Tag = 8;
			cmdColor8.Click += ColorCode_Click;

			cmdColor8.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(8));

			cmdColor9 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor9);
			cmdColor9.Tag = 9;
			cmdColor9.Click += ColorCode_Click;

			cmdColor9.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(9));

			cmdColor10 = colorCodePicker.FindViewById<Button> (Resource.Id.cmdColor10);
			cmdColor10.Tag = 10;
			cmdColor10.Click += ColorCode_Click;

			cmdColor10.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(10));

			cmdCancelColorPicker = colorCodePicker.FindViewById<Button>(Resource.Id.cmdCancel);
			cmdCancelColorPicker.Click += cmdCancelColorPicker_Click;

			// NoGravity makes X and Y plain screen coordinates, matching the values from
			// GetLocationOnScreen.
			colorPicker.ShowAtLocation (thisView, GravityFlags.NoGravity, pickerLocation.X, pickerLocation.Y);


		}

		/// <summary>
		/// Closes the picker and leaves the note's color unchanged.
		/// </summary>
		void cmdCancelColorPicker_Click(object sender, EventArgs e) {
			colorPicker.Dismiss ();
		}

		/// <summary>
		/// The new color is set on the note, the note is saved, and the list is re-sorted.
		/// </summary>
		void ColorCode_Click(object sender, EventArgs e) {

			StickyNote note = StickyNoteForCurrentlyViewingStickyNoteID ();

			Button btnSender = (Button)sender;
			// Tag holds a boxed int, and Convert.ToInt16 gives the short color index; tapping
			// cmdColor4 sets Color to 4.
			note.Color = Convert.ToInt16 ( btnSender.Tag);
			note.Save ();

			colorPicker.Dismiss ();

			// Re-sorts with the load comparer, then redraws so the card color and the neighbour
			// arrows reflect the note's new place.
			SortStickyNotesByColor sortStickyNotesByColor = new SortStickyNotesByColor ();
			stickyNotes.Sort (sortStickyNotesByColor);
			FillCardForCurrentlyViewingStickyNote ();
		}

		void lstNotes_ItemClick(object sender, ListView.ItemClickEventArgs e)
		{
			// Returns to card mode the same way cmdView_Click case 1 does, then shows the tapped
			// note.
			llNotesList.Visibility = ViewStates.Gone;
			llMainCardNote.Visibility = ViewStates.Visible;

			this.cmdView.SetImageResource(Resource.Drawable.arrow_down);

			((ListView)lstNotes).Adapter = null;
			notesListAdapter = null;
			viewMode = 0;

			// e.Position indexes stickyNotes directly because the adapter was built over this same
			// list instance.
			StickyNote note = stickyNotes [e.Position];
			viewingStickyNoteID = note.StickyNoteID;
			FillCardForCurrentlyViewingStickyNote ();

		}


		/// <summary>
		/// Hides both arrows first; each arrow is shown again only if its neighbour exists. When no
		/// note matches the ID, the method returns with both arrows hidden.
		/// </summary>
		void FillCardForCurrentlyViewingStickyNote() {
			cmdPrevious.Visibility = ViewStates.Invisible;
			cmdNext.Visibility = ViewStates.Invisible;

			StickyNote card = StickyNoteForCurrentlyViewingStickyNoteID ();
			if (card == null) {
				return;
			}

			// Post queues the text and color updates on the UI thread, while the ID write and the
			// arrow setup below run at once.
			thisView.Post (() => {
				tfTitle.Text = card.Title;
				tfNote.Text = card.TextNote;

				var llMainCardNoteShape = (GradientDrawable) llMainCardNote.Background;
				llMainCardNoteShape.SetColor (_utilityFunctions.AttachmentColorForIndex(card.Color));
			});

			// Saved each time a note is displayed, so reopening the fragment shows the same note.
			SqliteCommand cmdUpdateViewingID = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleNoteID'", myActionBarActivity.db);
			cmdUpdateViewingID.Parameters.Add ("@SettingValue", DbType.String);
			cmdUpdateViewingID.Parameters ["@SettingValue"].Value = card.StickyNoteID.ToString ();
			cmdUpdateViewingID.ExecuteNonQuery ();
			cmdUpdateViewingID.Dispose ();

			// Each arrow is tinted with its neighbour's color. A card at index 2 of 4 gets a
			// previous arrow in index 1's color and a next arrow in index 3's color.
			if (stickyNotes.IndexOf(card) > 0) {
				cmdPrevious.Visibility = ViewStates.Visible;
				StickyNote prevNote = stickyNotes [stickyNotes.IndexOf(card) - 1];
				var cmdPreviousShape = (GradientDrawable) cmdPrevious.Background;
				cmdPreviousShape.SetColor (_utilityFunctions.AttachmentColorForIndex(prevNote.Color));


			}
			if (stickyNotes.IndexOf(card) < (stickyNotes.Count - 1)) {
				cmdNext.Visibility = ViewStates.Visible;
				StickyNote nextNote = stickyNotes [stickyNotes.IndexOf(card) + 1];
				var cmdNextShape = (GradientDrawable) cmdNext.Background;
				cmdNextShape.SetColor (_utilityFunctions.AttachmentColorForIndex(nextNote.Color));
			}


			currentStickyNoteChanged = false;
		}



		/// <summary>
		/// Writes the title and body together in a single Save, and returns early when nothing is
		/// flagged, no note is viewed, or the ID matches no loaded note.
		/// </summary>
		void SaveCurrentlyEditingStickyNote() {
			if (!(currentStickyNoteChanged)) {
				return;
			}
			if (viewingStickyNoteID == 0) {
				return;
			}

			StickyNote noteCard = StickyNoteForCurrentlyViewingStickyNoteID ();
			if (noteCard == null) {
				return;
			}
			noteCard.Title = tfTitle.Text;
			noteCard.Note = tfNote.Text;
			noteCard.Save ();

			currentStickyNoteChanged = false;
		}

		/// <summary>
		/// Linear search by ID that returns the first match, or null when none matches, as it does
		/// when the ID is 0.
		/// </summary>
		StickyNote StickyNoteForCurrentlyViewingStickyNoteID () {
			foreach (StickyNote card in stickyNotes) {
				if (card.StickyNoteID == viewingStickyNoteID) {
					return card;
				}
			}

			return null;
		}

		/// <summary>
		/// Moves to the note after the current one. The fling handler calls this only while the
		/// next arrow is visible, which FillCardForCurrentlyViewingStickyNote allows only when a
		/// following note exists.
		/// </summary>
		void cmdNext_Click() {
			ForceFocusChangeOnEditTextWithFocus ();
			foreach(StickyNote card in stickyNotes) {
				if (card.StickyNoteID == viewingStickyNoteID) {
					viewingStickyNoteID = stickyNotes [stickyNotes.IndexOf (card) + 1].StickyNoteID;
					FillCardForCurrentlyViewingStickyNote ();
					return;
				}
			}
		}

		/// <summary>
		/// Mirror of cmdNext_Click that moves to the note before the current one.
		/// </summary>
		void cmdPrevious_Click() {
			ForceFocusChangeOnEditTextWithFocus ();
			foreach(StickyNote card in stickyNotes) {
				if (card.StickyNoteID == viewingStickyNoteID) {
					viewingStickyNoteID = stickyNotes [stickyNotes.IndexOf (card) - 1].StickyNoteID;
					FillCardForCurrentlyViewingStickyNote ();
					return;
				}
			}
		}

		/// <summary>
		/// The row is inserted before StickyNoteID is read so the new note has its ID. The note is
		/// appended unsorted, so it stays last until the next re-sort.
		/// </summary>
		void cmdAdd_Click() {
			ForceFocusChangeOnEditTextWithFocus ();
			StickyNote newStickyNote = new StickyNote ();
			newStickyNote.ScreenplayID = screenplay.ScreenplayID;
			newStickyNote.InsertIntoDatabase (myActionBarActivity.db);

			stickyNotes.Add (newStickyNote);
			viewingStickyNoteID = newStickyNote.StickyNoteID;

			llMainCardNote.Visibility = ViewStates.Visible;
			rlNoNotes.Visibility = ViewStates.Gone;

			cmdView.Visibility = ViewStates.Visible;
			cmdDelete.Visibility = ViewStates.Visible;
			cmdColorCode.Visibility = ViewStates.Visible;

			FillCardForCurrentlyViewingStickyNote ();
		}

		void cmdView_Click() {
			ForceFocusChangeOnEditTextWithFocus ();
			switch (viewMode) {
			case 0:
				llMainCardNote.Visibility = ViewStates.Gone;
				llNotesList.Visibility = ViewStates.Visible;
				this.cmdView.SetImageResource(Resource.Drawable.arrow_up);

				cmdNext.Visibility = ViewStates.Invisible;
				cmdPrevious.Visibility = ViewStates.Invisible;

				// The adapter shares the stickyNotes instance and receives the current ID so it
				// can mark that row with a checkmark.
				this.notesListAdapter = new NotesListAdapter (Activity, stickyNotes, viewingStickyNoteID);
				((ListView)this.lstNotes).Adapter = notesListAdapter;
				viewMode = 1;
				break;
			case 1:
				llNotesList.Visibility = ViewStates.Gone;
				llMainCardNote.Visibility = ViewStates.Visible;
				this.cmdView.SetImageResource(Resource.Drawable.arrow_down);

				StickyNote card = StickyNoteForCurrentlyViewingStickyNoteID ();

				// Brings back the arrows hidden on entering list mode, each only when its
				// neighbour exists. Their tints are not reapplied, so they keep the colors from
				// the last card fill.
				if (stickyNotes.IndexOf (card) > 0) {
					cmdPrevious.Visibility = ViewStates.Visible;
				}
				if (stickyNotes.IndexOf (card) < (stickyNotes.Count - 1)) {
					cmdNext.Visibility = ViewStates.Visible;
				}

				((ListView)this.lstNotes).Adapter = null;
				notesListAdapter = null;
				viewMode = 0;

				break;
			}
		}

		/// <summary>
		/// Asks for confirmation. On yes, the note is deleted and the card moves to the following
		/// note, else to the previous one, else to the empty state.
		/// </summary>
		void cmdDelete_Click() {
			ForceFocusChangeOnEditTextWithFocus ();
			AlertDialog.Builder alert = new AlertDialog.Builder(thisContext);
			alert.SetTitle("Delete this note?");
			alert.SetNegativeButton ("No", CancelClicked);
			alert.SetPositiveButton ("Yes", (s, eargs) => {

				StickyNote note = StickyNoteForCurrentlyViewingStickyNoteID();
				note.Delete();
				// The index is taken before Remove, so afterwards that index holds the following
				// note. Deleting index 1 of [A, B, C] shows C, deleting index 2 shows B, and
				// deleting the only note shows the empty state.
				int thisIndex = stickyNotes.IndexOf(note);
				stickyNotes.Remove(note);

				if (thisIndex < stickyNotes.Count) {
					StickyNote nextNote = stickyNotes[thisIndex];
					viewingStickyNoteID = nextNote.StickyNoteID;
					FillCardForCurrentlyViewingStickyNote();
				}
				else {
					if (thisIndex > 0) {
						StickyNote previousNote = stickyNotes[thisIndex - 1];
						viewingStickyNoteID = previousNote.StickyNoteID;
						FillCardForCurrentlyViewingStickyNote();
					}
					else {
						viewingStickyNoteID = 0;

						// Storing '0' makes the next load take the empty-state branch because no
						// notes remain.
						SqliteCommand cmdUpdateViewingID = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = '0' WHERE Setting = 'LastVisibleNoteID'", myActionBarActivity.db);
						cmdUpdateViewingID.ExecuteNonQuery ();
						cmdUpdateViewingID.Dispose ();

						llMainCardNote.Visibility = ViewStates.Gone;
						cmdNext.Visibility = ViewStates.Gone;
						cmdPrevious.Visibility = ViewStates.Gone;
						rlNoNotes.Visibility = ViewStates.Visible;
						cmdView.Visibility = ViewStates.Gone;
						cmdDelete.Visibility = ViewStates.Gone;
						cmdColorCode.Visibility = ViewStates.Gone;
					}
				}

			});
			alert.Show ();
		}



		public override void OnPause()
		{
			base.OnPause ();

		}

		public override void OnStop()
		{
			base.OnStop ();
		}

		/// <summary>
		/// Forwards every touch to the detector and returns true, so the card consumes all of its
		/// touches.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			_gestureDetector.OnTouchEvent(e);
			return true;
		}


		public bool OnDown(MotionEvent e) {
			return false;
		}

		/// <summary>
		/// velocityX is horizontal speed in pixels per second. A leftward swipe faster than 500
		/// (for example -800) goes to the next note and a rightward one to the previous, but only
		/// while that arrow is visible.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) {
			if (velocityX < -500 && cmdNext.Visibility == ViewStates.Visible) {
				cmdNext_Click ();
				return true;
			}
			else if (velocityX > 500 && cmdPrevious.Visibility == ViewStates.Visible) {
				cmdPrevious_Click ();
				return true;
			}
			else {
				return false;
			}
		}

		public void OnLongPress(MotionEvent e) {

		}


		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) {

			return false;
		}


		public void OnShowPress(MotionEvent e) {

		}

		public bool OnSingleTapUp(MotionEvent e) {

			return true;
		}




		/// <summary>
		/// The sender of a dialog button click is the dialog, which is dismissed without deleting
		/// anything.
		/// </summary>
		void CancelClicked(object sender, DialogClickEventArgs e)
		{
			var alert = (AlertDialog)sender;
			alert.Dismiss();
		}



		/// <summary>
		/// Calls the focus handler of whichever field has focus as if focus had been lost, so its
		/// text is saved before the viewed note changes. The field keeps its real focus.
		/// </summary>
		void ForceFocusChangeOnEditTextWithFocus() {
			if (tfTitle.HasFocus) {
				tfTitle_FocusChange (tfTitle, new View.FocusChangeEventArgs (false));
			}
			else if (tfNote.HasFocus) {
				tfNote_FocusChange (tfNote, new View.FocusChangeEventArgs (false));
			}
		}





	}


}

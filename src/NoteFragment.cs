/*
 * Shows one sticky note as an editable card on a pager page and reports the user's actions through
 * events that the page owner subscribes to. The owner creates it with NewNoteFragment. After a
 * restore, the note is reloaded from the database using the ID saved in OnSaveInstanceState.
 * OnViewCreated looks up the widgets, wires the handlers and shows either the filled card or the
 * empty panel, depending on whether the note ID is positive. Title and text edits are saved when a
 * field loses focus. The add, delete and view buttons force that save first, then raise events or
 * open another activity.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Mono.Data.Sqlite;

namespace RensaVan
{
	class NoteFragment : Android.Support.V4.App.Fragment
	{
		private ProjectActionBarActivity myActionBarActivity;
		private Screenplay screenplay;
		private RelativeLayout rlMainLayout;
		private RelativeLayout llMainCardNote;
		private RelativeLayout rlNoNotes;
		private ImageButton cmdDelete;
		private ImageButton cmdView;
		private ImageButton cmdAdd;
		private ImageButton cmdColorCode;
		private EditText tfTitle;
		private EditText tfNote;
		private LinearLayout llNotesList;
		private ListView lstNotes;
		private int viewingStickyNoteID;
		private Boolean currentStickyNoteChanged = false;
		private UtilityFunctions _utilityFunctions;
		private NotesListAdapter attachmentsListAdapter;
		/// <summary>
		/// cmdView_Click treats 0 as the card being shown, where it opens the items list activity,
		/// and 1 as the in-card list being shown, where it switches back to the card.
		/// </summary>
		private int viewMode = 0;
		private PopupWindow colorPicker;
		private Button cmdColor1;
		private Button cmdColor2;
		private Button cmdColor3;
		private Button cmdColor4;
		private Button cmdColor5;
		private Button cmdColor6;
		private Button cmdColor7;
		private Button cmdColor8;
		private Button cmdColor9;
		private Button cmdColor10;
		private Button cmdCancelColorPicker;
		private View thisView;
		private ViewGroup thisViewGroup;
		private Context thisContext;


		/// <summary>
		/// Set by NewNoteFragment or restored in OnCreateView; OnViewCreated dereferences it, so it
		/// must be non-null by then.
		/// </summary>
		public StickyNote StickyNote;

		/// <summary>
		/// The note is held only in this field, so after recreation it comes back only through the
		/// ID that OnSaveInstanceState stores.
		/// </summary>
		public static NoteFragment NewNoteFragment(StickyNote _attachedObject)
		{
			NoteFragment fragment = new NoteFragment();
			fragment.StickyNote = _attachedObject;
			return fragment;
		}

		#region AttachmentRemoved Event
		/// <summary>
		/// Raised only after the user confirms the delete dialog, with this card's view, its parent
		/// and the note; the fragment itself never deletes the row.
		/// </summary>
		public event System.Action<Android.Views.View, ViewGroup, StickyNote> AttachmentRemoved;
		#endregion

		public event System.Action<Android.Views.View, ViewGroup, StickyNote> ColorPickerClicked;

		public event System.Action<Android.Views.View, ViewGroup> ConfigurationChanged;

		public delegate NotesListAdapter ListAdapterEventHandler(StickyNote attachedObject);
		/// <summary>
		/// Lets the owner build a list adapter for a given note; the pager adapter returns one over
		/// all of its notes.
		/// </summary>
		public event ListAdapterEventHandler cmdViewClick;

		/// <summary>
		/// Carries the tapped row's position in lstNotes to the owner, which scrolls the pager.
		/// </summary>
		public event System.Action<int> lstAttachmentsItemClick;

		public event System.Action AddNewStickyNote;


		/// <summary>
		/// Only the note's ID is kept; the key must match the one OnCreateView reads back.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			if (this.StickyNote != null)
				outState.PutInt("_StickyNoteID", this.StickyNote.StickyNoteID);
		}
		/// <summary>
		/// GetStickyNote swallows load errors, so a restore always yields a StickyNote object, even
		/// if it is only partly filled.
		/// </summary>
		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			if (savedInstanceState != null)
			{
				int StickyNoteID = savedInstanceState.GetInt("_StickyNoteID");
				this.StickyNote = GetStickyNote(StickyNoteID);
			}
			// attachToRoot is false because the fragment manager attaches the returned view to the
			// container itself.
			thisView = inflater.Inflate(Resource.Layout.NotesCard, container, false);
			_utilityFunctions = new UtilityFunctions();
			return thisView;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
		}

		public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
		{
			// The parent is captured here and passed out with AttachmentRemoved and
			// ColorPickerClicked so the owner can act on the container.
			thisViewGroup = (ViewGroup)thisView.Parent;
			thisContext = thisView.Context;
			rlMainLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlMainLayout);
			llMainCardNote = view.FindViewById<RelativeLayout>(Resource.Id.llMainCardNote);
			rlNoNotes = view.FindViewById<RelativeLayout>(Resource.Id.rlNoNotes);
			llNotesList = view.FindViewById<LinearLayout>(Resource.Id.llNotesList);
			llNotesList.Visibility = ViewStates.Gone;
			lstNotes = view.FindViewById<ListView>(Resource.Id.lstNotes);
			lstNotes.ItemClick += lstAttachments_ItemClick;

			tfTitle = view.FindViewById<EditText>(Resource.Id.tvAttachmentTitle);
			tfTitle.FocusChange += TfTitle_FocusChange;
			tfNote = view.FindViewById<EditText>(Resource.Id.tvAttachmentNote);
			tfNote.FocusChange += TfNote_FocusChange;
			cmdDelete = view.FindViewById<ImageButton>(Resource.Id.cmdDelete);
			cmdView = view.FindViewById<ImageButton>(Resource.Id.cmdView);
			cmdAdd = view.FindViewById<ImageButton>(Resource.Id.cmdAdd);
			cmdColorCode = view.FindViewById<ImageButton>(Resource.Id.cmdColorCode);

			// The hosting activity must be a ProjectActionBarActivity; its db connection is shared
			// by the Screenplay, the title count query and every note load.
			myActionBarActivity = ((ProjectActionBarActivity)Activity);
			screenplay = new Screenplay();
			screenplay.InitWithDatabase(myActionBarActivity.db);

			lstNotes.ItemClick += lstAttachments_ItemClick;
			cmdDelete.Click += cmdDelete_Click;
			cmdView.Click += cmdView_Click;
			cmdAdd.Click += cmdAdd_Click;
			cmdColorCode.Click += cmdColorCode_Click;
			tfTitle.FocusChange += TfTitle_FocusChange;
			tfNote.FocusChange += TfNote_FocusChange;

			// A positive ID means a stored note; ID 0 is the unsaved placeholder used when no
			// notes exist, so the card and the view, delete and color buttons are hidden and only
			// add remains.
			viewingStickyNoteID = this.StickyNote.StickyNoteID;
			if (viewingStickyNoteID > 0)
			{
				FillCardForCurrentlyViewingStickyNote();
				rlNoNotes.Visibility = ViewStates.Gone;
				cmdView.Visibility = ViewStates.Visible;
				cmdDelete.Visibility = ViewStates.Visible;
				cmdColorCode.Visibility = ViewStates.Visible;
			}
			else
			{
				llMainCardNote.Visibility = ViewStates.Gone;
				rlNoNotes.Visibility = ViewStates.Visible;
				cmdView.Visibility = ViewStates.Gone;
				cmdDelete.Visibility = ViewStates.Gone;
				cmdColorCode.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Saves the note text when the field loses focus, and only if it differs from the stored
		/// value. String.Compare treats null as less than any string, so a null TextNote against an
		/// empty field gives -1 and still triggers a save.
		/// </summary>
		private void TfNote_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
		{
			StickyNote stickyNote = this.StickyNote;
			if (stickyNote == null) { return; }
			if (!e.HasFocus)
			{
				if (String.Compare(stickyNote.TextNote, tfNote.Text) == 0)
				{
					return;
				}
				stickyNote.TextNote = tfNote.Text;
				stickyNote.Save();
			}
		}

		/// <summary>
		/// Any view in the window can supply the token; the pager adapter calls this before it
		/// rebuilds all pages.
		/// </summary>
		public void HideKeyboard()
		{
			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfTitle.WindowToken, 0);
		}

		/// <summary>
		/// Works like the note handler, but after saving a new title it counts every row in
		/// StickyNote and calls the activity's ResetNotes only when there are two or more.
		/// </summary>
		private void TfTitle_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
		{
			StickyNote stickyNote = this.StickyNote;
			if (stickyNote == null) { return; }
			if (!e.HasFocus)
			{
				if (String.Compare(stickyNote.Title, tfTitle.Text) == 0)
				{
					return;
				}
				stickyNote.Title = tfTitle.Text;
				stickyNote.Save();

				SqliteCommand cmd = new SqliteCommand("SELECT COUNT(StickyNoteID) FROM StickyNote ", myActionBarActivity.db);
				cmd.Parameters.Clear();
				int stickyCount = Convert.ToInt32(cmd.ExecuteScalar());
				if (stickyCount > 1)
				{
					myActionBarActivity.ResetNotes();
				}
			}
		}

		/// <summary>
		/// Sets myActionBarActivity here because OnCreateView calls this before OnViewCreated
		/// assigns it. Exceptions from InitWithID are ignored, and the possibly half-loaded note is
		/// returned.
		/// </summary>
		public StickyNote GetStickyNote(int StickyNoteID)
		{
			myActionBarActivity = ((ProjectActionBarActivity)Activity);
			StickyNote stickyNote = new StickyNote();
			try
			{
				stickyNote.InitWithID(StickyNoteID, myActionBarActivity.db);
			}
			catch (Exception) { }
			return stickyNote;
		}

		/// <summary>
		/// Post queues the widget updates on the view's message queue, so they run after this
		/// method returns. currentStickyNoteChanged is cleared immediately, before those updates
		/// run.
		/// </summary>
		private void FillCardForCurrentlyViewingStickyNote()
		{
			StickyNote stickyNote = this.StickyNote;
			if (stickyNote == null) { return; }

			thisView.Post(() =>
				{
					tfTitle.Text = stickyNote.Title;
					tfNote.Text = stickyNote.TextNote;

					((GradientDrawable)llMainCardNote.Background).SetColor(_utilityFunctions.AttachmentColorForIndex(stickyNote.Color));
					cmdDelete.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(stickyNote.Color));
				});
			currentStickyNoteChanged = false;
		}

		private void SaveCurrentlyEditingAttachedObject()
		{
			// Returns early unless a change was flagged; placeholder notes with ID 0 are never
			// saved here.
			if (currentStickyNoteChanged == false) { return; }
			if (this.StickyNote.StickyNoteID == 0) { return; }

			StickyNote stickyNote = this.StickyNote;
			if (stickyNote == null) { return; }
			stickyNote.Title = tfNote.Text;
			stickyNote.TextNote = tfNote.Text;
			stickyNote.Save();
			currentStickyNoteChanged = false;
		}

		/// <summary>
		/// Flushes any pending edit before the owner adds a note and rebuilds the pages.
		/// </summary>
		private void cmdAdd_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
			if (AddNewStickyNote != null)
			{
				this.AddNewStickyNote();
			}
		}

		/// <summary>
		/// Saves pending edits, then asks for confirmation; "No" only closes the dialog.
		/// </summary>
		private void cmdDelete_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
			//Delete page and remove from database
			AlertDialog.Builder builder = new AlertDialog.Builder(thisContext);
			builder.SetTitle("Delete this Note?");
			builder.SetNegativeButton("No", CancelClicked);
			builder.SetPositiveButton("Yes", delegate
			{
				if (AttachmentRemoved != null)
				{
					AttachmentRemoved(thisView, thisViewGroup, this.StickyNote);
				}
			});
			builder.Show();
		}

		/// <summary>
		/// Builds a fresh popup on every click. Focusable lets it take input and be dismissed like
		/// a dialog.
		/// </summary>
		private void cmdColorCode_Click(object sender, EventArgs e)
		{
			colorPicker = new PopupWindow(thisContext);

			LayoutInflater layoutInflater = (LayoutInflater)thisContext.GetSystemService(Context.LayoutInflaterService);
			View popupView = layoutInflater.Inflate(Resource.Layout.NotesColorsDialog, null);

			colorPicker.ContentView = popupView;
			colorPicker.Width = ViewGroup.LayoutParams.WrapContent;
			colorPicker.Height = ViewGroup.LayoutParams.WrapContent;
			colorPicker.Focusable = true;

			int[] location = new int[2];
			cmdColorCode.GetLocationOnScreen(location);
			Point p = new Point();
			// Places the popup 200 pixels left of and 45 pixels below the color button's screen
			// position.
			p.X = location[0] - 200;
			p.Y = location[1] + 45;

			cmdColor1 = popupView.FindViewById<Button>(Resource.Id.cmdColor1);
			// Tags 1 to 10 are the color indexes that ColorCode_Click reads back; each swatch is
			// painted with the same color the card would get.
			cmdColor1.Tag = 1;
			cmdColor1.Click += ColorCode_Click;
			cmdColor1.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(1));

			cmdColor2 = popupView.FindViewById<Button>(Resource.Id.cmdColor2);
			cmdColor2.Tag = 2;
			cmdColor2.Click += ColorCode_Click;
			cmdColor2.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(2));

			cmdColor3 = popupView.FindViewById<Button>(Resource.Id.cmdColor3);
			cmdColor3.Tag = 3;
			cmdColor3.Click += ColorCode_Click;
			cmdColor3.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(3));

			cmdColor4 = popupView.FindViewById<Button>(Resource.Id.cmdColor4);
			cmdColor4.Tag = 4;
			cmdColor4.Click += ColorCode_Click;
			cmdColor4.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(4));

			cmdColor5 = popupView.FindViewById<Button>(Resource.Id.cmdColor5);
			cmdColor5.Tag = 5;
			cmdColor5.Click += ColorCode_Click;
			cmdColor5.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(5));

			cmdColor6 = popupView.FindViewById<Button>(Resource.Id.cmdColor6);
			cmdColor6.Tag = 6;
			cmdColor6.Click += ColorCode_Click;
			cmdColor6.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(6));

			cmdColor7 = popupView.FindViewById<Button>(Resource.Id.cmdColor7);
			cmdColor7.Tag = 7;
			cmdColor7.Click += ColorCode_Click;
			cmdColor7.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(7));

			cmdColor8 = popupView.FindViewById<Button>(Resource.Id.cmdColor8);
			cmdColor8.Tag = 8;
			cmdColor8.Click += ColorCode_Click;
			cmdColor8.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(8));

			cmdColor9 = popupView.FindViewById<Button>(Resource.Id.cmdColor9);
			cmdColor9.Tag = 9;
			cmdColor9.Click += ColorCode_Click;
			cmdColor9.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(9));

			cmdColor10 = popupView.FindViewById<Button>(Resource.Id.cmdColor10);
			cmdColor10.Tag = 10;
			cmdColor10.Click += ColorCode_Click;
			cmdColor10.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(10));

			cmdCancelColorPicker = popupView.FindViewById<Button>(Resource.Id.cmdCancelColorPicker);
			cmdCancelColorPicker.Click += cmdCancelColorPicker_Click;

			// With NoGravity the x and y values are offsets from the top-left of the window that
			// thisView belongs to.
			colorPicker.ShowAtLocation(thisView, GravityFlags.NoGravity, p.X, p.Y);
		}

		private void cmdCancelColorPicker_Click(object sender, EventArgs e)
		{
			colorPicker.Dismiss();
		}

		/// <summary>
		/// Stores the tapped swatch's Tag as the note's color, saves it and closes the popup. The
		/// owner is then notified so it can re-sort pages by color, and the card is repainted. For
		/// example, tapping cmdColor3 sets Color to 3, and AttachmentColorForIndex(3) colors the
		/// card.
		/// </summary>
		private void ColorCode_Click(object sender, EventArgs e)
		{
			Button thisButton = (Button)sender;
			this.StickyNote.Color = Convert.ToInt16(thisButton.Tag);
			this.StickyNote.Save();
			colorPicker.Dismiss();

			SortAttachmentsByColor saabc = new SortAttachmentsByColor();
			if (ColorPickerClicked != null)
			{
				this.ColorPickerClicked(thisView, thisViewGroup, this.StickyNote);
			}
			FillCardForCurrentlyViewingStickyNote();
		}

		private void CancelClicked(object sender, DialogClickEventArgs e)
		{
			((Dialog)sender).Dismiss();
		}

		/// <summary>
		/// Runs the save handler of whichever field holds focus, as if it had just lost focus. Only
		/// one field is handled, checking the title first.
		/// </summary>
		private void ForceFocusChangeOnEditTextWithFocus()
		{
			if (tfTitle.HasFocus)
			{
				TfTitle_FocusChange(tfNote, new Android.Views.View.FocusChangeEventArgs(false));
				return;
			}
			else if (tfNote.HasFocus)
			{
				TfNote_FocusChange(tfNote, new Android.Views.View.FocusChangeEventArgs(false));
				return;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns from the in-card list to the card, drops the list adapter, resets viewMode to 0
		/// and forwards the tapped position to the owner.
		/// </summary>
		private void lstAttachments_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			llNotesList.Visibility = ViewStates.Gone;
			llMainCardNote.Visibility = ViewStates.Visible;

			cmdView.SetImageResource(Resource.Drawable.wallet);
			lstNotes.Adapter = null;
			attachmentsListAdapter = null;
			viewMode = 0;
			if (lstAttachmentsItemClick != null)
			{
				lstAttachmentsItemClick(e.Position);
			}
		}

		/// <summary>
		/// In mode 0 this opens ItemsListActivity with the section name, this note's ID and the
		/// database connection string. It closes the screenplay's database first. Mode 1 only
		/// switches back to the card.
		/// </summary>
		private void cmdView_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
			switch (viewMode)
			{
				case 0:
					Intent switchActivityIntent = new Intent(thisContext, typeof(ItemsListActivity));
					switchActivityIntent.PutExtra("Section", "Notes");
					switchActivityIntent.PutExtra("ItemID", this.StickyNote.StickyNoteID);
					switchActivityIntent.PutExtra("DatabasePath", screenplay.database.ConnectionString);
					screenplay.database.Close();
					StartActivity(switchActivityIntent);
					break;
				case 1:
					llNotesList.Visibility = ViewStates.Gone;
					llMainCardNote.Visibility = ViewStates.Visible;
					cmdView.SetImageResource(Resource.Drawable.wallet);
					lstNotes.Adapter = null;
					viewMode = 0;
					break;
			}
		}
	}
}

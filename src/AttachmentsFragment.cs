/*
 * An Android fragment that shows the rows of the SQLite AttachedObject table one card at a time.
 * On the card the user can add, delete and recolor attachments, edit the title and description,
 * attach a camera or gallery photo, and switch to a list of all attachments. OnViewCreated loads
 * every row into attachedObjects and sorts it with SortAttachmentsByColor. It then restores the
 * current card from the LastVisibleAttachedObjectID setting. viewingAttachedObjectID is the shared
 * cursor: each navigation sets it and calls FillCardForCurrentlyViewingAttachedObject, which
 * repaints the card and writes the ID back to that setting. Handlers that move the cursor call
 * ForceFocusChangeOnEditTextWithFocus first, so unsaved text is stored on the old card before the
 * ID changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;

using Mono.Data.Sqlite;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Database;
using Android.Provider;
using Android.App;

using Java.Lang;

using Xamarin.Media;
using Android.Views.Animations;
using Android.Support.V4.App;

namespace RensaVan
{
	/// <summary>
	/// The fragment is its own touch and gesture listener so that flings on the main card can page
	/// between attachments. OnFling is the only gesture callback that changes fragment state.
	/// </summary>
	public class AttachmentsFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		// MARK: Member variables
		Context thisContext;
		/// <summary>
		/// The host activity, cast in OnViewCreated; its db connection is passed to every
		/// SqliteCommand created in this class.
		/// </summary>
		ProjectActionBarActivity myActionBarActivity;

		Screenplay screenplay;

		RelativeLayout rlMainLayout;
		LinearLayout llMainCard;
		RelativeLayout rlNoAttachments;
		ImageButton cmdDelete;
		ImageButton cmdView;
		ImageButton cmdAdd;
		ImageButton cmdColorCode;
		Button cmdPrevious;
		Button cmdNext;

		ImageButton imgAttachment;
		EditText tfTitle;
		TextView lblDescription;
		EditText tfDescription;

		LinearLayout llAttachmentsList;
		ListView lstAttachments;

		int mShortAnimationDuration;
		int mLongAnimationDuration;

		AttachmentsListAdapter attachmentsListAdapter;

		/// <summary>
		/// ID of the attachment on the card, or 0 when there is none; the current object is found
		/// by matching this ID in attachedObjects.
		/// </summary>
		int viewingAttachedObjectID;
		/// <summary>
		/// Set only after a photo result arrives; SaveCurrentlyEditingAttachedObject does nothing
		/// while it is false, and filling a card clears it.
		/// </summary>
		bool currentattachmentChanged;

		GestureDetector _gestureDetector;
		UtilityFunctions _utilityFunctions;

		/// <summary>
		/// Switched between 0 and 1 by cmdView_Click; a tap on a list row also sets it back to 0.
		/// </summary>
		int viewMode;		// 0: Normal ; 1: All attachments

		// MARK: Constants
		const int TAKE_PHOTO = 1;
		/// <summary>
		/// OnActivityResult handles both request codes the same way.
		/// </summary>
		const int PICK_PHOTO = 2;
		/// <summary>
		/// Target bounds for CalculateInSampleSize; a decoded photo is reduced by powers of two but
		/// stays at or above these sizes.
		/// </summary>
		const int PHOTO_SAMPLE_WIDTH = 640;
		const int PHOTO_SAMPLE_HEIGHT = 480;

		// MARK: Properties
		Bitmap _BitmapReference = null;

		// Color picker
		PopupWindow colorPicker;

		Button cmdColor1;
		Button cmdColor2;
		Button cmdColor3;
		Button cmdColor4;
		Button cmdColor5;
		Button cmdColor6;
		Button cmdColor7;
		Button cmdColor8;
		Button cmdColor9;
		Button cmdColor10;

		Button cmdCancelColorPicker;

		View thisView;

		/// <summary>
		/// In-memory attachments; list order drives prev/next and list positions, and new ones are
		/// appended at the end until the next sort.
		/// </summary>
		List<AttachedObject> attachedObjects = new List<AttachedObject>();

		/// <summary>
		/// Only inflates the layout and reads the system animation durations; widget lookup and
		/// data loading wait for OnViewCreated.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			thisContext = container.Context;
			thisView = inflater.Inflate(Resource.Layout.attachment_main, container, false);

			mShortAnimationDuration = Resources.GetInteger(Android.Resource.Integer.ConfigShortAnimTime);
			mLongAnimationDuration = Resources.GetInteger(Android.Resource.Integer.ConfigLongAnimTime);

			_utilityFunctions = new UtilityFunctions();

			return thisView;
		}

		/// <summary>
		/// Wires every widget handler first, then loads the data and chooses between the card and
		/// the empty panel.
		/// </summary>
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			rlMainLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlMainLayout);

			llMainCard = view.FindViewById<LinearLayout>(Resource.Id.llMainCard);
			llMainCard.SetOnTouchListener(this);		// For fling beat navigation. 

			rlNoAttachments = view.FindViewById<RelativeLayout>(Resource.Id.rlNoAttachments);
			((GradientDrawable)rlNoAttachments.Background).SetColor(Resources.GetColor(Resource.Color.attachment_color4));

			llAttachmentsList = view.FindViewById<LinearLayout>(Resource.Id.llAttachmentsList);
			// The list panel starts hidden, which matches viewMode's default of 0.
			llAttachmentsList.Visibility = ViewStates.Gone;

			lstAttachments = view.FindViewById<ListView>(Resource.Id.lstAttachments);
			lstAttachments.ItemClick += lstAttachments_ItemClick;

			imgAttachment = view.FindViewById<ImageButton>(Resource.Id.imgAttachment);
			imgAttachment.Click += imgAttachment_Click;

			tfTitle = view.FindViewById<EditText>(Resource.Id.tfTitle);
			lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
			tfDescription = view.FindViewById<EditText>(Resource.Id.tfDescription);

			cmdDelete = view.FindViewById<ImageButton>(Resource.Id.cmdDelete);
			cmdDelete.Click += cmdDelete_Click;

			cmdView = view.FindViewById<ImageButton>(Resource.Id.cmdView);
			cmdView.Click += cmdView_Click;

			cmdAdd = view.FindViewById<ImageButton>(Resource.Id.cmdAdd);
			cmdAdd.Click += cmdAdd_Click;

			cmdColorCode = view.FindViewById<ImageButton>(Resource.Id.cmdColorCode);
			cmdColorCode.Click += cmdColorCode_Click;

			cmdPrevious = view.FindViewById<Button>(Resource.Id.cmdPrevious);
			cmdPrevious.Click += cmdPrevious_Click;

			cmdNext = view.FindViewById<Button>(Resource.Id.cmdNext);
			cmdNext.Click += cmdNext_Click;

			tfTitle.FocusChange += tfTitle_FocusChange;
			tfDescription.FocusChange += tfDescription_FocusChange;

			// ---- REAL STUFF ---- //

			myActionBarActivity = (ProjectActionBarActivity)Activity;

			// Init screenplay
			screenplay = new Screenplay();
			// The screenplay is used here only to give new attachments their ScreenplayID.
			screenplay.InitWithDatabase(myActionBarActivity.db);

			// *** Retrieve chosen attachments *** //
			attachedObjects.Clear();

			// No WHERE clause, so every attachment row is loaded; each object then loads its own
			// fields by ID.
			SqliteCommand cmd = new SqliteCommand("SELECT AttachedObjectID FROM AttachedObject", myActionBarActivity.db);
			cmd.CommandType = System.Data.CommandType.Text;
			try
			{
				SqliteDataReader dr = cmd.ExecuteReader();

				while (dr.Read())
				{
					AttachedObject ao = new AttachedObject();
					ao.InitWithID(System.Convert.ToInt32(dr["AttachedObjectID"]), myActionBarActivity.db);
					attachedObjects.Add(ao);
				}

				dr.Close();
				dr.Dispose();

				SortAttachmentsByColor sortAttachmentsByColor = new SortAttachmentsByColor();
				// The sort must come before the fallback below, because that fallback takes index
				// 0 as the first card.
				attachedObjects.Sort(sortAttachmentsByColor);

				// Retrieve last visible attached object
				SqliteCommand cmdSetting = new SqliteCommand ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleAttachedObjectID'", myActionBarActivity.db);
				// When no setting row exists, ExecuteScalar returns null and Convert.ToInt32(null)
				// gives 0, so a missing setting acts like "none shown".
				viewingAttachedObjectID = System.Convert.ToInt32 (cmdSetting.ExecuteScalar ());

				cmdSetting.Dispose ();

				// Else, display the first one
				if (viewingAttachedObjectID == 0 && attachedObjects.Count > 0) 
				{
					// Nothing was remembered, so the first sorted attachment becomes current and
					// is stored at once.
					AttachedObject ao = attachedObjects[0];
					viewingAttachedObjectID = ao.AttachedObjectID;

					// Update the database record
					SqliteCommand cmdUpdateSetting = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleAttachedObjectID'", myActionBarActivity.db);
					// The setting is stored as text, as it is in
					// FillCardForCurrentlyViewingAttachedObject.
					cmdUpdateSetting.Parameters.Add("@SettingValue", System.Data.DbType.String);
					cmdUpdateSetting.Parameters ["@SettingValue"].Value = viewingAttachedObjectID.ToString();
					cmdUpdateSetting.ExecuteNonQuery ();
					cmdUpdateSetting.Dispose ();
				}

				// Fill it
				if (viewingAttachedObjectID > 0)
				{
					// Fills the card and sets the prev/next buttons from the current object's
					// neighbors.
					FillCardForCurrentlyViewingAttachedObject();

					rlNoAttachments.Visibility = ViewStates.Gone;
					cmdView.Visibility = ViewStates.Visible;
					cmdDelete.Visibility = ViewStates.Visible;
					cmdColorCode.Visibility = ViewStates.Visible;
				}
				else
				{
					// Empty state: hide the card and navigation, show the placeholder panel and
					// hide the buttons that need a current attachment.
					llMainCard.Visibility = ViewStates.Gone;
					cmdNext.Visibility = ViewStates.Gone;
					cmdPrevious.Visibility = ViewStates.Gone;

					rlNoAttachments.Visibility = ViewStates.Visible;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
					cmdColorCode.Visibility = ViewStates.Gone;
				}
			}
			catch(System.Exception err)
			{
				// Errors go only to the console; the gesture detector below is still created.
				System.Console.Write(err.Message);
			}
			finally
			{
				cmd.Dispose();
			}

			// OnTouch forwards to this detector, which reports back through the IOnGestureListener
			// methods of this class.
			_gestureDetector=new GestureDetector(this);
		}


		// MARK: - Events handlers
		void cmdColorCode_Click (object sender, EventArgs e)
		{
			// Pending title or description text is saved before the popup takes focus.
			ForceFocusChangeOnEditTextWithFocus();

			colorPicker = new PopupWindow(thisContext);

			// A new popup and content view are built on every tap, and the color handlers are
			// wired afresh each time.
			Android.Views.View view = ((LayoutInflater)thisContext.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.color_picker, null);

			colorPicker.ContentView = view;
			// Fixed pixel size, not density-scaled.
			colorPicker.Width = 200;
			colorPicker.Height = 640;
			colorPicker.Focusable = true;

			int[] location = new int[2];
			cmdColorCode.GetLocationOnScreen (location);
			Point point = new Point();
			// The popup's left edge sits 200 px left of the button, the same as its width.
			// Example: a button at screen (900, 100) opens the popup at (700, 145).
			point.X = location[0] - 200;
			point.Y = location[1] + 45;

			cmdColor1 = view.FindViewById<Button>(Resource.Id.cmdColor1);
			// Each Tag holds a color index from 1 to 10; ColorCode_Click reads it back and
			// AttachmentColorForIndex maps it to a color.
			cmdColor1.Tag = 1;
			cmdColor1.Click += ColorCode_Click;
			cmdColor1.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (1));

			cmdColor2 = view.FindViewById<Button>(Resource.Id.cmdColor2);
			cmdColor2.Tag = 2;
			cmdColor2.Click += ColorCode_Click;
			cmdColor2.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (2));

			cmdColor3 = view.FindViewById<Button>(Resource.Id.cmdColor3);
			cmdColor3.Tag = 3;
			cmdColor3.Click += ColorCode_Click;
			cmdColor3.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (3));

			cmdColor4 = view.FindViewById<Button>(Resource.Id.cmdColor4);
			cmdColor4.Tag = 4;
			cmdColor4.Click += ColorCode_Click;
			cmdColor4.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (4));

			cmdColor5 = view.FindViewById<Button>(Resource.Id.cmdColor5);
			cmdColor5.Tag = 5;
			cmdColor5.Click += ColorCode_Click;
			cmdColor5.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (5));

			cmdColor6 = view.FindViewById<Button>(Resource.Id.cmdColor6);
			cmdColor6.Tag = 6;
			cmdColor6.Click += ColorCode_Click;
			cmdColor6.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (6));

			cmdColor7 = view.FindViewById<Button>(Resource.Id.cmdColor7);
			cmdColor7.Tag = 7;
			cmdColor7.Click += ColorCode_Click;
			cmdColor7.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (7));

			cmdColor8 = view.FindViewById<Button>(Resource.Id.cmdColor8);
			cmdColor8.Tag = 8;
			cmdColor8.Click += ColorCode_Click;
			cmdColor8.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (8));

			cmdColor9 = view.FindViewById<Button>(Resource.Id.cmdColor9);
			cmdColor9.Tag = 9;
			cmdColor9.Click += ColorCode_Click;
			cmdColor9.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (9));

			cmdColor10 = view.FindViewById<Button>(Resource.Id.cmdColor10);
			cmdColor10.Tag = 10;
			cmdColor10.Click += ColorCode_Click;
			cmdColor10.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (10));

			cmdCancelColorPicker = view.FindViewById<Button>(Resource.Id.cmdCancelColorPicker);
			cmdCancelColorPicker.Click += cmdCancelColorPicker_Click;

			// NoGravity makes point.X and point.Y absolute offsets within the window that holds
			// thisView.
			colorPicker.ShowAtLocation(thisView, GravityFlags.NoGravity, point.X, point.Y);
		}

		void cmdCancelColorPicker_Click (object sender, EventArgs e)
		{
			// Closes the popup without changing the attachment.
			colorPicker.Dismiss ();
		}

		void ColorCode_Click (object sender, EventArgs e)
		{
			// Stores the tapped button's Tag as the color and saves the object. Because the sort
			// depends on color, the list is then re-sorted and the card refilled so the prev/next
			// neighbors match the new order.
			AttachedObject attachmedObject = AttachedObjectForCurrentlyViewingAttachedObjectID();
			Button myButton = (Button)sender;

			attachmedObject.Color = Convert.ToInt16(myButton.Tag);
			attachmedObject.Save();

			colorPicker.Dismiss ();

			SortAttachmentsByColor sortAttachmentsByColor = new SortAttachmentsByColor();
			attachedObjects.Sort(sortAttachmentsByColor);

			FillCardForCurrentlyViewingAttachedObject ();
		}

		void tfDescription_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			// Saves the description only when the field loses focus and the text actually differs;
			// the order does not change, so there is no re-sort.
			AttachedObject attachedObject = AttachedObjectForCurrentlyViewingAttachedObjectID();
			if(attachedObject == null) return;

			if(!e.HasFocus)
			{
				if(string.Compare(attachedObject.Description, tfDescription.Text) == 0) return;

				attachedObject.Description = tfDescription.Text;
				attachedObject.Save();
			}
		}

		void tfTitle_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			AttachedObject attachedObject = AttachedObjectForCurrentlyViewingAttachedObjectID();
			if(attachedObject == null) return;

			if(!e.HasFocus)
			{
				// string.Compare returns 0 for equal strings, so unchanged text costs no database
				// write.
				if(string.Compare(attachedObject.Title, tfTitle.Text) == 0) return;

				attachedObject.Title = tfTitle.Text;
				attachedObject.Save();

				// After a title change the list is re-sorted and the card refilled, the same as
				// after a color change.
				SortAttachmentsByColor sortAttachmentsByColor = new SortAttachmentsByColor();
				attachedObjects.Sort(sortAttachmentsByColor);

				FillCardForCurrentlyViewingAttachedObject ();
			}
		}

		void lstAttachments_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// Leaves list mode like cmdView_Click case 1, but makes the tapped row current instead
			// of keeping the previous one.
			llAttachmentsList.Visibility = ViewStates.Gone;
			llMainCard.Visibility = ViewStates.Visible;

			((ImageView)cmdView).SetImageResource (Resource.Drawable.attachment_view_list);

			// The adapter is dropped when leaving list mode; cmdView_Click builds a new one the
			// next time the list opens.
			lstAttachments.Adapter = null;
			attachmentsListAdapter = null;

			viewMode = 0;

			// Display attached object
			AttachedObject attachedObject = attachedObjects[e.Position];
			// e.Position indexes attachedObjects directly, since the adapter was built from this
			// same list.
			viewingAttachedObjectID = attachedObject.AttachedObjectID;

			FillCardForCurrentlyViewingAttachedObject();
		}

		void cmdNext_Click(object sender, EventArgs e)
		{
			// Pending text is saved against the current card before the cursor moves.
			ForceFocusChangeOnEditTextWithFocus();

			// Trouve l'attachment courrent
			foreach(AttachedObject attachedObject in attachedObjects)
			{
				if(attachedObject.AttachedObjectID == viewingAttachedObjectID)
				{
					// Example: IDs [7, 3, 9] with 3 current gives index 1, so 9 becomes current.
					// The Next button is visible only when a later item exists.
					viewingAttachedObjectID = attachedObjects[attachedObjects.IndexOf(attachedObject) + 1].AttachedObjectID;
					FillCardForCurrentlyViewingAttachedObject();
					return;
				}
			}
		}

		void cmdPrevious_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();

			// Trouve l'attachment courrent
			foreach(AttachedObject attachedObject in attachedObjects)
			{
				if(attachedObject.AttachedObjectID == viewingAttachedObjectID)
				{
					// Example: IDs [7, 3, 9] with 3 current gives index 1, so 7 becomes current.
					viewingAttachedObjectID = attachedObjects[attachedObjects.IndexOf(attachedObject) - 1].AttachedObjectID;
					FillCardForCurrentlyViewingAttachedObject();
					return;
				}
			}
		}

		/// <summary>
		/// Creates a blank attachment for this screenplay, appends it without sorting and makes it
		/// current.
		/// </summary>
		void cmdAdd_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();

			// Ajoute un attachment
			AttachedObject attachedObject = new AttachedObject();
			attachedObject.ScreenplayID = screenplay.ScreenplayID;

			attachedObject.InsertIntoDatabase(myActionBarActivity.db);
			attachedObjects.Add(attachedObject);

			// The cursor takes whatever AttachedObjectID the object holds after
			// InsertIntoDatabase.
			viewingAttachedObjectID = attachedObject.AttachedObjectID;
			// Undoes the empty state in case this is the first attachment.
			llMainCard.Visibility = ViewStates.Visible;
			rlNoAttachments.Visibility = ViewStates.Gone;
			cmdView.Visibility = ViewStates.Visible;
			cmdDelete.Visibility = ViewStates.Visible;
			cmdColorCode.Visibility = ViewStates.Visible;

			FillCardForCurrentlyViewingAttachedObject();
		}

		void cmdView_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();

			// Case 0 opens the list; case 1 returns to the card.
			switch(viewMode)
			{
				case 0:		// Normal vers Attachments list
					llMainCard.Visibility = ViewStates.Gone;
					llAttachmentsList.Visibility = ViewStates.Visible;

					((ImageView)cmdView).SetImageResource (Resource.Drawable.attachment_view_detail);

					// Invisible keeps the buttons' layout space while the list is shown.
					cmdNext.Visibility = ViewStates.Invisible;
					cmdPrevious.Visibility = ViewStates.Invisible;

					// The adapter also gets the current ID along with the list it displays.
					attachmentsListAdapter = new AttachmentsListAdapter(Activity, attachedObjects, viewingAttachedObjectID);
					lstAttachments.Adapter = attachmentsListAdapter;

					viewMode = 1;

					break;
				case 1: 	// Attachments List vers Normal
					llAttachmentsList.Visibility = ViewStates.Gone;
					llMainCard.Visibility = ViewStates.Visible;

					((ImageView)cmdView).SetImageResource (Resource.Drawable.attachment_view_list);

       				// FillCardForCurrentlyViewingAttachedObject is not called here, so prev/next
       				// visibility is worked out directly from the current index.
       				AttachedObject ao = AttachedObjectForCurrentlyViewingAttachedObjectID();
					if(attachedObjects.IndexOf(ao) > 0) cmdPrevious.Visibility = ViewStates.Visible;
					if(attachedObjects.IndexOf(ao) < attachedObjects.Count - 1)	cmdNext.Visibility = ViewStates.Visible;

					lstAttachments.Adapter = null;
					attachmentsListAdapter = null;

					viewMode = 0;

					break;
			}
		}

		/// <summary>
		/// Opens the CatAdvice activity with a Topic extra.
		/// </summary>
		void cmdAdvice_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();

			Intent myIntent = new Intent(thisContext, typeof (CatAdvice));
			myIntent.PutExtra("Topic", "SETUPPAYOFF");
			StartActivity(myIntent);
		}

		/// <summary>
		/// Shows a confirmation dialog; the deletion runs only in the Yes callback.
		/// </summary>
		void cmdDelete_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();

			AlertDialog.Builder builder = new AlertDialog.Builder(thisContext);
			builder.SetTitle("Delete this attachment?");
			builder.SetNegativeButton("No", CancelClicked);
			builder.SetPositiveButton("Yes", (s, eargs) => {
				AttachedObject attachedObject = AttachedObjectForCurrentlyViewingAttachedObjectID();

				// The attachment is deleted first; the three statements below then remove the link
				// rows that point to its ID.
				attachedObject.Delete();

				// Delete CharacterObjects
				SqliteCommand cmdDeleteCharacterObjects = new SqliteCommand ("DELETE FROM CharacterObject WHERE AttachedObjectID = @AttachedObjectID", myActionBarActivity.db);
				cmdDeleteCharacterObjects.CommandType = System.Data.CommandType.Text;
				cmdDeleteCharacterObjects.Parameters.AddWithValue("@AttachedObjectID", attachedObject.AttachedObjectID);
				cmdDeleteCharacterObjects.ExecuteNonQuery ();
				cmdDeleteCharacterObjects.Dispose ();

				// Delete SceneCardObjects
				SqliteCommand cmdDeleteSceneCardObjects = new SqliteCommand ("DELETE FROM SceneCardObject WHERE AttachedObjectID = @AttachedObjectID", myActionBarActivity.db);
				cmdDeleteSceneCardObjects.Parameters.AddWithValue("@AttachedObjectID", attachedObject.AttachedObjectID);
				cmdDeleteSceneCardObjects.ExecuteNonQuery ();
				cmdDeleteSceneCardObjects.Dispose ();

				// Delete SceneLocationObjects
				SqliteCommand cmdDeleteSceneLocationObjects = new SqliteCommand ("DELETE FROM SceneLocationObject WHERE AttachedObjectID = @AttachedObjectID", myActionBarActivity.db);
				cmdDeleteSceneLocationObjects.Parameters.AddWithValue("@AttachedObjectID", attachedObject.AttachedObjectID);
				cmdDeleteSceneLocationObjects.ExecuteNonQuery ();
				cmdDeleteSceneLocationObjects.Dispose ();

				// Delete from array or visible ones
				int index = attachedObjects.IndexOf(attachedObject);
				attachedObjects.Remove(attachedObject);

				if(index < attachedObjects.Count)
				{
					AttachedObject ao = attachedObjects[index];
					viewingAttachedObjectID = ao.AttachedObjectID;
					FillCardForCurrentlyViewingAttachedObject();
				}
				else if(index > 0)
				{
					AttachedObject ao = attachedObjects[index - 1];
					viewingAttachedObjectID = ao.AttachedObjectID;
					FillCardForCurrentlyViewingAttachedObject();
				}
				else
				{
					viewingAttachedObjectID = 0;

					// Update the database record
					SqliteCommand cmdUpdateSetting = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = '0' WHERE Setting = 'LastVisibleAttachedObjectID'", myActionBarActivity.db);
					cmdUpdateSetting.ExecuteNonQuery ();
					cmdUpdateSetting.Dispose ();

					llMainCard.Visibility = ViewStates.Gone;
					cmdNext.Visibility = ViewStates.Gone;
					cmdPrevious.Visibility = ViewStates.Gone;

					rlNoAttachments.Visibility = ViewStates.Visible;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
					cmdColorCode.Visibility = ViewStates.Gone;
				}
			});

			builder.Show();
		}

		void imgAttachment_Click(object sender, EventArgs e)
		{
			// The handler is detached while the source chooser is open so a second tap cannot open
			// another dialog. It is attached again once the chooser closes.
			imgAttachment.Click -= imgAttachment_Click;

			SourceChooserAlertDialog dialog = new SourceChooserAlertDialog(thisContext);
			// Every branch, including a cancelled chooser, attaches the handler again so the image
			// stays tappable.
			dialog.Show("Pick Image From", "", "Camera", "Gallery", null).
				ContinueWith(x =>
					{
						if (x.Result == SourceChooserEnum.Gallery)
						{
							PickPhoto();
							imgAttachment.Click += imgAttachment_Click;
						}
						else if (x.Result == SourceChooserEnum.Camera)
						{
							TakePhoto();
							imgAttachment.Click += imgAttachment_Click;
						}
						else
						{
							imgAttachment.Click += imgAttachment_Click;
						}
					});
		}

		void PickPhoto()
		{
			// The result arrives in OnActivityResult as PICK_PHOTO.
			Intent intent = new MediaPicker(thisContext).GetPickPhotoUI();
			StartActivityForResult(intent, PICK_PHOTO);
		}

		void TakePhoto()
		{
			MediaPicker mediaPicker = new MediaPicker(thisContext);
			// When no camera is available, no intent is started and nothing happens.
			if(mediaPicker.IsCameraAvailable)
			{
				// Every capture uses the same file name and directory.
				Intent intent = mediaPicker.GetTakePhotoUI(new StoreCameraMediaOptions
					{
						Name = "test.jpg",
						Directory = "MediaPickerSample",
					});

				StartActivityForResult(intent, TAKE_PHOTO);
			}
		}

		/// <summary>
		/// resultCode 0 is the cancelled result, so only a completed pick or capture is processed.
		/// </summary>
		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			if(resultCode != 0)
			{
				// The continuation is scheduled on the current synchronization context so the
				// image view can be updated from it.
				MediaFileExtensions.GetMediaFileExtraAsync(data, thisContext).ContinueWith(
					task => {
						MediaFile file = task.Result;
						System.IO.Stream stream = file.GetStream();

						// First decode with inJustDecodeBounds=true to check dimensions
						var options = new BitmapFactory.Options { InJustDecodeBounds = true, InPurgeable = true };
						// A bounds-only decode fills OutWidth and OutHeight without allocating
						// pixels.
						BitmapFactory.DecodeFile(file.Path, options);

	
						// Calculate inSampleSize
						options.InSampleSize = CalculateInSampleSize(options, PHOTO_SAMPLE_WIDTH, PHOTO_SAMPLE_HEIGHT);
						// Set bitmap options to specified sample size
						options.InJustDecodeBounds = false;
						options.InPurgeable = true;

						// Decode bitmap with inSampleSize set
						Bitmap bm = BitmapFactory.DecodeStream(stream, null, options);

						// Rotate image accordingly

						// create new matrix
						var matrix = new Matrix();

						// setup rotation degree
						matrix.SetRotate(GetRotationNeeded(file.Path));

						// The stream is no longer needed after the pixel decode above.
						stream.Close();
						// The matrix rotates by the EXIF angle; this upright copy is kept and
						// later saved.
						_BitmapReference = Bitmap.CreateBitmap(bm, 0, 0, bm.Width, bm.Height, matrix, false);
						imgAttachment.SetImageBitmap(_BitmapReference);

						// Set so the save call below does not return early.
						currentattachmentChanged = true;
						SaveCurrentlyEditingAttachedObject();
					}, TaskScheduler.FromCurrentSynchronizationContext());
			}
		}

		/// <summary>
		/// Returns the largest power of two that keeps half of each dimension above the request.
		/// Example: 4000x3000 against 640x480 gives halves 2000x1500, then 1 to 2 to 4, stopping at
		/// 375 &lt; 480; the result is 4, which decodes to 1000x750.
		/// </summary>
		public int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			// Raw height and width of image
			float height = options.OutHeight;
			float width = options.OutWidth;
			double inSampleSize = 1D;

			// A request of zero or less falls back to a fixed factor of 2.
			if (reqWidth <= 0 || reqHeight <= 0)
			{
				inSampleSize = 2;
			}
			else if (height > reqHeight || width > reqWidth)
			{
				// Calculate ratios of height and width to requested height and width
				var halfHeight = (int)(height / 2);
				var halfWidth = (int)(width / 2);

				// Calculate the largest inSampleSize value that is a power of 2 and keeps both
				// height and width larger than the requested height and width.
				while (halfHeight / inSampleSize > reqHeight
					&& halfWidth / inSampleSize > reqWidth)
				{
					inSampleSize *= 2;          
				}
			}

			// inSampleSize only doubles from 1, so the cast loses nothing.
			return (int)inSampleSize;
		}

		/// <summary>
		/// Maps the EXIF orientation tag to clockwise degrees. A missing tag (-1) or any mirrored
		/// orientation gives 0.
		/// </summary>
		private int GetRotationNeeded(string filepath)
		{
			Android.Media.ExifInterface exif = new Android.Media.ExifInterface(filepath);

			var orientation = exif.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, -1);

			int rotate = 0;

			switch (orientation)
			{
				case (int) Android.Media.Orientation.Rotate90:
					rotate = 90;
					break;
				case (int)Android.Media.Orientation.Rotate180:
					rotate = 180;
					break;
				case (int)Android.Media.Orientation.Rotate270:
					rotate = 270;
					break;
				default:
					rotate = 0;
					break;
			}

			// The ExifInterface is released before returning.
			exif.Dispose();

			return rotate;
		}

		/// <summary>
		/// Repaints the card for the current ID, stores that ID as the last visible one, and shows
		/// each navigation button only when a neighbor exists, tinted with that neighbor's color.
		/// </summary>
		void FillCardForCurrentlyViewingAttachedObject()
		{
			try
			{
				// Both buttons start hidden; if there is no current object they stay hidden
				// because of the early return.
				cmdPrevious.Visibility = ViewStates.Invisible;
				cmdNext.Visibility = ViewStates.Invisible;

				// Trouve l'attached Object
				var attachedObject = AttachedObjectForCurrentlyViewingAttachedObjectID();
				if(attachedObject == null) return;

				// The text, image and color updates are queued to the view's thread. The database
				// update and button logic below run before them.
				thisView.Post(() => {
					tfTitle.Text = attachedObject.Title;
					tfDescription.Text = attachedObject.Description;

					// The drawable is cleared before the bitmap is recycled, so the view never
					// draws a recycled bitmap; no saved image is loaded back here.
					imgAttachment.SetImageDrawable(null);
					DisposeBitmapReference();

		         	((GradientDrawable)llMainCard.Background).SetColor(
						_utilityFunctions.AttachmentColorForIndex(attachedObject.Color)
		          	);
				});

				// Set at LastVisibleAttachment
				SqliteCommand cmdUpdateSetting = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleAttachedObjectID'", myActionBarActivity.db);
				// Runs on every navigation, so the card in view is always the one restored when
				// the view is created again.
				cmdUpdateSetting.Parameters.Add("@SettingValue", System.Data.DbType.String);
				cmdUpdateSetting.Parameters ["@SettingValue"].Value = attachedObject.AttachedObjectID.ToString();
				cmdUpdateSetting.ExecuteNonQuery ();
				cmdUpdateSetting.Dispose ();

				// The button tint shows the color of the card it leads to.
				if(attachedObjects.IndexOf(attachedObject) > 0)
				{
					cmdPrevious.Visibility = ViewStates.Visible;

					var previousAttachedObject = attachedObjects[attachedObjects.IndexOf(attachedObject) - 1];
					((GradientDrawable)cmdPrevious.Background).SetColor(_utilityFunctions.AttachmentColorForIndex(previousAttachedObject.Color));
				}
				if(attachedObjects.IndexOf(attachedObject) < attachedObjects.Count - 1)
				{
					cmdNext.Visibility = ViewStates.Visible;

					var nextAttachedObject = attachedObjects[attachedObjects.IndexOf(attachedObject) + 1];
					((GradientDrawable)cmdNext.Background).SetColor(_utilityFunctions.AttachmentColorForIndex(nextAttachedObject.Color));
				}

				// Showing another card discards any unsaved photo flag.
				currentattachmentChanged = false;
			}
			catch(System.SystemException)
			{
			}
		}

		/// <summary>
		/// Writes the text fields and the latest photo to the current attachment, but only when a
		/// photo has arrived since the last fill and a card is current.
		/// </summary>
		void SaveCurrentlyEditingAttachedObject()
		{
			if(!currentattachmentChanged || viewingAttachedObjectID == 0) return;

			// Trouve l'attachmedObject
			AttachedObject attachedObject = AttachedObjectForCurrentlyViewingAttachedObjectID();
			if(attachedObject == null) return;

			// Sauve les vals
			attachedObject.Title = tfTitle.Text;
			// The text fields are copied here as well, so a photo save also stores any edits still
			// in focus.
			attachedObject.Description = tfDescription.Text;

			using(MemoryStream stream = new MemoryStream())
			{
				// The same JPEG buffer, at quality 100, is passed to both SaveThumbnail and
				// SaveObject.
				_BitmapReference.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
				attachedObject.SaveThumbnail(stream);

				attachedObject.SaveObject(stream);
			}

			// Sauve l'attachment
			attachedObject.Save();
			// Cleared so the OnPause and OnStop calls do not save twice.
			currentattachmentChanged = false;
		}

		/// <summary>
		/// Linear search by ID; returns null when the ID is 0 or no longer in the list.
		/// </summary>
		AttachedObject AttachedObjectForCurrentlyViewingAttachedObjectID()
		{
			// Trouve l'attachment courrent
			foreach(AttachedObject attachedObject in attachedObjects)
			{
				if(attachedObject.AttachedObjectID == viewingAttachedObjectID) return attachedObject;
			}

			return null;
		}

		public override void OnPause()
		{
			base.OnPause();

			// Saves a photo that is still pending when the fragment leaves the screen.
			SaveCurrentlyEditingAttachedObject();
		}

		public override void OnStop()
		{
			base.OnStop();

			// After a save in OnPause the flag is already clear, so this call is usually a no-op.
			SaveCurrentlyEditingAttachedObject();
		}

		// MARK: - Implementations
		public bool OnTouch(View v, MotionEvent e)
		{
			// Returns true so the card consumes every touch and the detector receives the whole
			// gesture.
			_gestureDetector.OnTouchEvent(e);
			return true;
		}

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// A horizontal speed above 500 triggers paging: a negative velocityX (a leftward swipe)
		/// goes to the next card, a positive one to the previous. The check on button visibility
		/// stops a fling past either end of the list.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (velocityX < -500 && cmdNext.Visibility == ViewStates.Visible)
			{
				cmdNext_Click(this, new EventArgs());
				return true;
			}

			if (velocityX > 500 && cmdPrevious.Visibility == ViewStates.Visible)
			{
				cmdPrevious_Click(this, new EventArgs());
				return true;
			}

			return false;
		}

		public void OnLongPress(MotionEvent e)
		{
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}

		public void OnShowPress(MotionEvent e)
		{
		}

		/// <summary>
		/// Reports single taps as handled.
		/// </summary>
		public bool OnSingleTapUp(MotionEvent e)
		{
			return true;
		}

		#region Utilities
		/// <summary>
		/// Closes the confirmation dialog without deleting.
		/// </summary>
		void CancelClicked(object sender, DialogClickEventArgs e)
		{
			((Android.App.Dialog)sender).Dismiss();
			return;
		}

		/// <summary>
		/// Calls the focus handler directly with a synthetic lost-focus event, so edits are saved
		/// even though the field keeps its focus.
		/// </summary>
		void ForceFocusChangeOnEditTextWithFocus()
		{
			if(tfTitle.HasFocus)
			{
				tfTitle_FocusChange(tfTitle, new Android.Views.View.FocusChangeEventArgs(false));
			}
			else if(tfDescription.HasFocus)
			{
				tfDescription_FocusChange(tfDescription, new Android.Views.View.FocusChangeEventArgs(false));
			}
		}

		/// <summary>
		/// Encodes the current photo as PNG; PNG is lossless, so the quality argument of 0 is
		/// ignored.
		/// </summary>
		byte[] GetImageAttachedBytes()
		{
			byte[] imageByteArray;
			using (MemoryStream stream = new MemoryStream()) 
			{ 
				_BitmapReference.Compress(Bitmap.CompressFormat.Png, 0, stream); 
				imageByteArray = stream.ToArray(); 
			}

			return imageByteArray;
		}

		/// <summary>
		/// Encodes the bytes to base64, writes them to the console, decodes them back and builds a
		/// bitmap with InSampleSize set to 10.
		/// </summary>
		public Bitmap bytesToUIImage(byte[] bytes)
			{
				// base64
				string base64 = Android.Util.Base64.EncodeToString(bytes, Android.Util.Base64Flags.Default);
				System.Console.WriteLine(base64);

				// decode bitmap
				var options = new BitmapFactory.Options();
				options.InJustDecodeBounds = true;
				options.InSampleSize = CalculateInSampleSize(options, PHOTO_SAMPLE_WIDTH, PHOTO_SAMPLE_HEIGHT);
				// Load the sampled image into memory
				options.InSampleSize = 10;
				options.InJustDecodeBounds = false;
				options.InPurgeable = true;

				byte[] decoded = Convert.FromBase64String(base64);
				return BitmapFactory.DecodeByteArray(decoded, 0, decoded.Length, options);
			}

		public Bitmap Base64StringToBitmap(string base64String)
		{
			MemoryStream stream = new MemoryStream(Convert.FromBase64String(base64String));
			stream.Position = 0;
			stream.Close();

			return null;
		}
		#endregion

		#region Disposal
		/// <summary>
		/// The photo bitmap is released together with the fragment.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			DisposeBitmapReference();
		}

		/// <summary>
		/// Garbage the previously used image (if any), paving the way for the new one.
		/// </summary>
		void DisposeBitmapReference()
		{
			// Recycling frees the pixel memory now instead of waiting for the Java finalizer.
			if (_BitmapReference != null)
			{
				_BitmapReference.Recycle();
				_BitmapReference = null;
			}

			// Forces a collection after every release, including on each card fill.
			GC.Collect();
		}
		#endregion
	}
}

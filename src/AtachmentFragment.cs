/*
 * Shows one attached object as an editable card, or an empty-state panel when the object's ID is
 * not above zero. The object is supplied through NewAttachmentFragment or, after recreation,
 * reloaded from the activity's database using the ID saved in OnSaveInstanceState. Title and
 * description go back to the database when their fields lose focus. Button handlers raise public
 * events for the host, open a color popup, start a list activity, or copy the file to external
 * storage and offer it through a share chooser. For a brand-new object, a camera-or-gallery prompt
 * starts a photo request; the result is decoded, rotated, shown and stored as a JPEG plus a PNG
 * thumbnail.
 */
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Database;
using Java.IO;
using Mono.Data.Sqlite;
using Android.Net;
using Android.Database.Sqlite;

using Xamarin.Media;
using SourceChooserEnum = RensaVan.SourceChooserEnum;
using SupportFragment = Android.Support.V4.App.Fragment;

namespace RensaVan
{	
	/// <summary>
	/// Lifecycle order matters here: OnCreateView inflates the layout and restores the object, and
	/// OnViewCreated then binds controls and relies on both thisView and attachedObject already
	/// being set.
	/// </summary>
	class AtachmentFragment: SupportFragment
	{
		ProjectActionBarActivity myActionBarActivity;

		UtilityFunctions utilityFunctions;

		// main layout

		RelativeLayout rlMainLayout;

		RelativeLayout llMainCard;
		RelativeLayout rlNoAttachments;

		Screenplay screenplay;

		// options
		ImageButton cmdDelete;
		ImageButton cmdView;
		ImageButton cmdAdd;
		ImageButton cmdColorCode;
		ImageButton cmdShare;

		// Card 

		ImageButton imgAttachment;
		TextView lblFileName;

		EditText tfTitle;

		TextView lblDescription;
		EditText tfDescription;


		LinearLayout llAttachmentsList;
		ListView lstAttachments;

		/// <summary>
		/// Copied from attachedObject in OnViewCreated; a value above zero selects the card layout
		/// instead of the empty-state panel.
		/// </summary>
		int viewingAttachedObjectID;
		/// <summary>
		/// Set true after a new photo is applied, and cleared after the card is filled or the
		/// object is saved; SaveCurrentlyEditingAttachedObject returns early while it is false.
		/// </summary>
		bool currentattachmentChanged;
		/// <summary>
		/// Created in OnCreateView and used for palette colors, bitmap decoding and sample-size
		/// calculation.
		/// </summary>
		UtilityFunctions _utilityFunctions;

		// event handlers
		public event Action<View, ViewGroup, AttachedObject> AttachmentRemoved;
		/// <summary>
		/// Raised after a palette swatch has been chosen and saved, passing this fragment's view,
		/// its parent and the recolored object.
		/// </summary>
		public event Action<View, ViewGroup, AttachedObject> ColorPickerClicked;

		public event Action<View,ViewGroup> ConfigurationChanged;

		public delegate AttachmentsListAdapter ListAdapterEventHandler(AttachedObject attachedObject);
		public event ListAdapterEventHandler cmdViewClick;

		/// <summary>
		/// Receives the tapped row position, after the list panel has already been hidden and its
		/// adapter dropped.
		/// </summary>
		public event Action<int> lstAttachmentsItemClick;

		/// <summary>
		/// Raised by the add button only after any pending title or description edit has been
		/// written back.
		/// </summary>
		public event Action AddNewAttachmentFragment;

		// create attachment fragment
		public static AtachmentFragment NewAttachmentFragment(AttachedObject _attachedObject)
		{
			// The object is kept only in a field, not in fragment arguments, so after recreation
			// it is recovered from the ID written by OnSaveInstanceState.
			var attachmentFragment = new AtachmentFragment();
		
			attachmentFragment.attachedObject = _attachedObject;

			return attachmentFragment;
		}

		public override void OnSaveInstanceState(Android.OS.Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// Only the ID is stored; OnCreateView reloads the full object from the database with
			// it. With no object, nothing is written, and the later GetInt reads 0.
			if (this.attachedObject != null)
			{
				outState.PutInt("_AttachedObjectID", this.attachedObject.AttachedObjectID);
			}
		}

		AttachmentsListAdapter attachmentsListAdapter;

		public AttachedObject attachedObject;

		private int viewMode;

		Android.Views.View thisView;
		ViewGroup thisViewGroup;
		Context thisContext;


		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// retreive fragment state if we are being destroyed
			if (savedInstanceState != null)
			{
				int savedAttachedObjectID = savedInstanceState.GetInt("_AttachedObjectID");

				// Activity is already attached when OnCreateView runs, so GetAttachedObject can
				// reach the activity's database.
				this.attachedObject = GetAttachedObject(savedAttachedObjectID);
			}

			// attachToRoot is false because the fragment manager adds the returned view to the
			// container itself.
			thisView = inflater.Inflate(Resource.Layout.Attachment, container, false);
			_utilityFunctions = new UtilityFunctions();
			return thisView;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView ();
		}

		public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
		{
			// The parent is the container the manager placed the view in; it is kept so events can
			// hand it to subscribers.
			thisViewGroup = (ViewGroup)thisView.Parent;
			thisContext = thisView.Context;

			rlMainLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlMainLayout);
			llMainCard = view.FindViewById<RelativeLayout>(Resource.Id.llMainCard);
			rlNoAttachments = view.FindViewById<RelativeLayout>(Resource.Id.rlNoAttachments);

			llAttachmentsList = view.FindViewById<LinearLayout>(Resource.Id.llAttachmentsList);
			llAttachmentsList.Visibility = ViewStates.Gone;
			lstAttachments = view.FindViewById<ListView>(Resource.Id.lstAttachments);

			imgAttachment = view.FindViewById<ImageButton>(Resource.Id.imgAttachment);
			lblFileName = view.FindViewById<TextView>(Resource.Id.lblFileName);
			tfTitle = view.FindViewById<EditText>(Resource.Id.tfTitle);
			lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
			tfDescription = view.FindViewById<EditText>(Resource.Id.tfDescription);

			cmdDelete = view.FindViewById<ImageButton>(Resource.Id.cmdDelete);
			cmdView = view.FindViewById<ImageButton>(Resource.Id.cmdView);
			cmdAdd = view.FindViewById<ImageButton>(Resource.Id.cmdAdd);
			cmdColorCode = view.FindViewById<ImageButton>(Resource.Id.cmdColorCode);
			cmdShare = view.FindViewById<ImageButton>(Resource.Id.cmdShare);

			myActionBarActivity = (ProjectActionBarActivity)Activity;
			// This Screenplay wraps the activity's database; cmdView_Click later reads its
			// connection string and closes its connection.
			screenplay = new Screenplay();
			screenplay.InitWithDatabase(myActionBarActivity.db);

			lstAttachments.ItemClick += lstAttachments_ItemClick;

			cmdDelete.Click += cmdDelete_Click;
			cmdView.Click += cmdView_Click;
			cmdAdd.Click += cmdAdd_Click;
			cmdColorCode.Click += cmdColorCode_Click;
			cmdShare.Click += CmdShare_Click;

			tfTitle.FocusChange += tfTitle_FocusChange;
			tfDescription.FocusChange += tfDescription_FocusChange;

			// Requires attachedObject to be non-null at this point; both the factory and state
			// restoration set it.
			viewingAttachedObjectID = attachedObject.AttachedObjectID;

			// A stored object shows the card and enables every action. Otherwise the card is
			// hidden, and so are the actions that need an object.
			if (viewingAttachedObjectID > 0)
			{	
				FillCardForCurrentlyViewingAttachedObject();
	
				rlNoAttachments.Visibility = ViewStates.Gone;

				cmdView.Visibility = ViewStates.Visible;

				cmdDelete.Visibility = ViewStates.Visible;

				cmdColorCode.Visibility = ViewStates.Visible;

				cmdShare.Visibility = ViewStates.Visible;

				if (attachedObject.AddingAsBrandNew == true)
				{
					// The flag is cleared before prompting, so a later OnViewCreated on the same
					// in-memory object does not ask for a source again.
					attachedObject.AddingAsBrandNew = false;

					var chooser = new SourceChooserAlertDialog(thisContext);

					chooser.Show("Pick Image From", "", "Camera", "Gallery").ContinueWith(x => 
						{
							// Only a completed dialog task with a Camera or Gallery result starts
							// a request; any other outcome does nothing.
							if (x.Status == TaskStatus.RanToCompletion)
							{
								if (x.Result == SourceChooserEnum.Gallery)
								{
									PickPhoto();
								}
								else if (x.Result == SourceChooserEnum.Camera)
								{
									TakePhoto();
								}
							}
						});
				}
			}
			else
			{
				llMainCard.Visibility = ViewStates.Gone;

				rlNoAttachments.Visibility = ViewStates.Visible;

				cmdView.Visibility = ViewStates.Gone;

				cmdDelete.Visibility = ViewStates.Gone;

				cmdColorCode.Visibility = ViewStates.Gone;

				cmdShare.Visibility = ViewStates.Gone;
			}
		}


		void CmdShare_Click(object sender, EventArgs e)
		{
			Intent shareIntent = new Intent(Intent.ActionSend);
			var storageDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath; ;
			var localDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

			if (attachedObject.MimeType.Length == 0)
			{
				switch (attachedObject.ObjectType)
				{
					case 1:
						shareIntent.SetType("image/*");
						break;
					case 2:
						shareIntent.SetType("application/*");
						break;
					default:
						break;
				}
			}
			else
			{
				shareIntent.SetType(attachedObject.MimeType);
			}

			try
			{
				System.IO.Path.Combine(storageDir, attachedObject.FileName);

				// The full content is copied to a file named FileName in the external storage
				// root. FileMode.Create replaces any existing file of that name, and the chooser
				// is given a file URI to it. Any exception in this block is discarded.
				using (Stream input = attachedObject.GetFullImage())
				{
					using (var stream = new FileStream(System.IO.Path.Combine(storageDir, attachedObject.FileName), FileMode.Create))
					{
						input.CopyTo(stream);

						var damnIntent = new Java.IO.File(System.IO.Path.Combine(storageDir, attachedObject.FileName));

						shareIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(damnIntent));
						StartActivityForResult(Intent.CreateChooser(shareIntent, "Share File"), 1);

					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Always returns an object. If InitWithID throws, the exception is discarded and the
		/// object is returned in whatever state it reached. The activity is fetched again here
		/// because this can run from OnCreateView, before OnViewCreated assigns the field.
		/// </summary>
		public AttachedObject GetAttachedObject(int AttachedObjectID)
		{
			myActionBarActivity = (ProjectActionBarActivity)Activity;
			var attachedObject = new AttachedObject();

			try
			{
				attachedObject.InitWithID(AttachedObjectID, myActionBarActivity.db);
			}
			catch (Exception) { }

			return attachedObject;
		}

		void FillCardForCurrentlyViewingAttachedObject()
		{
			try
			{
				if (attachedObject == null) return;

				// UI changes are posted to the view's queue, so they run later on the UI thread.
				// The changed flag below is therefore reset before the card is actually filled.
				thisView.Post(() => 
					{

						tfTitle.Text = attachedObject.Title;
						tfDescription.Text = attachedObject.Description;


						imgAttachment.Visibility = ViewStates.Visible;
						lblFileName.Visibility = ViewStates.Gone;
						imgAttachment.SetScaleType(ImageView.ScaleType.FitCenter);
						imgAttachment.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));
						// The previous bitmap is recycled before it is replaced, so its memory is
						// released rather than leaked on each refill.
						DisposeBitmapReference();
						var imgBytes = attachedObject.GetFullImageBytes (); 
						// Empty bytes show the journal drawable. Bytes that fail to decode at
						// 128x96 (a null result) hide the image and show the file name instead.
						if (imgBytes.Length > 0) {
							_BitmapReference = _utilityFunctions.bytesToUIImage (imgBytes, 128, 96);

							if (_BitmapReference == null) {
								imgAttachment.Visibility = ViewStates.Gone;
								lblFileName.Visibility = ViewStates.Visible;
								lblFileName.Text = attachedObject.FileName;
							} else
								imgAttachment.SetImageBitmap (_BitmapReference);
						} else
							imgAttachment.SetImageResource (Resource.Drawable.journal);
						((GradientDrawable)llMainCard.Background).SetColor(_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));
						cmdDelete.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));
					});
				this.currentattachmentChanged = false;

			}
			catch (System.SystemException) { }

		}

		/// <summary>
		/// Copies both text fields into the object and saves it, but only when a change is flagged
		/// and the ID is non-zero.
		/// </summary>
		void SaveCurrentlyEditingAttachedObject()
		{
			if (! this.currentattachmentChanged) return;
			if (this.attachedObject.AttachedObjectID == 0) return;
			if (this.attachedObject == null) return;
			this.attachedObject.Title = this.tfTitle.Text;
			this.attachedObject.Description = this.tfDescription.Text;
			this.attachedObject.Save();
			this.currentattachmentChanged = false;
		}				

		/// <summary>
		/// Needs both bitmaps to be set, as OnActivityResult does just before calling it. The full
		/// image is stored as quality-100 JPEG; the thumbnail is stored as PNG, for which the
		/// quality value has no effect.
		/// </summary>
		void SaveAttachedImage()
		{
			using (var stream = new MemoryStream()) 
			{
				this._BitmapReference.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
				this.attachedObject.SaveObject(stream);
			}

			using (var stream = new MemoryStream ()) {
				this._ThumbnailReference.Compress (Bitmap.CompressFormat.Png, 100, stream);
				this.attachedObject.SaveThumbnail(stream);
			}
		}

		void cmdAdd_Click(object sender, EventArgs e)
		{
			// The focused field's edit is saved first, so it is not lost when the host swaps
			// fragments.
			ForceFocusChangeOnEditTextWithFocus();

			if (this.AddNewAttachmentFragment != null)
			{
				this.AddNewAttachmentFragment();
			}

		}

		void cmdDelete_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
			AlertDialog.Builder alert = new AlertDialog.Builder(thisContext);
			alert.SetTitle("Delete this attachment?");

			// No only dismisses the dialog; Yes raises AttachmentRemoved and leaves the removal to
			// subscribers.
			alert.SetNegativeButton("No", CancelClicked);
			alert.SetPositiveButton("Yes", (EventHandler<DialogClickEventArgs>)((object s, DialogClickEventArgs eargs) =>
				{
					if (this.AttachmentRemoved != null)
					{
						this.AttachmentRemoved(this.thisView, this.thisViewGroup, attachedObject);
					}
				}));
			alert.Show();
		}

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

		void cmdColorCode_Click(object sender, EventArgs e)
		{
			// A new popup is built on every click. Width and height of -2 are WRAP_CONTENT, and
			// being focusable lets the popup receive the back key.
			colorPicker = new PopupWindow(thisContext);
			View thisColorPickerPopup = ((LayoutInflater)thisContext.GetSystemService(Context.LayoutInflaterService)).Inflate (Resource.Layout.ColorPicker, null);
			colorPicker.ContentView = thisColorPickerPopup;
			colorPicker.Width = -2;
			colorPicker.Height = -2;
			colorPicker.Focusable = true;

			Android.Graphics.Point p = new Android.Graphics.Point();
			int[] locationOnScreen = new int[2];
			this.cmdColorCode.GetLocationOnScreen(locationOnScreen);
			// Raw pixel offsets from the button's screen position: a button at (900, 300) places
			// the popup at (700, 345). NoGravity makes ShowAtLocation treat these as screen
			// coordinates.
			p.X = locationOnScreen[0] - 200;
			p.Y = locationOnScreen[1] + 45;

			cmdColor1 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor1);
			// Each Tag holds the palette index (1 to 10) read back by ColorCode_Click. Each swatch
			// is painted with that same index, so it matches the color that gets saved.
			cmdColor1.Tag = 1;
			cmdColor1.Click += this.ColorCode_Click;
			cmdColor1.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (1));

			cmdColor2 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor2);
			cmdColor2.Tag = 2;
			cmdColor2.Click += this.ColorCode_Click;
			cmdColor2.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (2));

			cmdColor3 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor3);
			cmdColor3.Tag = 3;
			cmdColor3.Click += this.ColorCode_Click;
			cmdColor3.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (3));

			cmdColor4 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor4);
			cmdColor4.Tag = 4;
			cmdColor4.Click += this.ColorCode_Click;
			cmdColor4.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (4));

			cmdColor5 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor5);
			cmdColor5.Tag = 5;
			cmdColor5.Click += this.ColorCode_Click;
			cmdColor5.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (5));

			cmdColor6 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor6);
			cmdColor6.Tag = 6;
			cmdColor6.Click += this.ColorCode_Click;
			cmdColor6.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (6));

			cmdColor7 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor7);
			cmdColor7.Tag = 7;
			cmdColor7.Click += this.ColorCode_Click;
			cmdColor7.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (7));

			cmdColor8 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor8);
			cmdColor8.Tag = 8;
			cmdColor8.Click += this.ColorCode_Click;
			cmdColor8.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (8));

			cmdColor9 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor9);
			cmdColor9.Tag = 9;
			cmdColor9.Click += this.ColorCode_Click;
			cmdColor9.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (9));

			cmdColor10 = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdColor10);
			cmdColor10.Tag = 10;
			cmdColor10.Click += this.ColorCode_Click;
			cmdColor10.SetBackgroundColor (_utilityFunctions.AttachmentColorForIndex (10));

			cmdCancelColorPicker = thisColorPickerPopup.FindViewById<Button>(Resource.Id.cmdCancel);
			cmdCancelColorPicker.Click += this.cmdCancelColorPicker_Click;

			colorPicker.ShowAtLocation(this.thisView, GravityFlags.NoGravity, p.X, p.Y);
		}

		void cmdCancelColorPicker_Click(object sender, EventArgs e)
		{
			colorPicker.Dismiss();
		}

		void ColorCode_Click(object sender, EventArgs e)
		{
			var thisButton = (Button)sender;
			// The boxed int Tag becomes the stored color index; tag 7 saves Color 7. Saving
			// happens before the popup closes and the card, delete button and image background are
			// retinted.
			this.attachedObject.Color = Convert.ToInt16(thisButton.Tag);
			this.attachedObject.Save();
			colorPicker.Dismiss();
			((GradientDrawable)llMainCard.Background).SetColor(_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));
			cmdDelete.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));
			imgAttachment.SetBackgroundColor(_utilityFunctions.AttachmentColorForIndex(attachedObject.Color));
			if (this.ColorPickerClicked != null)
			{
				this.ColorPickerClicked(this.thisView, this.thisViewGroup, this.attachedObject);
			}
		}

		void CancelClicked(object sender, DialogClickEventArgs e)
		{
			// The sender is the dialog whose No button was pressed.
			Dialog dialog = (Dialog)sender;

			dialog.Dismiss();
		}

		/// <summary>
		/// Calls the focus handler directly with HasFocus false, so the edited text is saved even
		/// though the field keeps focus. At most one field is handled, with title checked first.
		/// </summary>
		void ForceFocusChangeOnEditTextWithFocus()
		{
			if (this.tfTitle.HasFocus)
			{
				tfTitle_FocusChange(this.tfTitle, new View.FocusChangeEventArgs(false));
			}
			else if (this.tfDescription.HasFocus)
			{
				tfDescription_FocusChange(this.tfDescription, new View.FocusChangeEventArgs(false));
			}
		}

		public void HideKeyboard()
		{
			Android.Views.InputMethods.InputMethodManager imm =  (Android.Views.InputMethods.InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			// The title field's window token identifies the window whose soft keyboard is hidden;
			// flag 0 requests no special behaviour.
			imm.HideSoftInputFromWindow(this.tfTitle.WindowToken, 0);
		}

		void tfTitle_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (this.attachedObject == null) return;

			if (e.HasFocus == false) // if focus lost
			{
				// Nothing is written when the text equals the stored title.
				if (String.Compare(this.attachedObject.Title, this.tfTitle.Text) == 0)
					return;

				this.attachedObject.Title = this.tfTitle.Text;
				this.attachedObject.Save();

				// Counts rows across the whole AttachedObject table; with more than one, the
				// activity is asked to rebuild its attachment list.
				var cmd = new SqliteCommand("SELECT COUNT(AttachedObjectID) FROM AttachedObject ", myActionBarActivity.db);
				cmd.Parameters.Clear();
				var rowCount = Convert.ToInt32(cmd.ExecuteScalar());

				if (rowCount > 1)
				{
					myActionBarActivity.ResetAttachments(); //reset list
				}
			}
		}

		/// <summary>
		/// Same save-on-blur rule as the title, but without rebuilding the list.
		/// </summary>
		void tfDescription_FocusChange(object sender, View.FocusChangeEventArgs e)
		{

			if (this.attachedObject == null) return;

			if (e.HasFocus == false) // if focus lost
			{
				if (String.Compare(this.attachedObject.Description, this.tfDescription.Text) == 0)
					return;

				this.attachedObject.Description = this.tfDescription.Text;
				this.attachedObject.Save();
			}           
		}


		/// <summary>
		/// Same copy-and-share flow as CmdShare_Click, except that the stored MIME type is used as
		/// is, with no fallback.
		/// </summary>
		void imgAttachment_Click(object sender, EventArgs e)
		{
			Intent shareIntent = new Intent(Intent.ActionSend);
			var storageDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath; ;
			var localDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

			shareIntent.SetType(attachedObject.MimeType);

			try
			{
				using (Stream input = attachedObject.GetFullImage())
				{
					using (var stream = new FileStream(System.IO.Path.Combine(storageDir, attachedObject.FileName), FileMode.Create))
					{
						input.CopyTo(stream);

						var damnIntent = new Java.IO.File(System.IO.Path.Combine(storageDir, attachedObject.FileName));

						shareIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(damnIntent));
						StartActivityForResult(Intent.CreateChooser(shareIntent, "Share File"), 1);

					}
				}
			}
			catch (Exception) { }
		}

		#region image bitmaps

		/// <summary>
		/// The full-size bitmap is recycled after the base disposal runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			DisposeBitmapReference ();
		}

		#endregion

		/// <summary>
		/// Restores the card view and drops the list adapter before reporting the tapped position.
		/// </summary>
		void lstAttachments_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			this.llAttachmentsList.Visibility = ViewStates.Gone;
			this.llMainCard.Visibility = ViewStates.Visible;
			this.cmdView.SetImageResource(Resource.Drawable.xicon);
			this.lstAttachments.Adapter = null;
			this.attachmentsListAdapter = null;
			this.viewMode = 0;


			if (this.lstAttachmentsItemClick != null)
			{
				this.lstAttachmentsItemClick(e.Position);
			}
		}


		void cmdView_Click(object sender, EventArgs e)
		{
			this.ForceFocusChangeOnEditTextWithFocus();

			// Mode 0 opens ItemsListActivity with the section, the object ID and the connection
			// string, and closes screenplay's connection before starting it. Mode 1 switches from
			// the list panel back to the card.
			switch (viewMode)
			{
			case 0:

				Intent intent = new Intent(thisContext, typeof(ItemsListActivity));

				intent.PutExtra("Section", "AttachedObjects");
				intent.PutExtra("ItemID", this.attachedObject.AttachedObjectID);
				intent.PutExtra("DatabasePath", this.screenplay.database.ConnectionString);

				this.screenplay.database.Close();

				// start the change activity
				StartActivity(intent);

				break;

			case 1:
				this.llAttachmentsList.Visibility = ViewStates.Gone;
				this.llMainCard.Visibility = ViewStates.Visible;
				this.cmdView.SetImageResource(Resource.Drawable.xicon);
				this.lstAttachments.Adapter = null;
				this.viewMode = 0;
				break;
			}
		}


		/// <summary>
		/// Target size passed to CalculateInSampleSize for the displayed and stored full image.
		/// </summary>
		const int PHOTO_SAMPLE_WIDTH = 640;
		const int PHOTO_SAMPLE_HEIGHT = 480;

		Bitmap _BitmapReference;
		Bitmap _ThumbnailReference;


		void PickPhoto()
		{
			var picker = new MediaPicker (thisContext);
			var pickPhotoIntent = picker.GetPickPhotoUI ();
			StartActivityForResult (pickPhotoIntent, PICK_PHOTO);
		}

		/// <summary>
		/// Does nothing when no camera is available. Otherwise the photo is requested under a fixed
		/// file name and directory.
		/// </summary>
		private void TakePhoto()
		{
			var picker = new MediaPicker (thisContext);

			if (picker.IsCameraAvailable) {
				var takePhotoIntent = picker.GetTakePhotoUI
				(
					new StoreCameraMediaOptions
					{
							Name = "test.jpg", 
							Directory = "MediaPickerSample"
					}
					);
				StartActivityForResult (takePhotoIntent, TAKE_PHOTO);
			}
		}

		/// <summary>
		/// Request codes passed to StartActivityForResult for the two photo sources.
		/// </summary>
		private const int TAKE_PHOTO = 1;
		private const int PICK_PHOTO = 2;


		public override void OnActivityResult (int requestCode, int resultCode, Intent data)
		{
			// Any result that is not cancelled is handled. The continuation runs on the UI
			// synchronization context, so it can update views.
			if (resultCode != (int)Result.Canceled) {
				MediaFileExtensions.GetMediaFileExtraAsync (data, thisContext).ContinueWith((t) =>
					{
						this.attachedObject.ObjectType = 1;
						var photo = t.Result;
						// Keeps the text after the last slash: "/sdcard/Pictures/IMG_1.jpg" gives
						// "IMG_1.jpg"; a path with no slash gives -1 + 1 = 0, so the whole path is
						// kept.
						var shortFileName = photo.Path.Substring(photo.Path.LastIndexOf("/") + 1);
						attachedObject.FileName = shortFileName;
						attachedObject.Save();
						Stream mystream  =  photo.GetStream();
						var originalOptions = new BitmapFactory.Options();
						// A bounds-only pass reads the image dimensions without allocating pixels,
						// so the sample size can be chosen before the real decode.
						originalOptions.InJustDecodeBounds = true;
						originalOptions.InPurgeable = true;
						BitmapFactory.DecodeStream (mystream, null, originalOptions);
						int width = originalOptions.OutWidth;
						int height = originalOptions.OutHeight;
						originalOptions.InSampleSize = _utilityFunctions.CalculateInSampleSize(originalOptions, PHOTO_SAMPLE_WIDTH, PHOTO_SAMPLE_HEIGHT);
						originalOptions.InJustDecodeBounds = false;
						originalOptions.InPurgeable = true;
						// A fresh stream is opened because the bounds pass consumed the first one.
						var rotatedImage = BitmapFactory.DecodeStream(photo.GetStream(), null, originalOptions);
						var matrix = new Matrix();
						// The rotation comes from the utility class's EXIF reader and is applied
						// to both the full image and the thumbnail.
						matrix.SetRotate (_utilityFunctions.GetRotationNeeded (photo.Path));

						_BitmapReference = Bitmap.CreateBitmap(rotatedImage, 0, 0, rotatedImage.Width, rotatedImage.Height, matrix, false);

						Stream stream = photo.GetStream();
						// The real decode overwrote OutWidth and OutHeight with the sampled size,
						// so the original dimensions are restored before the thumbnail's sample
						// size is computed.
						originalOptions.OutHeight = height;
						originalOptions.OutWidth= width;
						originalOptions.InSampleSize = _utilityFunctions.CalculateInSampleSize(originalOptions, 128, 96);
						var thumbnail = BitmapFactory.DecodeStream(stream, null, originalOptions);
						_ThumbnailReference = Bitmap.CreateBitmap(thumbnail, 0, 0, thumbnail.Width, thumbnail.Height, matrix, false);

						stream.Close();
						imgAttachment.SetImageBitmap(_BitmapReference);

						currentattachmentChanged = true;

						SaveAttachedImage();

					},TaskScheduler.FromCurrentSynchronizationContext());
			}

		}

		/// <summary>
		/// Maps the EXIF orientation to degrees: 90, 180 or 270 for the matching tags. A missing
		/// tag (-1) and every other value, including mirrored ones, give 0.
		/// </summary>
		int GetRotationNeeded(string filepath)
		{
			var exif = new ExifInterface (filepath);
			var rotation = exif.GetAttributeInt (ExifInterface.TagOrientation, -1);
			int angle = 0;
			switch (rotation) {
				case (int)Android.Media.Orientation.Rotate90:
					angle = 90;
					break;
				case (int)Android.Media.Orientation.Rotate180:
					angle = 180;
					break;
				case (int)Android.Media.Orientation.Rotate270:
					angle = 270;
					break;
				default:
					angle = 0;
					break;
			}
			exif.Dispose ();
			return angle;
		}

		/// <summary>
		/// The field is nulled even if Recycle throws, so no reference to a recycled bitmap stays
		/// behind.
		/// </summary>
		private void DisposeBitmapReference()
		{
			if(_BitmapReference != null)
			{
				try
				{
					this._BitmapReference.Recycle();
					this._BitmapReference = null;
				}
				catch(Exception)
				{
					this._BitmapReference = null;
				}
			}
		}
	}
}

/*
 * Shows and edits one scene location as a card: its name, description, notes, a primary thumbnail
 * and a list of photo attachments, all stored in SQLite through the hosting
 * ProjectActionBarActivity's shared db connection. The saved-instance bundle keeps the location ID
 * across recreation, OnCreateView reloads the location from it, and OnViewCreated wires the
 * widgets and fills the card. Text edits are saved when a field loses focus, and the buttons first
 * force that save through ForceFocusChangeOnEditTextWithFocus. Deleting, adding and switching
 * locations are raised as events for the host to carry out. Photos from camera or gallery are
 * scaled, stored and linked through SceneLocationObject rows held in locationObjects, a list the
 * attachments adapter shares.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Mono.Data.Sqlite;
using Xamarin.Media;


namespace RensaVan
{

	class LocationFragment:Android.Support.V4.App.Fragment {
		/// <summary>
		/// Set by NewLocationFragment or rebuilt from the saved ID; OnViewCreated shows the card
		/// only when its SceneLocationID is above 0.
		/// </summary>
		public SceneLocation SceneLocation;

		ProjectActionBarActivity myActionBarActivity;
	    private Screenplay screenplay;

	    private RelativeLayout llMainCardLocation;
		private RelativeLayout rlNoLocations;
	    private ImageButton cmdDelete;
	    private ImageButton cmdAdvice;
	    private ImageButton cmdView;
	    private ImageButton cmdAdd;
	    private ListView lstLocations;
	    private ImageButton imgSceneLocation;

	    private RelativeLayout rlLocationNameSection;
	    private LinearLayout llDetailSection;
	    private EditText tfLocation;
	    private EditText tfDescription;
	    private EditText tfNotes;
	    private ScrollView scrScrollView;
	    private TextView lblLocation;
	    private TextView lblDescription;
	    private TextView lblNotes;

		private RelativeLayout rlAttachmentSection;
	    private CheckBox chkShowAllAttachments;
	    private ImageButton cmdAddAttachment;
	    private ListView lstAttachments;
	    private TextView lblLocationAttachments;
		private TextView lblNoAttachments;

		UtilityFunctions _utilityFunctions;

		/// <summary>
		/// Clears the first object flagged as primary, then flags lo, so at most one stored row is
		/// marked primary afterwards; because lo is saved last, choosing the current primary leaves
		/// it primary.
		/// </summary>
		public void SceneLocationObjectSelected(SceneLocationObject lo) {
			var location = SceneLocation;
			foreach (SceneLocationObject o in locationObjects) {
				if (o.PrimaryDisplayFlag == (int) UtilityFunctions.flags.TRUE) {
					o.PrimaryDisplayFlag = (int) UtilityFunctions.flags.FALSE;
					o.Save ();
					break;
				}
			}
			lo.PrimaryDisplayFlag = (int) UtilityFunctions.flags.TRUE;
			lo.Save ();
			SetLocationPrimaryImage (location);
			locationAttachmentsListAdapter.NotifyDataSetChanged ();
		}
		
		/// <summary>
		/// 0 means the card is showing and cmdView opens ItemsListActivity; 1 means the location
		/// list is showing and cmdView returns to the card.
		/// </summary>
		int viewingMode;
		public View thisView;
		ViewGroup thisViewGroup;
		Context thisContext;
		LocationsListAdapter locationsListAdapter;
		LocationAttachmentsListAdapter locationAttachmentsListAdapter;
		/// <summary>
		/// The attachments adapter holds this same instance, so it is always cleared and refilled
		/// in place; assigning a new list would leave the adapter showing stale items.
		/// </summary>
		List<SceneLocationObject>locationObjects=new List<SceneLocationObject>();
		bool currentSceneLocationChanged;
		public delegate LocationsListAdapter ListAdapterEventHandler(SceneLocation sceneLocation);
		public delegate LocationAttachmentsListAdapter LocationAttachmentsEventHandler(SceneLocation sceneLocation);
		public event ListAdapterEventHandler cmdViewClick;
		public event LocationAttachmentsEventHandler cmdAddAttachmentClick;
		/// <summary>
		/// The host receives the card view and its parent, so it can remove the card along with the
		/// location.
		/// </summary>
		public event Action<View, ViewGroup, SceneLocation> LocationSceneRemoved;
		public event Action<int> lstSceneLocationItemClick;
		public event Action<int> lstAttachmentsItemClick;
		public event Action AddNewSceneLocation;
		string photoPath=((Java.IO.File)Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryPictures)).ToString();
		/// <summary>
		/// Request codes passed to StartActivityForResult; OnActivityResult treats both the same
		/// way, so the value only tags the request.
		/// </summary>
		const int TAKE_PHOTO = 2;
		const int PICK_PHOTO = 1;
        Java.IO.File _file;
        Java.IO.File _dir;
        int _imageCaptureMethod;
		public static Android.Graphics.Bitmap _bitmap;
		/// <summary>
		/// Set when a duplicate name is rejected, so that when focus next reaches tfDescription it
		/// is sent back to tfLocation.
		/// </summary>
		bool redoLocationName;
		/// <summary>
		/// Kept in a field so the popup's button delegates can dismiss it.
		/// </summary>
		PopupWindow picker;

		/// <summary>
		/// The location is held only in a field and not in the arguments bundle, so
		/// OnSaveInstanceState has to store its ID for recreation.
		/// </summary>
		public static LocationFragment NewLocationFragment(SceneLocation sceneLocation) {
			var fragment = new LocationFragment{
				SceneLocation = sceneLocation
			};
			return fragment;
		}

		public override void OnSaveInstanceState(Bundle outState) {
			base.OnSaveInstanceState(outState);
			if(SceneLocation != null) {
				// Only the ID is kept; OnCreateView rebuilds the object from the database.
				outState.PutInt("_SceneLocationID", SceneLocation.SceneLocationID);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
			if(savedInstanceState != null) {
				// GetInt yields 0 when the key is absent, which happens when the location was null
				// at save time.
				var sceneLocationID = savedInstanceState.GetInt("_SceneLocationID");
				SceneLocation = GetSceneLocation(sceneLocationID);
			}
			_utilityFunctions=new UtilityFunctions();
			thisView=inflater.Inflate(Resource.Layout.SceneLocation, container, false);
			return thisView;
		}

		/// <summary>
		/// Sets myActionBarActivity here because OnCreateView runs before OnViewCreated, where the
		/// field is otherwise assigned. A new SceneLocation is always returned; if InitWithID
		/// throws, the exception is caught and the object is returned without whatever that call
		/// would have loaded.
		/// </summary>
		public SceneLocation GetSceneLocation(int SceneLocationID) {
			myActionBarActivity=(ProjectActionBarActivity)Activity;
			SceneLocation l=new SceneLocation();
			try {
				l.InitWithID(SceneLocationID, myActionBarActivity.db);
			}
			catch(Exception ex1) {
			}
			return l;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState) {
			try {
				// The parent is cached for LocationSceneRemoved, which passes it to the host along
				// with the card view.
				thisViewGroup=(ViewGroup)thisView.Parent;
				thisContext=thisView.Context;

                llMainCardLocation=view.FindViewById<RelativeLayout>(Resource.Id.llMainCardLocation);
				rlNoLocations=view.FindViewById<RelativeLayout>(Resource.Id.rlNoLocations);
				// The empty-state panel and the location list start hidden; the ID check below and
				// viewingMode decide what shows.
				rlNoLocations.Visibility=ViewStates.Gone;
				scrScrollView=view.FindViewById<ScrollView>(Resource.Id.scrScrollView);
				rlLocationNameSection=view.FindViewById<RelativeLayout>(Resource.Id.rlNameSection);
				lstLocations=view.FindViewById<ListView>(Resource.Id.lstSceneLocations);
				lstLocations.Visibility=ViewStates.Gone;
				llDetailSection=view.FindViewById<LinearLayout>(Resource.Id.llDetailSection);
				lblLocation=view.FindViewById<TextView>(Resource.Id.lblLocation);
				lblNotes=view.FindViewById<TextView>(Resource.Id.lblNotes);
				lblDescription=view.FindViewById<TextView>(Resource.Id.lblDescription);
                cmdDelete=view.FindViewById<ImageButton>(Resource.Id.cmdDelete);
				cmdAdvice=view.FindViewById<ImageButton>(Resource.Id.cmdAdvice);
				cmdView=view.FindViewById<ImageButton>(Resource.Id.cmdView);
				cmdAdd=view.FindViewById<ImageButton>(Resource.Id.cmdAdd);
				imgSceneLocation=view.FindViewById<ImageButton>(Resource.Id.imgSceneLocation);
				tfLocation=view.FindViewById<EditText>(Resource.Id.tfLocation);
				tfDescription=view.FindViewById<EditText>(Resource.Id.tfDescription);
				tfNotes=view.FindViewById<EditText>(Resource.Id.tfNotes);
				chkShowAllAttachments=view.FindViewById<CheckBox>(Resource.Id.chkShowAllAttachments);
				cmdAddAttachment=view.FindViewById<ImageButton>(Resource.Id.cmdAddAttachment);
				lblLocationAttachments=view.FindViewById<TextView>(Resource.Id.lblLocationAttachments);
				rlAttachmentSection=view.FindViewById<RelativeLayout>(Resource.Id.rlAttachmentSection);
				lstAttachments=view.FindViewById<ListView>(Resource.Id.lstLocationAttachments);
				lblNoAttachments=view.FindViewById<TextView>(Resource.Id.lblNoAttachments);
				lblNoAttachments.Visibility=ViewStates.Gone;
				lstAttachments.SetOnTouchListener(new LocationListTouchListener());

				// Cleared before the adapter is built so the adapter and RefreshLocationObjects
				// work on the same list instance.
				locationObjects.Clear();
				locationAttachmentsListAdapter=new LocationAttachmentsListAdapter(Activity, this, locationObjects);
				lstAttachments.Adapter = locationAttachmentsListAdapter;

				myActionBarActivity=(ProjectActionBarActivity)Activity;
				screenplay=new Screenplay();
				// Its ScreenplayID tags new attachments, and its database supplies the connection
				// string passed to ItemsListActivity.
				screenplay.InitWithDatabase(myActionBarActivity.db);

				//Set the event handlers.
				lstLocations.ItemClick+=lstLocations_ItemClick;
				cmdDelete.Click+=cmdDelete_Click;
				cmdAdvice.Click+=cmdAdvice_Click;
				cmdView.Click+=cmdView_Click;
				cmdAdd.Click+=cmdAdd_Click;
				tfLocation.FocusChange+=EditText_FocusChange;
				tfLocation.TextChanged+=TfLocation_TextChanged;
				tfDescription.FocusChange+=EditText_FocusChange;
				tfNotes.FocusChange+=EditText_FocusChange;
				chkShowAllAttachments.CheckedChange+=chkShowAllAttachments_CheckedChange;
				cmdAddAttachment.Click+=cmdAddAttachment_Click;
				lstAttachments.ItemClick+=lstAttachments_ItemClick;

				try {
					// A stored location fills the card; otherwise the card is hidden and the empty
					// panel shown, together with hiding view and delete. A null SceneLocation
					// throws here and is caught, leaving the earlier visibility settings in place.
					if(SceneLocation.SceneLocationID > 0) {
						FillCardForCurrentlyViewingSceneLocation();
						rlNoLocations.Visibility=ViewStates.Gone;
                        cmdView.Visibility=ViewStates.Visible;
                        cmdDelete.Visibility=ViewStates.Visible;
					}
					else {
						llMainCardLocation.Visibility=ViewStates.Gone;
						rlNoLocations.Visibility=ViewStates.Visible;
						cmdView.Visibility=ViewStates.Gone;
                        cmdDelete.Visibility=ViewStates.Gone;
                    }
				}
				catch(Exception ex1) {
				}
			}
			catch(Exception ex1) {
			}
		}
		
		/// <summary>
		/// Hides cmdView only while the user is typing the name; text set in code while the field
		/// is unfocused does not hide it. EditText_FocusChange shows it again when tfLocation loses
		/// focus.
		/// </summary>
		private void TfLocation_TextChanged(object sender, TextChangedEventArgs e) {
			if(tfLocation.HasFocus==true) {
				cmdView.Visibility=ViewStates.Invisible;
			}
		}

		private void cmdDelete_Click(object sender, EventArgs e) {
			// Saves any pending edit before the dialog appears.
			ForceFocusChangeOnEditTextWithFocus();
			Android.App.AlertDialog.Builder alert=new Android.App.AlertDialog.Builder(thisContext);
			alert.SetTitle("Delete this location?");
			alert.SetNegativeButton("No", new EventHandler<DialogClickEventArgs>(CancelClicked));
			// "Yes" only raises LocationSceneRemoved; the subscriber does the actual removal, and
			// with no subscriber nothing happens.
			alert.SetPositiveButton("Yes", 
				(s, eargs) => {
				if(LocationSceneRemoved != null) {
					LocationSceneRemoved(thisView, thisViewGroup, SceneLocation);
				}
			});
			alert.Show();
		}

		private void cmdAdvice_Click(object sender, EventArgs e) {
			ForceFocusChangeOnEditTextWithFocus();
            Intent intent=new Intent(thisContext, typeof(CatAdvice));
			intent.PutExtra("Topic", "LOCATIONS");
			StartActivity(intent);
		}
		
		private void cmdView_Click(object sender, EventArgs e) {
			ForceFocusChangeOnEditTextWithFocus();
			// Mode 0 opens the items list with section, ID and connection string, closing the
			// screenplay's connection before the activity starts; mode 1 restores the card, drops
			// the list adapter and returns to mode 0.
			switch(viewingMode) {
				case 0:
					try {
						Intent i=new Intent(thisContext, typeof(ItemsListActivity));
						i.PutExtra("Section", "SceneLocations");
						i.PutExtra("ItemID", SceneLocation.SceneLocationID);
						i.PutExtra("DatabasePath", screenplay.database.ConnectionString);
						screenplay.database.Close();
						StartActivity(i);
					}
					catch(Exception ex1) {
					}
					break;
				case 1:
					lstLocations.Visibility=ViewStates.Gone;
                    rlLocationNameSection.Visibility=ViewStates.Visible;
                    llDetailSection.Visibility=ViewStates.Visible;
					cmdView.SetImageResource(Resource.Drawable.btnScriptPageClicked);
					lstLocations.Adapter=null;
					locationsListAdapter=null;
					viewingMode=0;
					break;
			}
		}

		/// <summary>
		/// Restores the card the same way as cmdView in mode 1, then hands the tapped position to
		/// the host so it can switch to that location.
		/// </summary>
		void lstLocations_ItemClick (object sender, AdapterView.ItemClickEventArgs e) {
			lstLocations.Visibility=ViewStates.Gone;
            rlLocationNameSection.Visibility=ViewStates.Visible;
            llDetailSection.Visibility=ViewStates.Visible;
			cmdView.SetImageResource(Resource.Drawable.btnScriptPageClicked);
			lstLocations.Adapter=null;
			locationsListAdapter=null;
			viewingMode=0;
			if(lstSceneLocationItemClick != null) {
				lstSceneLocationItemClick(e.Position);
			}
		}

		/// <summary>
		/// Only acts while "show all" is checked, where a tap toggles the link. A linked item (ID
		/// above 0) is deleted from the database but kept in the list with ID 0 as an unlinked
		/// candidate. An unlinked item is inserted and becomes primary only when no other item is
		/// linked; e.g. three items all with ID 0, tapping the second flags it primary, inserts it
		/// and updates the thumbnail.
		/// </summary>
		void lstAttachments_ItemClick (object sender, AdapterView.ItemClickEventArgs e) {
			SceneLocationObject so=locationObjects[e.Position];
			if(chkShowAllAttachments.Checked==true) {
				if(so.SceneLocationObjectID > 0) {//we should delete it.
					so.Delete();
					if(so.PrimaryDisplayFlag==(int) UtilityFunctions.flags.TRUE) {
						var l=SceneLocation;
						SetLocationPrimaryImage(l);
					}
					so.SceneLocationObjectID=0;
				}
				else {//see if we need to set it to the primary display.
					var shouldBePrimary=true;
					foreach (SceneLocationObject o in locationObjects) {
						if(o.SceneLocationObjectID > 0) {
							shouldBePrimary=false;
							break;
						}
					}
					if(shouldBePrimary==true) {
						so.PrimaryDisplayFlag=(int) UtilityFunctions.flags.TRUE;
					}
					so.InsertIntoDatabase(myActionBarActivity.db);
					if(shouldBePrimary==true) {
						var l=SceneLocation;
						SetLocationPrimaryImage(l);
					}
				}
			}
			locationAttachmentsListAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Shows the placeholder when the location has no image object or its thumbnail has no
		/// bytes; otherwise it decodes the stored thumbnail at 128x96, and if decoding returns null
		/// the current image is left as it is.
		/// </summary>
		void SetLocationPrimaryImage(SceneLocation theLocation) {
			var primaryImage=theLocation.SceneLocationImageObject;
			if(primaryImage == null) {
				imgSceneLocation.SetImageResource(Resource.Drawable.snaphot);
				return;
			}
			var theObject=new AttachedObject();
			theObject.InitWithID(primaryImage.AttachedObjectID, myActionBarActivity.db);
			var thumbNailBytes=theObject.GetThumbNailImageBytes();
			if(thumbNailBytes.Length>0) {
				var bitmap128By96=_utilityFunctions.bytesToUIImage(thumbNailBytes, 128, 96);
				if(bitmap128By96 != null) {
					imgSceneLocation.SetImageBitmap(bitmap128By96);
				}
			}
			else {
				imgSceneLocation.SetImageResource(Resource.Drawable.snaphot);
			}
		}

		//Call up the Media Picker as needed, based on what we're doing.
		private void cmdAddAttachment_Click(object sender, EventArgs e) {
			rlAttachmentSection.RequestFocus();
			// A new popup is built on every click; earlier ones are not reused.
			picker = new PopupWindow(thisContext);
			var view=((LayoutInflater)thisContext.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.Attachment_Picker, null);
			picker.ContentView=view;
			//Cancel Button
			view.FindViewById<Button>(Resource.Id.btnCancelPicker).Click+=delegate {
				picker.Dismiss();
			};
			picker.Focusable=true;
			int[] location=new int[2];
			var anchorPoint=new Android.Graphics.Point();
			cmdAddAttachment.GetLocationOnScreen(location);
			// Places the popup 300 px left of and 400 px above the button's screen position; a
			// button at (900, 1200) puts it at (600, 800).
			anchorPoint.X=location[0]-300;
			anchorPoint.Y=location[1]-400;

			//Choose from Library
			Button btnLibrary=view.FindViewById<Button>(Resource.Id.btnLibrary);
			// Gallery choice: opens MediaPicker's pick-photo screen and closes the popup.
			btnLibrary.Click+=delegate {
				_imageCaptureMethod=TAKE_PHOTO;
				MediaPicker mediaPicker = new MediaPicker(thisContext); 
				var pickerIntent = mediaPicker.GetPickPhotoUI();
				StartActivityForResult(pickerIntent, TAKE_PHOTO);
				picker.Dismiss();
			};

			//Take a Photo
			Button btnPicture=view.FindViewById<Button>(Resource.Id.btnPicture);
			// Camera choice: launches only when a camera is present, saving as FromCamera.jpg in
			// the MediaPickerSample directory; the popup closes either way.
			btnPicture.Click+=delegate {
				_imageCaptureMethod=PICK_PHOTO;
				var mediaPicker=new MediaPicker(thisContext);
				if (mediaPicker.IsCameraAvailable) { 
					var intent=mediaPicker.GetTakePhotoUI(new
						StoreCameraMediaOptions { 
						Name = "FromCamera.jpg", Directory ="MediaPickerSample" }); 
						StartActivityForResult(intent, PICK_PHOTO);
				}
				picker.Dismiss();
			};
			
			Button btnDocument=view.FindViewById<Button>(Resource.Id.btnDocument);
			// The document option is hidden and its handler does nothing.
			btnDocument.Visibility=ViewStates.Gone;
			btnDocument.Click+=delegate {
			};
			picker.ShowAtLocation(thisView, GravityFlags.NoGravity, anchorPoint.X, anchorPoint.Y);
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data) {//return values from camera and photo library
			base.OnActivityResult(requestCode, resultCode, data);
			// Any result other than Canceled goes ahead; the continuation runs on the UI
			// synchronization context, so it may touch views and locationObjects.
			if(resultCode!=(int)Result.Canceled) {//Trying to get anything.
				data.GetMediaFileExtraAsync(thisContext).ContinueWith(t => {
						var mediaFile=t.Result;
						var stream=mediaFile.GetStream();
						var options=new Android.Graphics.BitmapFactory.Options();
						// The first decode reads only the bounds, which give the image size needed
						// to choose a sample size.
						options.InJustDecodeBounds=true;
						options.InPurgeable=true;
						Android.Graphics.BitmapFactory.DecodeStream(stream, null, options);
						var height=options.OutWidth;
						var width=options.OutHeight;
						options.InSampleSize=_utilityFunctions.CalculateInSampleSize(options, 640, 480);//For Galaxy Note 8 640, 480
						options.InJustDecodeBounds=false;
					    options.InPurgeable=true;
					    // A fresh stream is needed because the bounds pass already read the first
					    // one.
					    var bitmap640By480=Android.Graphics.BitmapFactory.DecodeStream(mediaFile.GetStream(), null, options);
						var matrix = new Android.Graphics.Matrix();
						// The same rotation matrix is applied to both the 640x480 image and the
						// 128x96 thumbnail.
						matrix.SetRotate(_utilityFunctions.GetRotationNeeded(mediaFile.Path));
						var rotatedBitmap640By480=Android.Graphics.Bitmap.CreateBitmap(bitmap640By480, 0, 0, bitmap640By480.Width, bitmap640By480.Height, matrix, false);
						var stream128=mediaFile.GetStream();
						// height holds the bounds OutWidth and width holds OutHeight, so these
						// lines put the original bounds back after the full decode before the
						// thumbnail sample size is worked out.
						options.OutHeight=width;
						options.OutWidth=height;
						options.InSampleSize=_utilityFunctions.CalculateInSampleSize(options, 128, 96);
						var bitmap128=Android.Graphics.BitmapFactory.DecodeStream(stream128, null, options);
						var rotated128By96=Android.Graphics.Bitmap.CreateBitmap(bitmap128, 0, 0, bitmap128.Width, bitmap128.Height, matrix, false);
						stream128.Close();
						var attachedObject=new AttachedObject();
						attachedObject.ScreenplayID=screenplay.ScreenplayID;
						attachedObject.ObjectType=(int) UtilityFunctions.classTypes.PHOTO;
						// Keeps only the text after the last '/', e.g. ".../DCIM/IMG_1.jpg" gives
						// "IMG_1.jpg".
						attachedObject.FileName=mediaFile.Path.Substring(mediaFile.Path.LastIndexOf("/") + 1);
						// Inserted first so its AttachedObjectID exists for the link row below.
						attachedObject.InsertIntoDatabase(myActionBarActivity.db);
						var locations=SceneLocation;
						var locationObject=new SceneLocationObject();
						locationObject.SceneLocationID=locations.SceneLocationID;
						locationObject.AttachedObjectID=attachedObject.AttachedObjectID;
						// The count still reflects the list before this photo; while "show all" is
						// checked it also includes unlinked items, so the new photo may not be
						// flagged primary then.
						if(locationObjects.Count==0) {//this is the first picture attached. Make it primary.
							locationObject.PrimaryDisplayFlag=(int) UtilityFunctions.flags.TRUE;
						}
						locationObject.InsertIntoDatabase(myActionBarActivity.db);
						using(var ms640By480=new System.IO.MemoryStream()) {
							// The full image is stored as JPEG at quality 100 and the thumbnail as
							// PNG.
							rotatedBitmap640By480.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, ms640By480);
							attachedObject.SaveObject(ms640By480);
						}
						using(var ms128By96=new System.IO.MemoryStream()) {
							rotated128By96.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, ms128By96);
							attachedObject.SaveThumbnail(ms128By96);
						}
						// Checked before the refresh, so the thumbnail is updated only for the
						// first photo.
						if(locationObjects.Count==0) {
							SetLocationPrimaryImage(locations);
						}
						RefreshLocationObjects();
				}, TaskScheduler.FromCurrentSynchronizationContext());
			}
		}

		private void FillCardForCurrentlyViewingSceneLocation() {
			try {
				var shape=(Android.Graphics.Drawables.GradientDrawable)llMainCardLocation.Background;
				var location=SceneLocation;
				if(location == null) {
					return;
				}
				// Field values are posted to the view's queue, so they are set after the current
				// pass, while RefreshLocationObjects below runs at once.
				thisView.Post(delegate {
					tfLocation.Text=location.Location;
					// An empty name gets focus so the user can type one straight away.
					if(location.Location.Length == 0) {
						tfLocation.RequestFocus();
					}
					SetLocationPrimaryImage(location);
					tfDescription.Text=location.Description;
					tfNotes.Text=location.Notes;
				});
				RefreshLocationObjects();
				currentSceneLocationChanged=false;
			}
			catch(Exception ex1) {
			}
		}

		private void CancelClicked(object sender, DialogClickEventArgs e) {
			((Android.App.Dialog)sender).Dismiss();
		}

		private void imgSceneLocation_Click(object sender, EventArgs e) {
			Toast.MakeText(thisContext, "Go to Attachments", ToastLength.Short).Show();
		}

		/// <summary>
		/// Calls the focus-lost handler directly so the focused field is saved even though focus
		/// has not moved; only the first focused field found is handled.
		/// </summary>
		private void ForceFocusChangeOnEditTextWithFocus() {
			if(tfLocation.HasFocus==true) {
				EditText_FocusChange(tfLocation, new View.FocusChangeEventArgs(false));
				return;
			}
			if(tfDescription.HasFocus==true) {
				EditText_FocusChange(tfDescription, new View.FocusChangeEventArgs(false));
				return;
			}
			if(tfNotes.HasFocus==true) {
				EditText_FocusChange(tfNotes, new View.FocusChangeEventArgs(false));
			}
		}

		public void HideKeyboard() {
			InputMethodManager imm=(InputMethodManager) Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfLocation.WindowToken, 0);
		}

		/// <summary>
		/// Edits are saved when a field loses focus. When tfDescription gains focus after a
		/// rejected name, focus is sent back to the name.
		/// </summary>
		private void EditText_FocusChange(object sender, View.FocusChangeEventArgs e) {
			if(e.HasFocus==false) {
				var location=SceneLocation;
				if(location == null) {
					return;//get out of here
				}
				if(sender==tfLocation) {
					cmdView.Visibility=ViewStates.Visible;
					redoLocationName=false;
					// The name compare ignores case, so "Kitchen" against stored "KITCHEN" counts
					// as no change.
					if(string.Compare(location.Location.ToUpper(), tfLocation.Text.ToString().ToUpper()) == 0) {
						return;
						//There was no change made, so return out of the function.
					}
					// Counts other locations whose upper-cased name matches; the current row is
					// excluded so it does not match itself.
					var location_command=new SqliteCommand("SELECT COUNT(SceneLocationID) FROM SceneLocation WHERE UPPER(Location) = @Location AND SceneLocationID <> @SceneLocationID", myActionBarActivity.db);
					location_command.CommandType=System.Data.CommandType.Text;
					location_command.Parameters.Add("@Location", System.Data.DbType.String);
					location_command.Parameters["@Location"].Value=tfLocation.Text.ToUpper();
					location_command.Parameters.Add("@SceneLocationID", System.Data.DbType.Int32);
					location_command.Parameters["@SceneLocationID"].Value=location.SceneLocationID;
					int location_count=Convert.ToInt32(location_command.ExecuteScalar());
					// On a duplicate, the user is told, the field is reset to the stored name and
					// redoLocationName is set so focus returns to it.
					if(location_count > 0) {//prevent duplicates
						Android.App.AlertDialog.Builder alert=new Android.App.AlertDialog.Builder(thisContext);
						alert.SetTitle((tfLocation.Text ).ToString().ToUpper() + " has already been used.");
						alert.SetNegativeButton("OK", new EventHandler<DialogClickEventArgs>(CancelClicked));
						alert.Show();
						//Put the text back to the way it was.
						tfLocation.Text=location.Location;
						redoLocationName=true;
						return;
					}
					// Names are stored upper-case, e.g. "int. kitchen" becomes "INT. KITCHEN", and
					// the field shows that form.
					location.Location=tfLocation.Text.ToUpper();
					tfLocation.Text=location.Location;
					location.Save();
					// The command is reused to count all locations; with more than one, the host
					// rebuilds its location set.
					location_command.CommandText="SELECT COUNT(SceneLocationID) FROM SceneLocation ";
					location_command.Parameters.Clear();
					if(Convert.ToInt32(location_command.ExecuteScalar()) > 1) {
						myActionBarActivity.ResetSceneLocations();
					}
					return;
				} 
				else if(sender == tfDescription) {
					// Description and notes compare with case, then fall through to the shared
					// Save below.
					if(string.Compare(location.Description, tfDescription.Text.ToString()) == 0) {
						return;
						//There was no change made, so return out of the function.
					}
					location.Description=tfDescription.Text;
				}
				else if(sender==tfNotes) {
					if(string.Compare(location.Notes, tfNotes.Text.ToString()) == 0) {
						return;
						//There was no change made, so return out of the function.
					}
					location.Notes=tfNotes.Text;
				}
				location.Save();
			}
			else{
				if(sender == tfDescription) {
					if(redoLocationName == true) {
						tfLocation.RequestFocus();
					}
				}
			}
		}

		private void cmdAdd_Click(object sender, EventArgs e) {
			ForceFocusChangeOnEditTextWithFocus();
			if(AddNewSceneLocation != null) {
				AddNewSceneLocation();
			}
		}

		/// <summary>
		/// Switches between this location's linked attachments and every attachment; with "show
		/// all" checked the add button is hidden, and when the list is empty a "no attachments"
		/// label replaces it.
		/// </summary>
		void chkShowAllAttachments_CheckedChange (object sender, CompoundButton.CheckedChangeEventArgs e) {
			rlAttachmentSection.RequestFocus();
			locationAttachmentsListAdapter.ShowingAll=e.IsChecked;
			RefreshLocationObjects();
			locationAttachmentsListAdapter.NotifyDataSetChanged();
			if(chkShowAllAttachments.Checked==true&&locationObjects.Count==0) {
				lstAttachments.Visibility=ViewStates.Gone;
				lblNoAttachments.Visibility=ViewStates.Visible;
				cmdAddAttachment.Visibility=ViewStates.Invisible;
			} 
			else if(chkShowAllAttachments.Checked==true) {
				lstAttachments.Visibility=ViewStates.Visible;
				lblNoAttachments.Visibility=ViewStates.Gone;
				cmdAddAttachment.Visibility=ViewStates.Invisible;
			}
			else if(chkShowAllAttachments.Checked==false) {
				lstAttachments.Visibility=ViewStates.Visible;
				lblNoAttachments.Visibility=ViewStates.Gone;
				cmdAddAttachment.Visibility=ViewStates.Visible;//require the use of the Add button.
			}
			// Scrolls to the bottom after 200 ms, so the list has laid out with its new contents
			// first.
			var myHandler=new Android.OS.Handler();
            Action performMethod=()=>{
				scrScrollView.FullScroll(FocusSearchDirection.Down);
			};
			myHandler.PostDelayed(performMethod, 200);
		}

		/// <summary>
		/// Reloads the linked SceneLocationObject rows, then, with "show all" checked, appends an
		/// unsaved SceneLocationObject for each AttachedObject not already linked, so linked items
		/// come first. Unsaved items carry db so a tap can insert them later.
		/// </summary>
		public void RefreshLocationObjects() {
			locationObjects.Clear();
			var command_string="SELECT SceneLocationObjectID FROM SceneLocationObject WHERE SceneLocationID = @SceneLocationID";
			var command=new SqliteCommand(command_string, myActionBarActivity.db);
			command.Parameters.Add("@SceneLocationID", System.Data.DbType.Int32);
			command.Parameters["@SceneLocationID"].Value=SceneLocation.SceneLocationID;
			try {
				command.CommandType=System.Data.CommandType.Text;
				SqliteDataReader reader=command.ExecuteReader();
				while(reader.Read()) {
					SceneLocationObject tempObject=new SceneLocationObject();
					tempObject.InitWithID(Convert.ToInt32(reader["SceneLocationObjectID"]), myActionBarActivity.db);
					locationObjects.Add(tempObject);
				}
				reader.Close();
				reader.Dispose();
			}
			catch(Exception ex1) {
				//Something went wrong while connecting to the database.
			}
			finally {
				command.Dispose();
			}
			if(chkShowAllAttachments.Checked==true) {
				var all_attachment_command=new SqliteCommand("SELECT AttachedObjectID FROM AttachedObject", myActionBarActivity.db);
				try {
					SqliteDataReader reader=all_attachment_command.ExecuteReader();
					while(reader.Read()) {
						var attachedObjectID=Convert.ToInt32(reader["AttachedObjectID"]);
						var ao=new AttachedObject();
						ao.InitWithID(attachedObjectID, myActionBarActivity.db);
						//Now need to check against what we found in the SceneLocationObject list.
						var tempFound=false;
						foreach (SceneLocationObject o in locationObjects) {
							if(o.AttachedObjectID==attachedObjectID) {
								tempFound=true;
								break;
							}
						}
						if(tempFound==false) {
							//Need to create the missing SceneLocation Object.
							var TempSceneLocationObject=new SceneLocationObject();
							TempSceneLocationObject.SceneLocationID=SceneLocation.SceneLocationID;
							TempSceneLocationObject.AttachedObjectID=attachedObjectID;
							TempSceneLocationObject.Description=ao.TextDescription;
							TempSceneLocationObject.database=myActionBarActivity.db;
							locationObjects.Add(TempSceneLocationObject);
						}
					}
					reader.Close();
					reader.Dispose();
				}
				catch(Exception ex1) {
					//Something went wrong while connecting to the database.
				}
				finally {
					all_attachment_command.Dispose();
				}
			}
			// The label counts every item in the list, e.g. 2 linked plus 3 unlinked gives
			// "Attachments (5)".
			if(locationObjects.Count>0) {
				lblLocationAttachments.Text="Attachments (" + locationObjects.Count.ToString() + ")";
			} 
			else {
				lblLocationAttachments.Text="Attachments";
			}
			locationAttachmentsListAdapter.NotifyDataSetChanged();
		}
	}
}

/*
 * Shows the screenplay's scene locations one card at a time, backed by the SQLite connection held
 * by the hosting ProjectActionBarActivity, with a list mode for jumping between them.
 * OnViewCreated wires the views, loads all locations ordered by name into sceneLocations, and
 * picks the card to show from the LastVisibleLocationID setting.
 * FillCardForCurrentlyViewingSceneLocation then fills the card, reloads its attachments and writes
 * that ID back. viewingSceneLocationID is the shared cursor that the navigation, edit and
 * attachment handlers read and set. Text edits are saved only when a field loses focus, so the
 * buttons that change the card first call ForceFocusChangeOnEditTextWithFocus. New photos come
 * back through OnActivityResult, which records them as attached objects linked to the current
 * location.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Text;
using Android.Views;
using Android.Content.PM;
using Android.Provider;
using Android.Net;
using Android.Database;
using Android.Runtime;
using iTextSharp.text.pdf;


using Android.Util;



namespace RensaVan
{
	/// <summary>
	/// Acts as its own touch listener and gesture listener, so flings on the card, its labels and
	/// the attachments list can move between locations.
	/// </summary>
	public class LocationsFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		Context thisContext;
		ProjectActionBarActivity myActionBarActivity;
		
		/// <summary>
		/// Every location in the database, loaded in Location order and re-sorted after a rename;
		/// cmdAdd_Click appends new locations at the end. Index positions in this list drive the
		/// previous/next arrows and list clicks.
		/// </summary>
		List<SceneLocation> sceneLocations = new List<SceneLocation>();
		/// <summary>
		/// Rows shown in the attachments list. It is passed to the attachments adapter at creation
		/// and is only cleared and refilled in place, never reassigned, before
		/// NotifyDataSetChanged.
		/// </summary>
		List<SceneLocationObject> locationObjects = new List<SceneLocationObject>();
		private string photoPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).ToString();
		
		Screenplay screenplay;
		
		private RelativeLayout llMainCardLocation;
		private RelativeLayout rlNoLocations;
		private ImageButton cmdDelete;
		private ImageButton cmdAdvice;
		private ImageButton cmdView;
		private ImageButton cmdAdd;
		
		private Button cmdPreviousLocation;
		private Button cmdNextLocation;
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
		
		private CheckBox chkShowAllAttachments;
		private ImageButton cmdAddAttachment;
		private ListView lstAttachments;
		
		/// <summary>
		/// Read in OnCreateView from the platform's medium and long animation times.
		/// </summary>
		private int mShortAnimationDuration;
		private int mLongAnimationDuration;

		
		private LocationAttachmentsListAdapter locationAttachmentsListAdapter;
		
		
		private LocationsListAdapter locationsListAdapter;
		
		
		/// <summary>
		/// ID of the location shown on the card; 0 means no location, which is what the empty-state
		/// branches test for.
		/// </summary>
		private int viewingSceneLocationID;
		
		private bool currentSceneLocationChanged;
		
		
		GestureDetector _gestureDetector;
		UtilityFunctions _utilityFunctions;
		
		/// <summary>
		/// 0 while a single card is shown, 1 while lstLocations lists all locations; cmdView_Click
		/// and lstLocations_ItemClick switch between them.
		/// </summary>
		int viewingMode;
		
		View thisView;
		
		
		/// <summary>
		/// Target file for a camera capture, kept across the round trip to the camera activity so
		/// OnActivityResult can register it.
		/// </summary>
		Java.IO.File _file;
		Java.IO.File _dir;
		/// <summary>
		/// 1 for a camera capture, 2 for a gallery pick. Both start their activity with request
		/// code 1, so OnActivityResult tells them apart only by this field.
		/// </summary>
		int _imageCaptureMethod;
		PopupWindow picker;
		public static Bitmap _bitmap;
		
		/// <summary>
		/// Only inflates the layout and caches the context and animation times; all view lookups
		/// and data loading wait for OnViewCreated.
		/// </summary>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_utilityFunctions = new UtilityFunctions ();
			
			thisContext = container.Context;
			thisView = inflater.Inflate(Resource.Layout.locations, container, false);
			mShortAnimationDuration = Resources.GetInteger(Android.Resource.Integer.ConfigMediumAnimTime);
			mLongAnimationDuration = Resources.GetInteger(Android.Resource.Integer.ConfigLongAnimTime);
			
			return thisView;
		}

		/// <summary>
		/// Leaves list mode for the tapped location: hides the list, restores the card sections,
		/// drops the list adapter and sets viewingMode back to 0. e.Position indexes sceneLocations
		/// directly, the list the LocationsListAdapter was built from.
		/// </summary>
		void lstLocations_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			lstLocations.Visibility = ViewStates.Gone;
        	rlLocationNameSection.Visibility = ViewStates.Visible;
			llDetailSection.Visibility = ViewStates.Visible;
			cmdView.SetImageResource(Resource.Drawable.locations);
			lstLocations.Adapter = null;
			locationsListAdapter = null;
			viewingMode = 0;
			
			SceneLocation clickedLocation = sceneLocations[e.Position];
			viewingSceneLocationID = clickedLocation.SceneLocationID;
			FillCardForCurrentlyViewingSceneLocation();
			return;
		}

		
		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			try 
			{
				
				llMainCardLocation = view.FindViewById<RelativeLayout>(Resource.Id.llMainCardLocation);
				// The card, the three labels and the attachments list forward touches to OnTouch,
				// so a fling on any of them can change the location.
				llMainCardLocation.SetOnTouchListener(this);
				
				rlNoLocations = view.FindViewById<RelativeLayout>(Resource.Id.rlNoLocations);
				(rlNoLocations.Background as GradientDrawable).SetColor(Resources.GetColor(Resource.Color.darker_yellow));
				
				scrScrollView = view.FindViewById<ScrollView>(Resource.Id.scrLocations);
				
				rlLocationNameSection = view.FindViewById<RelativeLayout>(Resource.Id.rlLocationNameSection);
				
				lstLocations = view.FindViewById<ListView>(Resource.Id.lstLocations);
				lstLocations.ItemClick += new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(lstLocations_ItemClick);
				// The list of all locations only appears in list mode.
				lstLocations.Visibility = ViewStates.Gone;
				
				llDetailSection = view.FindViewById<LinearLayout>(Resource.Id.llDetailSection);
				
				lblLocation = view.FindViewById<TextView>(Resource.Id.lblLocation);
				lblLocation.SetOnTouchListener(this);
				
				lblNotes = view.FindViewById<TextView>(Resource.Id.lblNotes);
				lblNotes.SetOnTouchListener(this);
				
				lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
				lblDescription.SetOnTouchListener(this);
				
				cmdDelete = view.FindViewById<ImageButton>(Resource.Id.cmdDelete);
				cmdDelete.Click += new EventHandler(cmdDelete_Click);
				
				cmdAdvice = view.FindViewById<ImageButton>(Resource.Id.cmdHelp);
				cmdAdvice.Click += new EventHandler(cmdAdvice_Click);
				
				cmdView = view.FindViewById<ImageButton>(Resource.Id.cmdView);
				cmdView.Click += new EventHandler(cmdView_Click);
				
				cmdAdd = view.FindViewById<ImageButton>(Resource.Id.cmdAdd);
				cmdAdd.Click += new EventHandler(cmdAdd_Click);
				
				cmdPreviousLocation = view.FindViewById<Button>(Resource.Id.cmdPreviousLocation);
        		cmdPreviousLocation.Click += new EventHandler(cmdPrevious_Click);
        		
				cmdNextLocation = view.FindViewById<Button>(Resource.Id.cmdNextLocation);
        		cmdNextLocation.Click += new EventHandler(cmdNext_Click);
        			
				imgSceneLocation = view.FindViewById<ImageButton>(Resource.Id.imgSceneLocation);
				imgSceneLocation.Click += new EventHandler(imgSceneLocation_Click);
				
				tfLocation = view.FindViewById<EditText>(Resource.Id.tfLocation);
				tfLocation.FocusChange += new EventHandler<View.FocusChangeEventArgs>(EditText_FocusChange);

				tfDescription = view.FindViewById<EditText>(Resource.Id.tfDescription);
				tfDescription.FocusChange += new EventHandler<View.FocusChangeEventArgs>(EditText_FocusChange);
				
				tfNotes = view.FindViewById<EditText>(Resource.Id.tfNotes);
				tfNotes.FocusChange += new EventHandler<View.FocusChangeEventArgs>(EditText_FocusChange);

				chkShowAllAttachments = view.FindViewById<CheckBox>(Resource.Id.chkShowAllAttachments);
				chkShowAllAttachments.CheckedChange += new System.EventHandler<Android.Widget.CompoundButton.CheckedChangeEventArgs>(chkShowAllAttachments_CheckedChange);
				
				cmdAddAttachment  = view.FindViewById<ImageButton>(Resource.Id.cmdAddAttachment);
				cmdAddAttachment.Click += new EventHandler(cmdAddAttachment_Click);
				
				lstAttachments = view.FindViewById<ListView>(Resource.Id.lstAttachments);
				lstAttachments.SetOnTouchListener(this);

				// The attachments adapter is built once here on locationObjects; later refreshes
				// only change that list's contents.
				locationObjects.Clear();
				locationAttachmentsListAdapter = new LocationAttachmentsListAdapter((Android.App.Activity)Activity,this,locationObjects);
				lstAttachments.Adapter = locationAttachmentsListAdapter;
				lstAttachments.ItemClick += new System.EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(lstAttachments_ItemClick); 

				
				
				// The host activity owns the open database connection that every query in this
				// file uses.
				myActionBarActivity = (ProjectActionBarActivity)this.Activity;
				screenplay = new Screenplay();
				screenplay.InitWithDatabase(myActionBarActivity.db);
				
				sceneLocations.Clear();
				// Only IDs are read here; each SceneLocation is then initialised from its ID with
				// InitWithID.
				SqliteCommand sceneLoationCommand = new SqliteCommand("SELECT SceneLocationID FROM SceneLocation ORDER BY Location",myActionBarActivity.db);
				sceneLoationCommand.CommandType = CommandType.Text;
				using (sceneLoationCommand) {
					try
					{
						Mono.Data.Sqlite.SqliteDataReader reader2;
						reader2 = sceneLoationCommand.ExecuteReader();
						while (reader2.Read()) 
						{
							SceneLocation myLocation = new SceneLocation();
							myLocation.InitWithID(Convert.ToInt32(reader2["SceneLocationID"]),myActionBarActivity.db);
							sceneLocations.Add(myLocation);
						}
						reader2.Close();
						reader2.Dispose();
						
						
						// ExecuteScalar gives null when no setting row exists, and Convert.ToInt32
						// turns null into 0, so a missing setting behaves like no remembered
						// location.
						SqliteCommand locationIDCommand = new SqliteCommand("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleLocationID'",myActionBarActivity.db);
						viewingSceneLocationID = Convert.ToInt32(locationIDCommand.ExecuteScalar());
						locationIDCommand.Dispose();
						
						// With nothing remembered, fall back to the first location by name and
						// persist that choice; with no locations at all the ID stays 0.
						if (viewingSceneLocationID == 0)
						{
							if (sceneLocations.Count > 0)
							{
								SceneLocation mySceneLocation = sceneLocations[0];
								viewingSceneLocationID = mySceneLocation.SceneLocationID;
								
								SqliteCommand updateSetting = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleLocationID'",myActionBarActivity.db);
								updateSetting.Parameters.Add("@SettingValue", System.Data.DbType.String);
								updateSetting.Parameters["@SettingValue"].Value = viewingSceneLocationID.ToString();
								updateSetting.ExecuteNonQuery();
								updateSetting.Dispose();
							}
						}
						
						// A positive ID shows the card; otherwise the empty-state panel replaces
						// the card, the arrows and the view and delete buttons. If the remembered
						// ID matches no loaded location, the fill finds nothing and returns with
						// both arrows hidden.
						if (viewingSceneLocationID > 0)
						{
							FillCardForCurrentlyViewingSceneLocation();
							
							rlNoLocations.Visibility = ViewStates.Gone;
							
							cmdView.Visibility = ViewStates.Visible;
							cmdDelete.Visibility = ViewStates.Visible;
							
						}
						else
						{
							llMainCardLocation.Visibility = ViewStates.Gone;
							cmdNextLocation.Visibility = ViewStates.Gone;
							cmdPreviousLocation.Visibility = ViewStates.Gone;
							
							rlNoLocations.Visibility = ViewStates.Visible;
							
							cmdView.Visibility = ViewStates.Gone;
							cmdDelete.Visibility = ViewStates.Gone;
						}
						
					} 
					catch (Exception theProblem)
					{
						string s = theProblem.Message;
					}
				}

				// The detector reports flings and taps back to this fragment's IOnGestureListener
				// methods; OnTouch feeds it every event.
				_gestureDetector = new GestureDetector(this);
			}
			catch (Exception theProblem)
			{
				string s = theProblem.Message;
			}
			
		}

		/// <summary>
		/// Switches the attachments list between the objects linked to this location and every
		/// attached object in the database, then reloads it.
		/// </summary>
		void chkShowAllAttachments_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			locationAttachmentsListAdapter.ShowingAll = e.IsChecked;
			RefreshLocationObjects();
			locationAttachmentsListAdapter.NotifyDataSetChanged();
		}
		
		/// <summary>
		/// Rebuilds locationObjects for the current location: first its linked SceneLocationObject
		/// rows, then, when show-all is ticked, an unsaved placeholder for each AttachedObject not
		/// yet linked. Placeholders are not inserted here, so lstAttachments_ItemClick treats rows
		/// whose SceneLocationObjectID is not positive as unlinked.
		/// </summary>
		private void RefreshLocationObjects()
		{
			locationObjects.Clear();
			
			// Precondition: viewingSceneLocationID must match a loaded location, since
			// mySceneLocation is used below without a null check.
			SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();
			
			SqliteCommand objectCommand = new SqliteCommand("SELECT SceneLocationObjectID FROM SceneLocationObject WHERE SceneLocationID = " + mySceneLocation.SceneLocationID,myActionBarActivity.db);
			objectCommand.CommandType = CommandType.Text;
			using (objectCommand) {
				try
				{
					Mono.Data.Sqlite.SqliteDataReader reader2;
					reader2 = objectCommand.ExecuteReader();
					while (reader2.Read()) 
					{
						SceneLocationObject myObject = new SceneLocationObject();
						myObject.InitWithID(Convert.ToInt32(reader2["SceneLocationObjectID"]),myActionBarActivity.db);
						locationObjects.Add(myObject);
					}
					reader2.Close();
					reader2.Dispose();
				}
				catch (Exception theProblem)
				{
					string s = theProblem.Message;
				}
			}
			
			// Show-all mode: add every attached object in the database that this location has not
			// linked yet.
			if (chkShowAllAttachments.Checked)
			{
				SqliteCommand allObjectsCommand = new SqliteCommand("SELECT AttachedObjectID FROM AttachedObject",myActionBarActivity.db);
				using (allObjectsCommand) 
				{
					try
					{
						Mono.Data.Sqlite.SqliteDataReader reader2;
						reader2 = allObjectsCommand.ExecuteReader();
						while (reader2.Read()) 
						{
							int anAttachedObjectID = Convert.ToInt32(reader2["AttachedObjectID"]);
							AttachedObject anAttachedObject = new AttachedObject();
							anAttachedObject.InitWithID(anAttachedObjectID, myActionBarActivity.db);
							bool foundIt = false;
							
							// One linear scan per attached object: with 20 linked rows and 200
							// attached objects this makes up to 4,000 comparisons.
							foreach(SceneLocationObject existingObject in locationObjects)
							{
								if (existingObject.AttachedObjectID == anAttachedObjectID)
								{
									foundIt = true;
									break;
								}
							}
							
							if (!foundIt)
							{
								// The placeholder carries the object's description for display and
								// the database so it can be inserted later if tapped.
								SceneLocationObject newObject = new SceneLocationObject();
								newObject.SceneLocationID = mySceneLocation.SceneLocationID;
								newObject.AttachedObjectID = anAttachedObjectID;
								newObject.Description = anAttachedObject.TextDescription;
								newObject.database = myActionBarActivity.db;
					
								locationObjects.Add(newObject);
							}
						}
						reader2.Close();
						reader2.Dispose();
					}
					catch (Exception theProblem)
					{
						string s = theProblem.Message;
					}
				}
			}

			// Redraws the list even when a query failed, showing whatever rows were read before
			// the failure.
			locationAttachmentsListAdapter.NotifyDataSetChanged();
		}
		
		/// <summary>
		/// Saves an edited field when it loses focus; gaining focus is ignored.
		/// ForceFocusChangeOnEditTextWithFocus also calls it directly with HasFocus false so edits
		/// are kept before the card changes.
		/// </summary>
		void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus)
			{
				SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();
				
				if (mySceneLocation == null) {
					return;
				}
				
				if (sender == tfLocation)
				{
					// The rename check ignores case: typing 'bar' on a card named 'BAR' counts as
					// unchanged and nothing is saved.
					if (string.Compare(mySceneLocation.Location.ToUpper(),tfLocation.Text.ToString().ToUpper()) == 0) 
					{
						return;
					}
					
					// Names must be unique ignoring case; a clash with another location shows an
					// alert and puts the old name back without saving.
					foreach(SceneLocation aSceneLocation in sceneLocations)
					{
						if (string.Compare(aSceneLocation.Location.ToUpper(),tfLocation.Text.ToString().ToUpper()) == 0 && mySceneLocation.SceneLocationID != aSceneLocation.SceneLocationID) 
						{
							AlertDialog.Builder builder = new AlertDialog.Builder(thisContext);  
							builder.SetTitle(tfLocation.Text.ToString().ToUpper() + " has already been used.");
							builder.SetNegativeButton("OK", CancelClicked);
							builder.Show(); 
							
							tfLocation.Text = mySceneLocation.Location;
							return;
						}			
					}
					
					// Names are stored upper-cased, so 'kitchen' is saved and shown as 'KITCHEN'.
					mySceneLocation.Location = tfLocation.Text.ToUpper();
					tfLocation.Text = mySceneLocation.Location;
					mySceneLocation.Save();
					
					SortSceneLocationsByLocation myComparer = new SortSceneLocationsByLocation();
					// Re-sort so list order, and with it the previous/next arrows, follows the new
					// name; the refill below recomputes those arrows from the new index.
					sceneLocations.Sort(myComparer);
					
					FillCardForCurrentlyViewingSceneLocation();
				}
				
				if (sender == tfDescription)
				{
					// Description and notes are compared case-sensitively, unlike the location
					// name.
					if (string.Compare(mySceneLocation.Description,tfDescription.Text.ToString()) == 0) 
					{
						return;
					}
					mySceneLocation.Description = tfDescription.Text;
				}
				
				if (sender == tfNotes)
				{
					if (string.Compare(mySceneLocation.Notes,tfNotes.Text.ToString()) == 0) 
					{
						return;
					}
					mySceneLocation.Notes = tfNotes.Text;
				}

				
				// Each changed field ends here; a rename, already saved above, passes both checks
				// and is saved again.
				mySceneLocation.Save();
			}
			
		}
		
		/// <summary>
		/// A tap means different things by mode: in show-all mode it toggles whether the object is
		/// linked to the location; otherwise it makes the tapped object the location's primary
		/// image.
		/// </summary>
		void lstAttachments_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			SceneLocationObject clickedSceneLocationObject = locationObjects[e.Position];
			
			if (chkShowAllAttachments.Checked)
			{
				if (clickedSceneLocationObject.SceneLocationObjectID > 0)
				{
					// Unlinking: delete the link row, reset the picture if it was the primary one,
					// and zero the ID so the row stays listed as an unlinked placeholder.
					clickedSceneLocationObject.Delete();
					
					if (clickedSceneLocationObject.PrimaryDisplayFlag == 1) 
					{
						SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();
						SetLocationPrimaryImage(mySceneLocation);
					}
					
					clickedSceneLocationObject.SceneLocationObjectID = 0;
				}
				else
				{
					// Linking: the placeholder is inserted as a real SceneLocationObject row.
					clickedSceneLocationObject.InsertIntoDatabase(myActionBarActivity.db);
				}
			}
			else
			{
				SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();
				
				// Only the first flagged object is cleared, since the loop stops there; this keeps
				// a single primary as long as at most one was flagged before.
				foreach(SceneLocationObject anObject in locationObjects)
				{
					if (anObject.PrimaryDisplayFlag == 1)
					{
						anObject.PrimaryDisplayFlag = 0;
						anObject.Save();
						break;
					}
				}
				
				clickedSceneLocationObject.PrimaryDisplayFlag = 1;
				clickedSceneLocationObject.Save();
				// The picture is refreshed only after both flag changes are saved.
				SetLocationPrimaryImage(mySceneLocation);
			}
			
			locationAttachmentsListAdapter.NotifyDataSetChanged();
		}
		
		/// <summary>
		/// Shows the location's image object as a thumbnail read from the AttachedObject table, or
		/// the placeholder drawable when there is none. FillCardForCurrentlyViewingSceneLocation
		/// repeats the same lookup inline.
		/// </summary>
		private void SetLocationPrimaryImage(SceneLocation theLocation)
		{
			SceneLocationObject mySceneLocationObject = theLocation.SceneLocationImageObject;
			 
			if (mySceneLocationObject == null) 
			{
				imgSceneLocation.SetImageResource(Resource.Drawable.placeholder);
				return;
			}
			
			AttachedObject myAttachedObject = new AttachedObject();
			myAttachedObject.InitWithID(mySceneLocationObject.AttachedObjectID, myActionBarActivity.db);
			
			SqliteCommand imgCommand = new SqliteCommand("SELECT Thumbnail FROM AttachedObject WHERE AttachedObjectID = " + myAttachedObject.AttachedObjectID.ToString() ,myActionBarActivity.db);
			imgCommand.CommandType = CommandType.Text;
			
			Mono.Data.Sqlite.SqliteDataReader reader;
			reader = imgCommand.ExecuteReader();
			System.IO.MemoryStream mStream = new System.IO.MemoryStream(); 
			// Each row read replaces the bitmap, so with several rows the last is shown and with
			// none the previous image stays.
			while (reader.Read()) 
			{			
				byte[] bytes = (byte[])reader["Thumbnail"];
       			BitmapFactory.Options option = new BitmapFactory.Options();     
				Bitmap aBitMap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, option);
				imgSceneLocation.SetImageBitmap(aBitMap);
			}
			
			reader.Close();
			reader.Dispose();
			imgCommand.Dispose();
		}

		
		/// <summary>
		/// Opens a 300 by 350 popup offering camera or gallery, with the audio choice hidden. Both
		/// choices set _imageCaptureMethod and start an activity with request code 1; the result
		/// arrives in OnActivityResult.
		/// </summary>
		private void cmdAddAttachment_Click(object sender, System.EventArgs e)
		{
			picker = new PopupWindow(thisContext);
			View addAttachmentView = ((LayoutInflater)thisContext.GetSystemService(Context.LayoutInflaterService)).Inflate (Resource.Layout.addingattachments, null);
			picker.ContentView = addAttachmentView;
			picker.Width = 300;
			picker.Height = 350;
			picker.Focusable = true;
			
			int[] coordinates = new int[2];
			Point location = new Point();
			cmdAddAttachment.GetLocationOnScreen(coordinates);
			// Offset from the button's screen position: a button at (900, 1200) puts the popup at
			// (600, 800), 300 left, matching the popup width, and 400 up.
			location.X = coordinates[0] - 300;
			location.Y = coordinates[1] - 400;
			
			Button cancelButton = addAttachmentView.FindViewById<Button>(Resource.Id.atcancelButton);
			Button cameraButton = addAttachmentView.FindViewById<Button>(Resource.Id.atcameraButton);
			Button pictureButton = addAttachmentView.FindViewById<Button>(Resource.Id.atpictureButton);
			Button audioButton = addAttachmentView.FindViewById<Button>(Resource.Id.ataudioButton);
			
			audioButton.Visibility = ViewStates.Gone;
			audioButton.Click +=  (object audiosender, System.EventArgs audioe) => 
			{
			};
		
			cancelButton.Click +=  (object cancelsender, System.EventArgs cancele) => 
			{	
				picker.Dismiss();
			};
			
			cameraButton.Click +=  (object camerasender, System.EventArgs cameraeargs) => 
			{
				_imageCaptureMethod = 1;
				_utilityFunctions.CreateDirectoryForPictures();
				
				Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
				
				// Photos go into a RensaVan folder under the public Pictures directory, each under
				// a fresh GUID name so captures get distinct files.
				_dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "RensaVan");
				_file = new Java.IO.File(_dir, String.Format("Photo_{0}.jpg", System.Guid.NewGuid()));
		    
				// ExtraOutput makes the camera write the full image to _file instead of returning
				// it in the result intent, which is why case 1 below reads _file and not data.
				intent.PutExtra(Android.Provider.MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_file));
		    
				try 
				{
					StartActivityForResult(intent, 1);
				} 
				catch (Exception e1) 
				{ 
				}
				picker.Dismiss();
			};
			
			pictureButton.Click +=  (object picturesender, System.EventArgs picturee) => 
			{
				_imageCaptureMethod = 2;
				Intent intent = new Intent();
    			intent.SetType("image/*");
      			intent.SetAction(Intent.ActionGetContent);
      			StartActivityForResult(Intent.CreateChooser(intent, "Select Photo"), 1);			
				
				picker.Dismiss();
			};
			
			picker.ShowAtLocation(thisView, GravityFlags.NoGravity,location.X,location.Y);
		}
		
		/// <summary>
		/// Turns a successful camera or gallery result into an AttachedObject row plus a
		/// SceneLocationObject linking it to the current location, then reloads the list. Results
		/// other than Ok are ignored, and requestCode is not checked, so the branch depends only on
		/// _imageCaptureMethod.
		/// </summary>
		public override void OnActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
		{		
			base.OnActivityResult(requestCode, resultCode, data); 

			if (resultCode == (int)Android.App.Result.Ok)
			{
				switch(_imageCaptureMethod)
				{
				case 1:	// Taking a picture "live"
					// The media scanner broadcast makes the new photo visible to other apps'
					// galleries.
					Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
					if (_file != null)   
					{   
			
						Android.Net.Uri contentUri = Android.Net.Uri.FromFile(_file);
						mediaScanIntent.SetData(contentUri);
						thisContext.SendBroadcast(mediaScanIntent);
						System.GC.Collect();
						
						AttachedObject myAttachedObject = new AttachedObject();
						myAttachedObject.ScreenplayID = screenplay.ScreenplayID;
						// Camera and gallery images are both stored with ObjectType 1.
						myAttachedObject.ObjectType = 1;
						myAttachedObject.FileName = _file.Path;
						myAttachedObject.InsertIntoDatabase(myActionBarActivity.db);
						
						SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();
						
						SceneLocationObject sceneLocationObject = new SceneLocationObject();
						sceneLocationObject.SceneLocationID = mySceneLocation.SceneLocationID;
						// The AttachedObjectID read after the insert is what links the two rows.
						sceneLocationObject.AttachedObjectID = myAttachedObject.AttachedObjectID;
						sceneLocationObject.InsertIntoDatabase(myActionBarActivity.db);
						
						RefreshLocationObjects();
					}
					break;
				case 2:
					
					Android.Net.Uri uri = data.Data;
					AttachedObject myNewAttachedObject = new AttachedObject();

					myNewAttachedObject.ScreenplayID = screenplay.ScreenplayID;
					myNewAttachedObject.ObjectType = 1;
					// The attached object stores the file path that GetPathToImage resolves from
					// the content URI.
					myNewAttachedObject.FileName = _utilityFunctions.GetPathToImage(uri,thisContext);
					myNewAttachedObject.InsertIntoDatabase(myActionBarActivity.db);
						
					SceneLocation myLocation = SceneLocationForCurrentlyViewingSceneLocationID();
					
					SceneLocationObject mySceneLocationObject = new SceneLocationObject();
					mySceneLocationObject.SceneLocationID = myLocation.SceneLocationID;
					mySceneLocationObject.AttachedObjectID = myNewAttachedObject.AttachedObjectID;
					mySceneLocationObject.InsertIntoDatabase(myActionBarActivity.db);
						
					RefreshLocationObjects();
					
					
					break;
				}
			}
		}
			
		
		public override void OnPause() 
		{
      		base.OnPause();
		}
		
		
		public override void OnStop()
		{
			base.OnStop();
		}

		
    	/// <summary>
    	/// Feeds every touch to the gesture detector, and from Down until Up stops the parent chain
    	/// from intercepting, so horizontal swipes are not taken over as scrolls. The view still
    	/// gets the event itself, and returning true keeps the rest of the gesture coming here.
    	/// </summary>
    	public bool OnTouch(View v, MotionEvent e)
		{
			_gestureDetector.OnTouchEvent(e);
	
			switch (e.Action)
			{
			case MotionEventActions.Down:

				v.Parent.RequestDisallowInterceptTouchEvent(true);

				break;

			case MotionEventActions.Up:

				v.Parent.RequestDisallowInterceptTouchEvent (false);

				break;
			}

			v.OnTouchEvent(e);
			
			return true;
		}
		
    	
    	public bool OnDown(MotionEvent e)
		{
			return false;
		}

    
    	/// <summary>
    	/// A horizontal fling faster than 500 pixels per second changes the card: -800 goes to the
    	/// next location, +800 to the previous, -300 does nothing. Each direction is allowed only
    	/// while its arrow is visible, which keeps the index arithmetic in cmdNext_Click and
    	/// cmdPrevious_Click in range.
    	/// </summary>
    	public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (velocityX < -500 && cmdNextLocation.Visibility == ViewStates.Visible)
			{
				cmdNext_Click(this,new System.EventArgs());
				return true;
			}
			else if (velocityX > 500 && cmdPreviousLocation.Visibility == ViewStates.Visible)
			{
				cmdPrevious_Click(this,new System.EventArgs());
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
		
    	public bool OnSingleTapUp(MotionEvent e)
		{
			return true;
		}
		
		/// <summary>
		/// Linear search of sceneLocations for viewingSceneLocationID; returns null when nothing
		/// matches, for example while the ID is 0.
		/// </summary>
		private SceneLocation SceneLocationForCurrentlyViewingSceneLocationID()
		{
			foreach(SceneLocation aSceneLocation in sceneLocations)
			{
				if (aSceneLocation.SceneLocationID == viewingSceneLocationID)
				{
					return aSceneLocation;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Shows the current location on the card, reloads its attachments, stores its ID as
		/// LastVisibleLocationID and shows only the arrows that have a neighbour. Both arrows are
		/// hidden first, so they stay hidden when no location matches.
		/// </summary>
		private void FillCardForCurrentlyViewingSceneLocation()
		{
			try
			{	
				(llMainCardLocation.Background as GradientDrawable).SetColor(Resources.GetColor(Resource.Color.darker_yellow));
				
				cmdPreviousLocation.Visibility = ViewStates.Invisible;
				(cmdPreviousLocation.Background as GradientDrawable).SetColor(Resources.GetColor(Resource.Color.darker_yellow));
				cmdNextLocation.Visibility = ViewStates.Invisible;
				(cmdNextLocation.Background as GradientDrawable).SetColor(Resources.GetColor(Resource.Color.darker_yellow));
				
				SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();
				
				
				if (mySceneLocation == null) 
				{
					return;
				}
				
				// Text and picture are set in a posted block that runs on a later pass of the UI
				// loop, after the attachments and setting below. It captures mySceneLocation, so
				// it shows this location even if viewingSceneLocationID changes first.
				thisView.Post(() =>
				{
					tfLocation.Text = mySceneLocation.Location;
					
					SceneLocationObject mySceneLocationObject = mySceneLocation.SceneLocationImageObject;
					if (mySceneLocationObject == null) 
					{
						imgSceneLocation.SetImageResource(Resource.Drawable.placeholder);
					}
					else 
					{
						AttachedObject myAttachedObject = new AttachedObject();
						myAttachedObject.InitWithID(mySceneLocationObject.AttachedObjectID, myActionBarActivity.db);
						
						SqliteCommand imgCommand = new SqliteCommand("SELECT Thumbnail FROM AttachedObject WHERE AttachedObjectID = " + myAttachedObject.AttachedObjectID.ToString() ,myActionBarActivity.db);
						imgCommand.CommandType = CommandType.Text;
						
						Mono.Data.Sqlite.SqliteDataReader reader;
						reader = imgCommand.ExecuteReader();
						System.IO.MemoryStream mStream = new System.IO.MemoryStream(); 
						while (reader.Read()) 
						{			
							byte[] bytes = (byte[])reader["Thumbnail"];
		       				BitmapFactory.Options option = new BitmapFactory.Options();     
							Bitmap aBitMap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, option);
							imgSceneLocation.SetImageBitmap(aBitMap);
						}
						
						reader.Close();
						reader.Dispose();
						imgCommand.Dispose();
					} 
					
					tfDescription.Text = mySceneLocation.Description;
					tfNotes.Text = mySceneLocation.Notes;
				});
				
				RefreshLocationObjects();
				
				SqliteCommand updateSetting = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleLocationID'",myActionBarActivity.db);
				updateSetting.Parameters.Add("@SettingValue", System.Data.DbType.String);
				updateSetting.Parameters["@SettingValue"].Value = mySceneLocation.SceneLocationID.ToString();
				updateSetting.ExecuteNonQuery();
				updateSetting.Dispose();
				
				// In a list of 5, index 0 shows only the next arrow, index 4 only the previous
				// one, and index 2 both.
				if (sceneLocations.IndexOf(mySceneLocation) > 0)
				{
					cmdPreviousLocation.Visibility = ViewStates.Visible;
				}
				
				if (sceneLocations.IndexOf(mySceneLocation) < (sceneLocations.Count - 1))
				{
					cmdNextLocation.Visibility = ViewStates.Visible;
				}
				
				currentSceneLocationChanged = false;
			}
			
			catch (Exception theProblem)
			{
				String s = theProblem.Message;
			}
		}
		
		
		
		/// <summary>
		/// Asks for confirmation, then unlinks the location from scene cards, deletes its
		/// attachment links and the location itself. The card then moves to the location that took
		/// its index, or to the one before when the last was deleted, or falls back to the empty
		/// state.
		/// </summary>
		void cmdDelete_Click(object sender, System.EventArgs e)
		{
			// Save any pending text edit before the dialog appears.
			ForceFocusChangeOnEditTextWithFocus();

			
			AlertDialog.Builder builder = new AlertDialog.Builder(thisContext);  
			builder.SetTitle("Delete this location?");  
			builder.SetNegativeButton("No", CancelClicked);
			builder.SetPositiveButton("Yes", delegate 
			{
				SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();

				// Scene cards are kept but unlinked by setting their SceneLocationID to 0.
				SqliteCommand updateCards = new SqliteCommand("UPDATE SceneCard SET SceneLocationID = 0 WHERE SceneLocationID = " + mySceneLocation.SceneLocationID,myActionBarActivity.db);
				updateCards.CommandType = CommandType.Text;
				updateCards.ExecuteNonQuery();
				updateCards.Dispose();
				
				SqliteCommand deleteObjects = new SqliteCommand("DELETE FROM SceneLocationObject WHERE SceneLocationID = " + mySceneLocation.SceneLocationID,myActionBarActivity.db);
				deleteObjects.ExecuteNonQuery();
				deleteObjects.Dispose();
				
				mySceneLocation.Delete();
				
				// Deleting index 2 of 5 shows the new index 2; deleting index 4 of 5 shows index
				// 3; deleting the only location stores '0' as LastVisibleLocationID.
				int x = sceneLocations.IndexOf(mySceneLocation);
				sceneLocations.Remove(mySceneLocation);
			
				if (x < sceneLocations.Count)
				{
					SceneLocation displayLocation = sceneLocations[x];
					viewingSceneLocationID = displayLocation.SceneLocationID;
					FillCardForCurrentlyViewingSceneLocation();
				}
				else if (x>0)
				{
					SceneLocation displayLocation = sceneLocations[x-1];
					viewingSceneLocationID = displayLocation.SceneLocationID;
					FillCardForCurrentlyViewingSceneLocation();
				}
				else
				{
					viewingSceneLocationID = 0;
					
					SqliteCommand updateSetting = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = '0' WHERE Setting = 'LastVisibleLocationID'",myActionBarActivity.db);
					updateSetting.ExecuteNonQuery();
					updateSetting.Dispose();
					
					llMainCardLocation.Visibility = ViewStates.Gone;
					cmdNextLocation.Visibility = ViewStates.Gone;
					cmdPreviousLocation.Visibility = ViewStates.Gone;
					rlNoLocations.Visibility = ViewStates.Visible;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
					
				}
				
			});
			builder.Show();
		}
		
		
		/// <summary>
		/// Opens the advice screen with topic LOCATIONS after saving any pending edit.
		/// </summary>
		void cmdAdvice_Click(object sender, System.EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
			
			Intent myIntent = new Intent(thisContext, typeof(CatAdvice)); 
			myIntent.PutExtra("Topic", "LOCATIONS");
			StartActivity(myIntent);
		}
		
		
		/// <summary>
		/// Toggles between the card and the list of all locations. Entering list mode builds a
		/// fresh LocationsListAdapter with the current ID and hides the arrows; leaving it restores
		/// the card and shows arrows from the current index.
		/// </summary>
		void cmdView_Click(object sender, System.EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
			
			switch(viewingMode)
			{
			case 0:	 // we are seeing the current card
				try
				{
					rlLocationNameSection.Visibility = ViewStates.Gone;
					llDetailSection.Visibility = ViewStates.Gone;
					lstLocations.Visibility = ViewStates.Visible;	
					
					cmdView.SetImageResource(Resource.Drawable.locationcard);
					
					locationsListAdapter = new LocationsListAdapter((Android.App.Activity)Activity, sceneLocations,viewingSceneLocationID);
					lstLocations.Adapter = locationsListAdapter;
				
					cmdNextLocation.Visibility = ViewStates.Invisible;
					cmdPreviousLocation.Visibility = ViewStates.Invisible;
					viewingMode = 1;
				}
				catch (Exception theProblem)
				{
				}
				break;
	
			
			case 1:  // we are listing the locations
				lstLocations.Visibility = ViewStates.Gone;	
				rlLocationNameSection.Visibility = ViewStates.Visible;
				llDetailSection.Visibility = ViewStates.Visible;
				
				SceneLocation mySceneLocation = SceneLocationForCurrentlyViewingSceneLocationID();
				if (sceneLocations.IndexOf(mySceneLocation) > 0)
				{
					cmdPreviousLocation.Visibility = ViewStates.Visible;
				}
				if (sceneLocations.IndexOf(mySceneLocation) < (sceneLocations.Count - 1))
				{
					cmdNextLocation.Visibility = ViewStates.Visible;
				}
				cmdView.SetImageResource(Resource.Drawable.locations);
			
				lstLocations.Adapter = null;
				locationsListAdapter = null;
				viewingMode = 0;
				
				break;

			}
		}
		
		/// <summary>
		/// Inserts a blank location for the screenplay and shows it. It is appended to the end of
		/// sceneLocations; the list is only re-sorted when a name is saved.
		/// </summary>
		void cmdAdd_Click(object sender, System.EventArgs e)
		{
			
			ForceFocusChangeOnEditTextWithFocus();
		
			SceneLocation newSceneLocation = new SceneLocation();
			newSceneLocation.ScreenplayID = screenplay.ScreenplayID;
			newSceneLocation.InsertIntoDatabase(myActionBarActivity.db);
			
			sceneLocations.Add(newSceneLocation);
			viewingSceneLocationID = newSceneLocation.SceneLocationID;
			
			llMainCardLocation.Visibility = ViewStates.Visible;
			rlNoLocations.Visibility = ViewStates.Gone;
			
			cmdView.Visibility = ViewStates.Visible;
			cmdDelete.Visibility = ViewStates.Visible;
			
			FillCardForCurrentlyViewingSceneLocation();
		}
		
		
		/// <summary>
		/// Moves to the following location by index; the arrow and the fling reach this only while
		/// cmdNextLocation is visible, which the fill allows only when a next location exists.
		/// Without the break, the next element would match the new ID and the card would advance
		/// again.
		/// </summary>
		void cmdNext_Click(object sender, System.EventArgs e)
		{
        	ForceFocusChangeOnEditTextWithFocus();
			foreach(SceneLocation aSceneLocation in sceneLocations)
			{
				if (aSceneLocation.SceneLocationID == viewingSceneLocationID)
				{
					viewingSceneLocationID = sceneLocations[sceneLocations.IndexOf(aSceneLocation)+1].SceneLocationID;
					FillCardForCurrentlyViewingSceneLocation();
					break;
				}
			}
        }
        
       
        /// <summary>
        /// Mirror of cmdNext_Click, moving to the location one index earlier.
        /// </summary>
        void cmdPrevious_Click(object sender, System.EventArgs e)
		{
        	ForceFocusChangeOnEditTextWithFocus();
			foreach(SceneLocation aSceneLocation in sceneLocations)
			{
				if (aSceneLocation.SceneLocationID == viewingSceneLocationID)
				{
					viewingSceneLocationID = sceneLocations[sceneLocations.IndexOf(aSceneLocation)-1].SceneLocationID;
					FillCardForCurrentlyViewingSceneLocation();
					break;
				}
			}
		}
        
		/// <summary>
		/// Tapping the picture only shows a toast.
		/// </summary>
		void imgSceneLocation_Click(object sender, System.EventArgs e)
        {
			Toast.MakeText(thisContext, "Go to Attachments", ToastLength.Short).Show();
		}
		
		/// <summary>
		/// Shared negative-button handler for this file's alert dialogs; it only dismisses the
		/// dialog.
		/// </summary>
		void CancelClicked(object sender, DialogClickEventArgs e)
		{
			Dialog d= (Dialog)sender;
			d.Dismiss();
		}
		
		
		
		
		/// <summary>
		/// Runs the lose-focus save for whichever text field has focus, because the fields save
		/// only on focus loss and a button may change the card first. At most one field is handled,
		/// checked in the order location, description, notes.
		/// </summary>
		void ForceFocusChangeOnEditTextWithFocus () {
			if (tfLocation.HasFocus) 
			{
				this.EditText_FocusChange(tfLocation,new View.FocusChangeEventArgs(false));
			} 
			else if (tfDescription.HasFocus) 
			{
				this.EditText_FocusChange(tfDescription,new View.FocusChangeEventArgs(false));
			}
			else if (tfNotes.HasFocus) 
			{
				this.EditText_FocusChange(tfNotes,new View.FocusChangeEventArgs(false));
			}
		}
		
		
		
	}
}

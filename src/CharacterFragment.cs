/*
 * Shows and edits one screenplay character in an Android fragment, saving each field to the SQLite
 * connection of the hosting ProjectActionBarActivity when that field loses focus. OnCreateView
 * inflates the layout and, after recreation, reloads the character from its saved ID.
 * OnViewCreated then wires every widget and handler and fills the card from the Character's
 * properties. Attachments are CharacterObject rows that link the character to AttachedObject rows;
 * RefreshCharacterObjects rebuilds the shared characterObjects list the attachments adapter
 * displays, and the show-all checkbox turns list taps into link and unlink toggles. Deleting,
 * adding and picking from the list are passed to the host through events, while photos from the
 * camera or album return through OnActivityResult, which stores a full image and a thumbnail.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Java.IO;
using Android.Provider;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Text;
using Mono.Data.Sqlite;
using Xamarin.Media;
using System.IO;

namespace RensaVan
{
    /// <summary>
    /// Implements IOnTouchListener only for the attachments list, so that list can keep its own
    /// scroll gestures inside the outer scroll view.
    /// </summary>
    class CharacterFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener
    {
        /// <summary>
        /// Parent of the inflated view, captured in OnViewCreated and handed to CharacterRemoved
        /// together with thisView.
        /// </summary>
        ViewGroup thisViewGroup;
        Context thisContext;
        /// <summary>
        /// Host activity whose db connection every query here uses; assigned in GetCharacter, which
        /// can run before OnViewCreated, and again in OnViewCreated.
        /// </summary>
        ProjectActionBarActivity myActionBarActivity;
        Screenplay screenplay;

        RelativeLayout llMainCard;
        RelativeLayout llNoCharacters;

        ImageButton cmdDelete;
        ImageButton cmdAdvice;
        ImageButton cmdView;
        ImageButton cmdAdd;
        ListView lstCharacters;

        ImageButton imgCharacter;
        public Android.Views.View thisView;
        RelativeLayout rlCharacterNameSection;
        EditText tfName;
        Spinner spGender;
        EditText tfAge;
        EditText tfDescription;
        EditText tfNotes;
        EditText tfWants;
        EditText tfNeeds;
        EditText tfFirstFix;
        EditText tfFirstFixNotes;
        EditText tfSecondFix;
        EditText tfSecondFixNotes;
        EditText tfThirdFix;
        EditText tfThirdFixNotes;
        EditText tfFourthFix;
        EditText tfFourthFixNotes;
        EditText tfFifthFix;
        EditText tfFifthFixNotes;
        EditText tfSixthFix;
        EditText tfSixthFixNotes;
        ScrollView scrScrollView;

        TextView lblName;
        TextView lblNotes;

        RelativeLayout rlAttachments;
        CheckBox chkShowAllAttachments;
        ImageButton cmdAddAttachment;
        ListView lstAttachments;
        TextView lblCharacterAttachments;

        /// <summary>
        /// characterObjects is the same list instance given to this adapter;
        /// RefreshCharacterObjects clears and refills it in place, so the adapter sees changes
        /// after NotifyDataSetChanged.
        /// </summary>
        CharacterAttachmentsListAdapter characterAttachmentsListAdapter;
        List<Character> characters = new List<Character>();
        List<CharacterObject> characterObjects = new List<CharacterObject>();
        CharactersListAdapter charactersListAdapter;
        TextView lblNoAttachments;

        int viewingCharacterID;
        bool currentCharacterChanged;
        int totalNumberOfCharacters;
        /// <summary>
        /// Set when a duplicate name is rejected; the next time tfAge gains focus, focus is sent
        /// back to tfName and the flag is cleared.
        /// </summary>
        bool redoCharacterName;

        /// <summary>
        /// Starts at 0 (INDIVIDUAL_CHARACTER_VIEW), because int fields default to zero;
        /// cmdView_Click and lstCharacters_ItemClick both set it back to that value.
        /// </summary>
        int viewingMode;  // 0 = A single character; 1 = List of characters;

        const int INDIVIDUAL_CHARACTER_VIEW = 0;
        const int CHARACTERS_LIST_VIEW = 1;

        /// <summary>
        /// Request codes for StartActivityForResult; the popup buttons pass the literals 1 and 2,
        /// which equal these values, and record the choice in _imageCaptureMethod.
        /// </summary>
        const int CameraImage = 1;
        const int CameraImageFromAlbum = 2;

        Java.IO.File _file;
        Java.IO.File _dir;
        int _imageCaptureMethod;
        public static Android.Graphics.Bitmap _bitmap;
        string photoPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).ToString();

        /// <summary>
        /// Host-side handlers; every raise below checks the event for null first, so an
        /// unsubscribed event does nothing.
        /// </summary>
        public delegate CharactersListAdapter ListAdapterEventHandler(Character character);

        public event ListAdapterEventHandler cmdViewClick;
        public event Action<View, ViewGroup, Character> CharacterRemoved;
        public event Action<int> lstCharactersItemClick;
        public event Action AddNewCharacter;

        private UtilityFunctions _utilityFunctions;

        /// <summary>
        /// Sets Character before any view exists, so OnViewCreated can read its CharacterID when it
        /// fills the card.
        /// </summary>
        public static CharacterFragment NewCharacterFragment(Character _character)
        {
            var fragment = new CharacterFragment();
            fragment.Character = _character;
            return fragment;
        }

        /// <summary>
        /// The character every save handler writes to; OnCreateView replaces it with a freshly
        /// loaded copy after the fragment is recreated.
        /// </summary>
        public Character Character;

        /// <summary>
        /// Only the ID goes into the bundle; OnCreateView rebuilds the full record from the
        /// database. A null Character writes nothing.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (Character != null)
            {
                outState.PutInt("_CharacterID", Character.CharacterID);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                // Bundle.GetInt returns 0 when the key was never written, which happens when
                // Character was null at save time.
                int _character = savedInstanceState.GetInt("_CharacterID");
                Character = GetCharacter(_character);
            }
            thisView = inflater.Inflate(Resource.Layout.CharacterView, container, false);
            _utilityFunctions = new UtilityFunctions();
            return thisView;
        }

        /// <summary>
        /// Always returns a non-null Character: any exception from InitWithID is swallowed, so the
        /// caller may get an object that was never loaded. myActionBarActivity is set here because
        /// OnCreateView calls this before OnViewCreated assigns it.
        /// </summary>
        public Character GetCharacter(int CharacterID)
        {
            myActionBarActivity = (ProjectActionBarActivity)this.Activity;

            Character theCharacter = new Character();
            try
            {
                theCharacter.InitWithID(CharacterID, myActionBarActivity.db);
            }
            catch (Exception)
            { }
            return theCharacter;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Parent of the inflated view, kept so the host can remove this card through
            // CharacterRemoved.
            thisViewGroup = (ViewGroup)thisView.Parent;
            thisContext = thisView.Context;

            llMainCard = view.FindViewById<RelativeLayout>(Resource.Id.llMainCard);
            llNoCharacters = view.FindViewById<RelativeLayout>(Resource.Id.llNoCharacters);
            // The empty-state layout and the characters list both start hidden; the branch at the
            // end of this method decides what is shown.
            llNoCharacters.Visibility = ViewStates.Gone;

            scrScrollView = view.FindViewById<ScrollView>(Resource.Id.scrScrollView);
            rlCharacterNameSection = view.FindViewById<RelativeLayout>(Resource.Id.rlCharacterNameSection);

            lstCharacters = view.FindViewById<ListView>(Resource.Id.lstCharacters);
            lstCharacters.Visibility = ViewStates.Gone;

            lblName = view.FindViewById<TextView>(Resource.Id.lblName);
            lblNotes = view.FindViewById<TextView>(Resource.Id.lblNotes);

            cmdDelete = view.FindViewById<ImageButton>(Resource.Id.cmdDelete);
            cmdAdvice = view.FindViewById<ImageButton>(Resource.Id.cmdAdvice);
            cmdView = view.FindViewById<ImageButton>(Resource.Id.cmdView);
            cmdAdd = view.FindViewById<ImageButton>(Resource.Id.cmdAdd);

            imgCharacter = view.FindViewById<ImageButton>(Resource.Id.imgCharacter);

            spGender = view.FindViewById<Spinner>(Resource.Id.spGender);
            ArrayAdapter adapter = ArrayAdapter.CreateFromResource(thisContext, Resource.Array.genders_array, Resource.Layout.SpinnerItem);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spGender.Adapter = adapter;

            tfName = view.FindViewById<EditText>(Resource.Id.tfName);
            tfAge = view.FindViewById<EditText>(Resource.Id.tfAge);
            tfDescription = view.FindViewById<EditText>(Resource.Id.tfDescription);
            tfNotes = view.FindViewById<EditText>(Resource.Id.tfNotes);
            tfWants = view.FindViewById<EditText>(Resource.Id.tfWants);
            tfNeeds = view.FindViewById<EditText>(Resource.Id.tfNeeds);
            tfFirstFix = view.FindViewById<EditText>(Resource.Id.tfFirstFix);
            tfFirstFixNotes = view.FindViewById<EditText>(Resource.Id.tfFirstFixNotes);
            tfSecondFix = view.FindViewById<EditText>(Resource.Id.tfSecondFix);
            tfSecondFixNotes = view.FindViewById<EditText>(Resource.Id.tfSecondFixNotes);
            tfThirdFix = view.FindViewById<EditText>(Resource.Id.tfThirdFix);
            tfThirdFixNotes = view.FindViewById<EditText>(Resource.Id.tfThirdFixNotes);
            tfFourthFix = view.FindViewById<EditText>(Resource.Id.tfFourthFix);
            tfFourthFixNotes = view.FindViewById<EditText>(Resource.Id.tfFourthFixNotes);
            tfFifthFix = view.FindViewById<EditText>(Resource.Id.tfFifthFix);
            tfFifthFixNotes = view.FindViewById<EditText>(Resource.Id.tfFifthFixNotes);
            tfSixthFix = view.FindViewById<EditText>(Resource.Id.tfSixthFix);
            tfSixthFixNotes = view.FindViewById<EditText>(Resource.Id.tfSixthFixNotes);

            chkShowAllAttachments = view.FindViewById<CheckBox>(Resource.Id.chkShowAllAttachments);
            cmdAddAttachment = view.FindViewById<ImageButton>(Resource.Id.cmdAddAttachment);
            lstAttachments = view.FindViewById<ListView>(Resource.Id.lstAttachments);
            rlAttachments = view.FindViewById<RelativeLayout>(Resource.Id.rlAttachments);
            // Routes the attachments list's touches through OnTouch so the enclosing scroll view
            // does not take them over.
            lstAttachments.SetOnTouchListener(this);

            // The fragment object can outlive its view, so the shared list is emptied before a new
            // adapter is bound to it.
            characterObjects.Clear();
            characterAttachmentsListAdapter = new CharacterAttachmentsListAdapter(this.Activity, this, characterObjects);
            lstAttachments.Adapter = characterAttachmentsListAdapter;
            lstAttachments.ItemClick += lstAttachments_ItemClick;
            lblCharacterAttachments = view.FindViewById<TextView>(Resource.Id.lblCharacterAttachments);
            
            lblNoAttachments = view.FindViewById<TextView>(Resource.Id.lblNoAttachments);
            lblNoAttachments.Visibility = ViewStates.Gone;

            lstCharacters.ItemClick += lstCharacters_ItemClick;

            cmdDelete.Click += cmdDelete_Click;
            cmdAdvice.Click += cmdAdvice_Click;
            cmdView.Click += cmdView_Click;
            cmdAdd.Click += cmdAdd_Click;

            // Any selection, including a programmatic SetSelection in
            // FillCardForCurrentlyViewingCharacter, can run gender_ItemSelected, which saves the
            // character.
            spGender.ItemSelected += gender_ItemSelected;

            // Every text field shares one focus handler that saves its value on focus loss; tfName
            // also gets TextChanged so cmdView hides while the name is typed.
            tfName.FocusChange += EditText_FocusChange;
            tfName.TextChanged += TfName_TextChanged;
            tfAge.FocusChange += EditText_FocusChange;
            tfDescription.FocusChange += EditText_FocusChange;
            tfNotes.FocusChange += EditText_FocusChange;
            tfWants.FocusChange += EditText_FocusChange;
            tfNeeds.FocusChange += EditText_FocusChange;
            tfFirstFix.FocusChange += EditText_FocusChange;
            tfFirstFixNotes.FocusChange += EditText_FocusChange;
            tfSecondFix.FocusChange += EditText_FocusChange;
            tfSecondFixNotes.FocusChange += EditText_FocusChange;
            tfThirdFix.FocusChange += EditText_FocusChange;
            tfThirdFixNotes.FocusChange += EditText_FocusChange;
            tfFourthFix.FocusChange += EditText_FocusChange;
            tfFourthFixNotes.FocusChange += EditText_FocusChange;
            tfFifthFix.FocusChange += EditText_FocusChange;
            tfFifthFixNotes.FocusChange += EditText_FocusChange;
            tfSixthFix.FocusChange += EditText_FocusChange;
            tfSixthFixNotes.FocusChange += EditText_FocusChange;

            chkShowAllAttachments.CheckedChange += chkShowAllAttachments_CheckedChange;
            cmdAddAttachment.Click += cmdAddAttachment_Click;

            myActionBarActivity = (ProjectActionBarActivity)this.Activity;
            // The Screenplay supplies ScreenplayID for new attachments and the connection string
            // passed to ItemsListActivity.
            screenplay = new Screenplay();
            screenplay.InitWithDatabase(myActionBarActivity.db);

            characters.Clear();
            // A null Character throws here and lands in the catch, which only writes to the
            // console; the card stays visible and the empty-state layout stays hidden as set
            // above.
            try
            {
                viewingCharacterID = Character.CharacterID;
                
                // An ID above zero means a stored character; 0 or below shows the no-characters
                // layout and hides the view and delete buttons.
                if (viewingCharacterID > 0)
                {
                    FillCardForCurrentlyViewingCharacter();
                    llNoCharacters.Visibility = ViewStates.Gone;
                    cmdView.Visibility = ViewStates.Visible;
                    cmdDelete.Visibility = ViewStates.Visible;
                }
                else
                {
                    llMainCard.Visibility = ViewStates.Gone;
                    llNoCharacters.Visibility = ViewStates.Visible;
                    cmdView.Visibility = ViewStates.Gone;
                    cmdDelete.Visibility = ViewStates.Gone;
                }
            }
            catch (System.Exception e)
            {
                System.Console.Write(e.Message);
            }
        }

       

        /// <summary>
        /// Hides cmdView only while the user types in tfName. Text set from code while tfName lacks
        /// focus leaves it alone. EditText_FocusChange shows it again for an unchanged or accepted
        /// name, but not after a rejected duplicate.
        /// </summary>
        private void TfName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tfName.HasFocus)
            {
                cmdView.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// On Down and Up the parent is asked not to intercept, and that request is passed on up
        /// through the ancestors, including the scroll view. The event is then fed to the list
        /// itself and true is returned, so it counts as consumed. Move events reuse the request
        /// made on Down.
        /// </summary>
        public bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    v.Parent.RequestDisallowInterceptTouchEvent(true);
                    break;
                case MotionEventActions.Up:
                    v.Parent.RequestDisallowInterceptTouchEvent(true);
                    break;
            }
            v.OnTouchEvent(e);
            return true;
        }

        /// <summary>
        /// Copies the Character into the widgets. Setting Text does not change focus, so filling
        /// triggers no saves. A null Character hides the card and skips the rest.
        /// </summary>
        public void FillCardForCurrentlyViewingCharacter()
        {
            GradientDrawable llBackground = (GradientDrawable)llMainCard.Background;

            Character theCharacter = Character;
            if (theCharacter == null)
            {
                llMainCard.Visibility = ViewStates.Invisible;
                return;
            }

            // Post queues the field writes on the view's message loop. RefreshCharacterObjects
            // below therefore runs before these assignments.
            thisView.Post (() => 
            {
                tfName.Text = theCharacter.CharacterName;
                // A blank name puts focus on tfName after its text is set. The TextChanged raised
                // by that assignment ran while tfName had no focus, so cmdView is not hidden.
                if (theCharacter.CharacterName.Length == 0)
                {
                    tfName.RequestFocus();
                }
                spGender.SetSelection(theCharacter.GenderIndex);
                tfAge.Text = theCharacter.Age.ToString();
                SetCharacterPrimaryImage(theCharacter);
                tfDescription.Text = theCharacter.Description;
                tfNotes.Text = theCharacter.Notes;
                tfWants.Text = theCharacter.Wants;
                tfNeeds.Text = theCharacter.Needs;
                tfFirstFix.Text = theCharacter.NeedsFixing1;
                tfFirstFixNotes.Text = theCharacter.NeedsFixing1Notes;
                tfSecondFix.Text = theCharacter.NeedsFixing2;
                tfSecondFixNotes.Text = theCharacter.NeedsFixing2Notes;
                tfThirdFix.Text = theCharacter.NeedsFixing3;
                tfThirdFixNotes.Text = theCharacter.NeedsFixing3Notes;
                tfFourthFix.Text = theCharacter.NeedsFixing4;
                tfFourthFixNotes.Text = theCharacter.NeedsFixing4Notes;
                tfFifthFix.Text = theCharacter.NeedsFixing5;
                tfFifthFixNotes.Text = theCharacter.NeedsFixing5Notes;
                tfSixthFix.Text = theCharacter.NeedsFixing6;
                tfSixthFixNotes.Text = theCharacter.NeedsFixing6Notes;});

            RefreshCharacterObjects();
            llMainCard.RefreshDrawableState ();
            currentCharacterChanged = false;
            }

        /// <summary>
        /// Flushes the focused field first, so its edit is saved before the dialog appears. "Yes"
        /// only raises CharacterRemoved with this card's view, parent and Character; the subscriber
        /// does the actual removal.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            ForceFocusChangeOnEditTextWithFocus();
            AlertDialog.Builder alert = new AlertDialog.Builder(thisContext);
            alert.SetTitle("Delete this character?");

            alert.SetNegativeButton("No", CancelClicked);
            alert.SetPositiveButton("Yes", (send, eargs) =>
            {
                if (CharacterRemoved != null)
                {
                    CharacterRemoved(thisView, thisViewGroup, Character);
                };
            });
            alert.Show();
        }

        /// <summary>
        /// Saves the focused field, then opens CatAdvice with the Topic extra set to CHARACTERS.
        /// </summary>
        private void cmdAdvice_Click(object sender, EventArgs e)
        {
            ForceFocusChangeOnEditTextWithFocus();
            Intent intent = new Intent(thisContext, typeof(CatAdvice));
            intent.PutExtra("Topic", "CHARACTERS");
            StartActivity(intent);
        }

        /// <summary>
        /// Saves the focused field, then acts on viewingMode. Individual mode opens
        /// ItemsListActivity for this character, passing its ID and the screenplay connection
        /// string, and closes the screenplay's connection before starting it. List mode restores
        /// the card layout and drops the list adapter.
        /// </summary>
        void cmdView_Click(object sender, EventArgs e)
        {
            ForceFocusChangeOnEditTextWithFocus();

			switch (viewingMode) 
			{
			    case CharacterFragment.INDIVIDUAL_CHARACTER_VIEW:
					{
						Intent intent = new Intent(thisContext, typeof(ItemsListActivity));
						intent.PutExtra("Section", "Characters");
						intent.PutExtra("ItemID", Character.CharacterID);
						intent.PutExtra("DatabasePath", screenplay.database.ConnectionString);
						screenplay.database.Close();
						StartActivity(intent);
						break; 
					}
                case CharacterFragment.CHARACTERS_LIST_VIEW:
					{
	            		lstCharacters.Visibility = ViewStates.Gone;
						scrScrollView.Visibility = ViewStates.Visible;
						rlCharacterNameSection.Visibility = ViewStates.Visible;
			
						cmdView.SetImageResource(Resource.Drawable.CharactersListButton);
						lstCharacters.Adapter = null;
						charactersListAdapter = null;
						viewingMode = CharacterFragment.INDIVIDUAL_CHARACTER_VIEW;
						break;
					}
			}
        }

        /// <summary>
        /// Saves the focused field, then leaves creating the new character to the AddNewCharacter
        /// subscriber.
        /// </summary>
        void cmdAdd_Click(object sender, EventArgs e)
        {
            ForceFocusChangeOnEditTextWithFocus();

            if (AddNewCharacter != null)
            {
                AddNewCharacter();
            }

        }

        /// <summary>
        /// Without an image object the generic drawable is shown. Otherwise the linked
        /// AttachedObject's thumbnail bytes are decoded to a 128 by 96 bitmap. Empty bytes also
        /// give the generic drawable, while a null decode result leaves whatever image was already
        /// there.
        /// </summary>
        private void SetCharacterPrimaryImage(Character theCharacter)
        {
            CharacterObject characterObject = theCharacter.CharacterImageObject;

            if (characterObject == null)
            {
                imgCharacter.SetImageResource(Resource.Drawable.GenericCharacter);
                return;
            }

            AttachedObject attachedObject = new AttachedObject();
            attachedObject.InitWithID(characterObject.AttachedObjectID, myActionBarActivity.db);
            byte[] thumbnail = attachedObject.GetThumbNailImageBytes();
            if (thumbnail.Length != 0)
            {
            	Android.Graphics.Bitmap bitmap = _utilityFunctions.bytesToUIImage(thumbnail, 128, 96);
                if (bitmap != null)
                {
                    imgCharacter.SetImageBitmap(bitmap);
                }
			}
			else 
			{
				imgCharacter.SetImageResource(Resource.Drawable.GenericCharacter);
			}
        }

        /// <summary>
        /// Rebuilds characterObjects in two passes. The first loads every CharacterObject row
        /// linked to this character. When show-all is checked, the second adds an unsaved entry for
        /// each AttachedObject not yet linked. Those unsaved entries never get a CharacterObjectID
        /// here, and lstAttachments_ItemClick treats entries whose ID is not above zero as
        /// unlinked.
        /// </summary>
        public void RefreshCharacterObjects()
        {
            characterObjects.Clear();    
            Character theCharacter = Character;

            SqliteCommand cmd = new SqliteCommand("SELECT CharacterObjectID FROM CharacterObject WHERE CharacterID = @CharacterID", myActionBarActivity.db);
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Parameters.Add("@CharacterID", System.Data.DbType.Int32);
            cmd.Parameters["@CharacterID"].Value = theCharacter.CharacterID;

            // Query errors are swallowed, so the list can end up empty or partly filled, and the
            // label and adapter are still updated below.
            try
            {
                SqliteDataReader sqlReader = cmd.ExecuteReader();

                while (sqlReader.Read())
                {
                    CharacterObject co = new CharacterObject();
                    co.InitWithID(Convert.ToInt32(sqlReader["CharacterObjectID"]), myActionBarActivity.db);
                    characterObjects.Add(co);
                }
                sqlReader.Close();
                sqlReader.Dispose();
            }
            catch (Exception)
            {
            }
            finally
            {
                cmd.Dispose();
            }

            // Example: if the character links objects 3 and 7 and the table holds 3, 5 and 7, the
            // list ends as 3 and 7 (linked) followed by 5 (unlinked).
            if (chkShowAllAttachments.Checked)
            {
                SqliteCommand allObjectsCmd = new SqliteCommand("SELECT AttachedObjectID FROM AttachedObject", myActionBarActivity.db);

                try
                {
                    SqliteDataReader sqlReader = allObjectsCmd.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        int _attachedObjectID = Convert.ToInt32(sqlReader["AttachedObjectID"]);
                        // Every AttachedObject row is loaded, including already-linked ones, but
                        // only TextDescription is used, and only for new entries.
                        AttachedObject ao = new AttachedObject();
                        ao.InitWithID(_attachedObjectID, myActionBarActivity.db);

                        bool found = false;

                        // Linear search per row; the cost grows with rows times list size.
                        foreach (CharacterObject c in characterObjects)
                        {
                            if (c.AttachedObjectID == _attachedObjectID)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            CharacterObject co = new CharacterObject();
                            co.CharacterID = theCharacter.CharacterID;
                            co.AttachedObjectID = _attachedObjectID;
                            co.Description = ao.TextDescription;
                            co.database = myActionBarActivity.db;
                            characterObjects.Add(co);
                        }
                    }
                    sqlReader.Close();
                    sqlReader.Dispose();
                }
                catch (Exception)
                {
                }
                finally
                {
                    allObjectsCmd.Dispose();
                }
            }
            
            // With three entries the label reads "Attachments (3)". In show-all mode the count
            // includes unlinked entries.
            if (characterObjects.Count > 0)
            {
                lblCharacterAttachments.Text = "Attachments (" + characterObjects.Count.ToString() + ")";
            }
            else
            {
                lblCharacterAttachments.Text = "Attachments";
            }

            characterAttachmentsListAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Runs the focus-loss handler for whichever field holds focus, so its edit is saved before
        /// a button acts. Focus itself is not moved, and at most one branch runs.
        /// </summary>
        private void ForceFocusChangeOnEditTextWithFocus()
        {
            if (tfName.HasFocus)
            {
                EditText_FocusChange(tfName, new View.FocusChangeEventArgs(false));
            }
            else if (tfDescription.HasFocus)
            {
                EditText_FocusChange(tfDescription, new View.FocusChangeEventArgs(false));
            }
            else if (tfAge.HasFocus)
            {
                EditText_FocusChange(tfAge, new View.FocusChangeEventArgs(false));
            }
            else if (tfNotes.HasFocus)
            {
                EditText_FocusChange(tfNotes, new View.FocusChangeEventArgs(false));
            }
            else if (tfNeeds.HasFocus)
            {
                EditText_FocusChange(tfNeeds, new View.FocusChangeEventArgs(false));
            }
            else if (tfWants.HasFocus)
            {
                EditText_FocusChange(tfWants, new View.FocusChangeEventArgs(false));
            }
            else if (tfFirstFix.HasFocus)
            {
                EditText_FocusChange(tfFirstFix, new View.FocusChangeEventArgs(false));
            }
            else if (tfFirstFixNotes.HasFocus)
            {
                EditText_FocusChange(tfFirstFixNotes, new View.FocusChangeEventArgs(false));
            }
            else if (tfSecondFix.HasFocus)
            {
                EditText_FocusChange(tfSecondFix, new View.FocusChangeEventArgs(false));
            }
            else if (tfSecondFixNotes.HasFocus)
            {
                EditText_FocusChange(tfSecondFixNotes, new View.FocusChangeEventArgs(false));
            }
            else if (tfThirdFix.HasFocus)
            {
                EditText_FocusChange(tfThirdFix, new View.FocusChangeEventArgs(false));
            }
            else if (tfThirdFixNotes.HasFocus)
            {
                EditText_FocusChange(tfThirdFixNotes, new View.FocusChangeEventArgs(false));
            }
            else if (tfFourthFix.HasFocus)
            {
                EditText_FocusChange(tfFourthFix, new View.FocusChangeEventArgs(false));
            }
            else if (tfFourthFixNotes.HasFocus)
            {
                EditText_FocusChange(tfFourthFixNotes, new View.FocusChangeEventArgs(false));
            }
            else if (tfFifthFix.HasFocus)
            {
                EditText_FocusChange(tfFifthFix, new View.FocusChangeEventArgs(false));
            }
            else if (tfFifthFixNotes.HasFocus)
            {
                EditText_FocusChange(tfFifthFixNotes, new View.FocusChangeEventArgs(false));
            }
            else if (tfSixthFix.HasFocus)
            {
                EditText_FocusChange(tfSixthFix, new View.FocusChangeEventArgs(false));
            }
            else if (tfSixthFixNotes.HasFocus)
            {
                EditText_FocusChange(tfSixthFixNotes, new View.FocusChangeEventArgs(false));
            }
        }

        /// <summary>
        /// Stores the ID as text in the DefaultSetting row named LastVisibleCharacterID. No row is
        /// changed when that row is absent, and errors are swallowed.
        /// </summary>
        private void UpdateLastVisibleCharacterID(int CharacterID)
        {
            SqliteCommand cmd = new SqliteCommand(string.Format("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleCharacterID'"), myActionBarActivity.db);
            try
            {
                cmd.Parameters.Add("@SettingValue", System.Data.DbType.String);
                cmd.Parameters["@SettingValue"].Value = CharacterID.ToString();
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }
            finally
            {
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Uses tfName's window token to hide the soft keyboard for the window holding this card.
        /// </summary>
        public void HideKeyboard()
        {
            InputMethodManager inputManager = (InputMethodManager)this.Context.GetSystemService(Context.InputMethodService);
            inputManager.HideSoftInputFromWindow(tfName.WindowToken, 0);
        }

        /// <summary>
        /// On focus loss, the field's text is compared with the Character's stored value; when they
        /// differ, the text is copied in and the character is saved, otherwise nothing is written.
        /// tfName has its own path with a duplicate check. On focus gain, only tfAge matters, for
        /// the name redo.
        /// </summary>
        void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus == false)
            {
                Character character = Character;
                // A fragment built without a character has nothing to save.
                if (character == null)
                {
                    return;
                }
                
                if (sender == tfName)
                {
                    // The comparison ignores case, so typing "bob" over a stored "BOB" counts as
                    // unchanged: nothing is saved and the field keeps the typed text.
                    if (string.Compare(character.CharacterName.ToUpper(), tfName.Text.ToString().ToUpper()) == 0)
                    {
                        cmdView.Visibility = ViewStates.Visible;
                        return;
                    }

                    // Counts other characters with the same upper-cased name; the row being edited
                    // is excluded by its own ID.
                    SqliteCommand cmd = new SqliteCommand("SELECT COUNT(CharacterID) FROM Character WHERE UPPER(CharacterName) = @CharacterName AND CharacterID <> @CharacterID", myActionBarActivity.db);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.Add("@CharacterName", System.Data.DbType.String);
                    cmd.Parameters["@CharacterName"].Value = tfName.Text.ToUpper();
                    cmd.Parameters.Add("@CharacterID", System.Data.DbType.Int32);
                    cmd.Parameters["@CharacterID"].Value = character.CharacterID;

                    // A duplicate reverts the field to the stored name and sets redoCharacterName.
                    // cmdView stays hidden. This Text assignment does not hide cmdView again,
                    // because tfName has already lost focus.
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                    {
                        AlertDialog.Builder alert = new AlertDialog.Builder(thisContext);
                        alert.SetTitle(tfName.Text.ToString().ToUpper() + " has already been used.");
                        alert.SetNegativeButton("OK", CancelClicked);
                        alert.Show();
                        tfName.Text = character.CharacterName;
                        redoCharacterName = true;
                        return;
                    }

                    cmdView.Visibility = ViewStates.Visible;
                    // Names are kept upper case: "Ann" is saved as "ANN" and the field is
                    // rewritten to match.
                    character.CharacterName = tfName.Text.ToUpper();
                    tfName.Text = character.CharacterName;

                    //Save the character first and force a refresh of the cards.
                    character.Save();

                    //Check to see how many characters we now have.  If we have more than 1, we need to refresh cards on save
                    cmd.CommandText = "SELECT COUNT(CharacterID) FROM Character ";
                    cmd.Parameters.Clear();

                    // Only with more than one character is the host told to reset its characters;
                    // the very first character saved counts 1 and skips this.
                    if (Convert.ToInt32(cmd.ExecuteScalar()) > 1)
                    {
                        myActionBarActivity.ResetCharacters();
                    }
                    return;
                }
                
                // Each block below matches one sender, so at most one property changes before the
                // single Save at the end. string.Compare here is case-sensitive, so a case-only
                // edit does count as a change. Age is held as text and stored as typed.
                if (sender == tfAge)
                {
                    if (string.Compare(character.Age, tfAge.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.Age = tfAge.Text;
                }
                
                if (sender == tfDescription)
                {
                    if (string.Compare(character.Description, tfDescription.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.Description = tfDescription.Text;
                }
                
                if (sender == tfNotes)
                {
                    if (string.Compare(character.Notes, tfNotes.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.Notes = tfNotes.Text;
                }

                if (sender == tfWants)
                {
                    if (string.Compare(character.Wants, tfWants.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.Wants = tfWants.Text;
                }
                
                if (sender == tfNeeds)
                {
                    if (string.Compare(character.Needs, tfNeeds.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.Needs = tfNeeds.Text;
                }
                
                if (sender == tfFirstFix)
                {
                    if (string.Compare(character.NeedsFixing1, tfFirstFix.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing1 = tfFirstFix.Text;
                }
                
                if (sender == tfFirstFixNotes)
                {
                    if (string.Compare(character.NeedsFixing1Notes, tfFirstFixNotes.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing1Notes = tfFirstFixNotes.Text;
                }
                
                if (sender == tfSecondFix)
                {
                    if (string.Compare(character.NeedsFixing2, tfSecondFix.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing2 = tfSecondFix.Text;
                }
                
                if (sender == tfSecondFixNotes)
                {
                    if (string.Compare(character.NeedsFixing2Notes, tfSecondFixNotes.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing2Notes = tfSecondFixNotes.Text;
                }
                
                if (sender == tfThirdFix)
                {
                    if (string.Compare(character.NeedsFixing3, tfThirdFix.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing3 = tfThirdFix.Text;
                }
                
                if (sender == tfThirdFixNotes)
                {
                    if (string.Compare(character.NeedsFixing3Notes, tfThirdFixNotes.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing3Notes = tfThirdFixNotes.Text;
                }
                
                if (sender == tfFourthFix)
                {
                    if (string.Compare(character.NeedsFixing4, tfFourthFix.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing4 = tfFourthFix.Text;
                }
                
                if (sender == tfFourthFixNotes)
                {
                    if (string.Compare(character.NeedsFixing4Notes, tfFourthFixNotes.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing4Notes = tfFourthFixNotes.Text;
                }
                
                if (sender == tfFifthFix)
                {
                    if (string.Compare(character.NeedsFixing5, tfFifthFix.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing5 = tfFifthFix.Text;
                }
                
                if (sender == tfFifthFixNotes)
                {
                    if (string.Compare(character.NeedsFixing5Notes, tfFifthFixNotes.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing5Notes = tfFifthFixNotes.Text;
                }
                
                if (sender == tfSixthFix)
                {
                    if (string.Compare(character.NeedsFixing6, tfSixthFix.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing6 = tfSixthFix.Text;
                }
                
                if (sender == tfSixthFixNotes)
                {
                    if (string.Compare(character.NeedsFixing6Notes, tfSixthFixNotes.Text.ToString()) == 0)
                    {
                        return;
                    }
                    character.NeedsFixing6Notes = tfSixthFixNotes.Text;
                }

                character.Save();
            }
            else
            {
                // Focus reaching tfAge after a rejected name sends the user back to tfName, and
                // clearing the flag first limits the redirect to a single hop.
                if (sender == tfAge)
                {
                    if (redoCharacterName)
                    {
                        redoCharacterName = false;
                        tfName.RequestFocus();
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the "No" and "OK" buttons; it only closes the dialog.
        /// </summary>
        private void CancelClicked(object sender, DialogClickEventArgs e)
        {
            ((Dialog)sender).Dismiss();
        }

        /// <summary>
        /// Restores the card layout the same way the list branch of cmdView_Click does, then hands
        /// the tapped position to the host, which picks the character to show.
        /// </summary>
        private void lstCharacters_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            lstCharacters.Visibility = ViewStates.Gone;
            scrScrollView.Visibility = ViewStates.Visible;
            rlCharacterNameSection.Visibility = ViewStates.Visible;
            cmdView.SetImageResource(Resource.Drawable.CharactersListButton);
            lstCharacters.Adapter = null;
            charactersListAdapter = null;
            viewingMode = CharacterFragment.INDIVIDUAL_CHARACTER_VIEW;

            if ((lstCharactersItemClick != null))
            {
                lstCharactersItemClick(e.Position);
            }
        }

        /// <summary>
        /// Makes co the character's primary attachment. The first entry flagged 1 is cleared and
        /// saved, and the loop stops there, on the expectation that no more than one is flagged.
        /// Then co is flagged, saved and the image redrawn. If co was already primary, it is
        /// cleared and set again, with two saves.
        /// </summary>
        public void CharacterObjectSelected(CharacterObject co)
        {
            Character theCharacter = Character;

            //Change the current PrimaryDisplayFlag on the current CharacterObject
            foreach (CharacterObject c in characterObjects)
            {
                if (c.PrimaryDisplayFlag == 1)
                {
                    c.PrimaryDisplayFlag = 0;
                    c.Save();
                    break;
                }
            }

            co.PrimaryDisplayFlag = 1;
            co.Save();

            SetCharacterPrimaryImage(theCharacter);
            characterAttachmentsListAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Taps change links only in show-all mode; otherwise the adapter is just refreshed.
        /// </summary>
        private void lstAttachments_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            CharacterObject co = characterObjects[e.Position];
            if (chkShowAllAttachments.Checked)
            {
                // Deleting a linked entry resets its ID to 0, so it stays listed as unlinked and a
                // second tap inserts it again.
                if (co.CharacterObjectID > 0)
                {
                    co.Delete();

                    // The character image is redrawn only when the removed entry was primary.
                    if (co.PrimaryDisplayFlag == 1)
                    {
                        Character theCharacter = Character;
                        SetCharacterPrimaryImage(theCharacter);
                    }

                    co.CharacterObjectID = 0;
                }
                else
                {
                    // Despite its name, this turns true as soon as any entry is linked; when none
                    // is, the newly linked entry becomes primary and the image is redrawn.
                    bool primaryCharacterObjectWasSet = false;
                    foreach (CharacterObject c in characterObjects)
                    {
                        if (c.CharacterObjectID > 0)
                        {
                            primaryCharacterObjectWasSet = true;
                            break;
                        }
                    }
                    if (primaryCharacterObjectWasSet == false)
                    {
                        co.PrimaryDisplayFlag = 1;
                    }
                    co.InsertIntoDatabase(myActionBarActivity.db);

                    if (primaryCharacterObjectWasSet == false)
                    {
                        Character theCharacter = Character;
                        SetCharacterPrimaryImage(theCharacter);
                    }
                }
            }
            characterAttachmentsListAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Kept in a field so the button lambdas can dismiss it.
        /// </summary>
        Android.Widget.PopupWindow picker;

        /// <summary>
        /// Moving focus to the attachments section makes a focused text field lose focus, which
        /// saves it. The popup is placed 300 pixels left of and 400 above the button's screen
        /// position: a button at (900, 1500) gives (600, 1100).
        /// </summary>
        private void cmdAddAttachment_Click (object sender, EventArgs e)
        {
            rlAttachments.RequestFocus ();

            picker = new Android.Widget.PopupWindow(thisContext);
            View popove = (thisContext.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate (Resource.Layout.CharacterAttachmentMenu, null);
            picker.ContentView = popove;
            picker.Focusable = true;
            int[] location = new int[2];
            Point myPoint = new Point ();

            cmdAddAttachment.GetLocationOnScreen (location);
            myPoint.X = location [0] - 300;
            myPoint.Y = location [1] - 400;

            popove.FindViewById <Button> (Resource.Id.cmdCancel).Click += (s, a) => 
            {
                picker.Dismiss();
            };

            popove.FindViewById<Button> (Resource.Id.btnFromCamera).Click += (s, p) => 
            {
                _imageCaptureMethod = CameraImage;

                var photoPicker = new Xamarin.Media.MediaPicker(thisContext);

                // Without a camera no capture starts; the popup simply closes.
                if (photoPicker.IsCameraAvailable)
                {
                    var intent = photoPicker.GetTakePhotoUI(new Xamarin.Media.StoreCameraMediaOptions
                        {
                            Name = "FromCamera.jpg",
                            Directory = "MediaPickerSample"
                        });
                    StartActivityForResult(intent, 1);
                }
                picker.Dismiss();
            };

            popove.FindViewById <Button> (Resource.Id.btnFromAlbum).Click += (s, q) => 
            {
				_imageCaptureMethod = CameraImageFromAlbum;
				var photoPicker = new Xamarin.Media.MediaPicker(thisContext);
				var intent = photoPicker.GetPickPhotoUI();
                StartActivityForResult(intent, 2);
                picker.Dismiss();
            };

            Button cmdSavePhoto = popove.FindViewById <Button> (Resource.Id.btnSavePhoto);
            // The save-photo button is hidden and its handler is empty.
            cmdSavePhoto.Visibility = ViewStates.Gone;

            cmdSavePhoto.Click += (s, q) => 
            {
            };

            picker.ShowAtLocation (thisView, Android.Views.GravityFlags.NoGravity, myPoint.X, myPoint.Y);
        }

        /// <summary>
        /// Any result code other than 0 (Activity.Result.Canceled) goes ahead, and requestCode is
        /// not checked, so camera and album results take the same path. The continuation runs on
        /// the current synchronization context, so its widget and list updates stay on the UI
        /// thread.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data) 
        {
            base.OnActivityResult(requestCode, resultCode, data);
            
            if (resultCode != 0)
            {
                data.GetMediaFileExtraAsync(thisContext).ContinueWith(t => 
                {
                        var source = t.Result;
                        Stream stream = source.GetStream();
                        Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
                        // A bounds-only decode fills OutWidth and OutHeight without allocating
                        // pixels.
                        options.InJustDecodeBounds = true;
                        options.InPurgeable = true;

                        Android.Graphics.BitmapFactory.DecodeStream(stream, null, options);
                        // The two values are stored crossed and crossed back at 1026, so OutWidth
                        // and OutHeight regain the original bounds after the full decode overwrote
                        // them. For a 4000 by 3000 photo: imageHeight is 4000 and imageWidth 3000,
                        // and afterwards OutWidth is 4000 and OutHeight 3000 again.
                        int imageHeight = options.OutWidth;
                        int imageWidth = options.OutHeight;

                        // The sample size aims at 640 by 480. The decode opens a fresh stream,
                        // because the bounds pass consumed the first.
                        options.InSampleSize = _utilityFunctions.CalculateInSampleSize(options, 640, 480);
                        options.InJustDecodeBounds = false;
                        options.InPurgeable = true;

                        Android.Graphics.Bitmap imageBitmap = Android.Graphics.BitmapFactory.DecodeStream(source.GetStream(), null, options);
                        Matrix mtx = new Matrix();
                        // GetRotationNeeded supplies an angle for the file path; CreateBitmap
                        // applies it through the matrix. The same matrix later rotates the
                        // thumbnail.
                        mtx.SetRotate(_utilityFunctions.GetRotationNeeded(source.Path));
                        Android.Graphics.Bitmap rotatedBitmap = Android.Graphics.Bitmap.CreateBitmap(imageBitmap, 0, 0, imageBitmap.Width, imageBitmap.Height, mtx, false);

                        Stream theSmallerStream = source.GetStream();
                        options.OutHeight = imageWidth;
                        options.OutWidth = imageHeight;
                        // Recomputed from the restored original bounds for a 128 by 96 thumbnail.
                        options.InSampleSize = _utilityFunctions.CalculateInSampleSize(options, 128, 96);

                        Android.Graphics.Bitmap thumbNailImageBitmap = Android.Graphics.BitmapFactory.DecodeStream(theSmallerStream, null, options);
                        Android.Graphics.Bitmap thumbNailRotatedBitmap = Android.Graphics.Bitmap.CreateBitmap(thumbNailImageBitmap, 0, 0, thumbNailImageBitmap.Width, thumbNailImageBitmap.Height, mtx, false);

                        theSmallerStream.Close();

                        AttachedObject ao = new AttachedObject();
                        ao.ScreenplayID = screenplay.ScreenplayID;
                        ao.ObjectType = 1;
                        // Keeps only the last path segment: "/sdcard/DCIM/a.jpg" gives "a.jpg".
                        ao.FileName = source.Path.Substring(source.Path.LastIndexOf('/') + 1);
                        ao.InsertIntoDatabase(myActionBarActivity.db);

                        Character theCharacter = Character;
                        CharacterObject co = new CharacterObject();
                        co.CharacterID = theCharacter.CharacterID;
                        co.AttachedObjectID = ao.AttachedObjectID;

                        // The attachment is primary only when the list is empty. In show-all mode
                        // the list also holds unlinked entries, which count here too.
                        if (characterObjects.Count == 0)
                        {
                            co.PrimaryDisplayFlag = 1;
                        }

                        co.InsertIntoDatabase(myActionBarActivity.db);

                        using (MemoryStream ms = new MemoryStream())
                        {
                            // The full image is saved as JPEG at quality 100 after the row is
                            // inserted, and the thumbnail as PNG below.
                            rotatedBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, ms);
                            ao.SaveObject(ms);
                        }

                        using (MemoryStream ms = new MemoryStream())
                        {
                            thumbNailRotatedBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, ms);
                            ao.SaveThumbnail(ms);
                        }

                        // The list has not been refreshed yet, so this tests the same condition as
                        // before the insert.
                        if (characterObjects.Count == 0)
                        {
                            SetCharacterPrimaryImage(theCharacter);
                        }
                        RefreshCharacterObjects();
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Tells the adapter which mode it is in and rebuilds the list. Show-all always hides the
        /// add button. The empty label appears only in show-all mode with no entries; unchecked,
        /// the list stays visible even when empty.
        /// </summary>
        private void chkShowAllAttachments_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            rlAttachments.RequestFocus();
            characterAttachmentsListAdapter.ShowingAll = e.IsChecked;            
            RefreshCharacterObjects();
            characterAttachmentsListAdapter.NotifyDataSetChanged();

            if (chkShowAllAttachments.Checked && characterObjects.Count == 0)
            {
                lstAttachments.Visibility = ViewStates.Gone;
                lblNoAttachments.Visibility = ViewStates.Visible;
                cmdAddAttachment.Visibility = ViewStates.Invisible;
            }
            else if (chkShowAllAttachments.Checked)
            {
                lstAttachments.Visibility = ViewStates.Visible;
                lblNoAttachments.Visibility = ViewStates.Gone;
                cmdAddAttachment.Visibility = ViewStates.Invisible;
            }
            else if (chkShowAllAttachments.Checked == false)
            {
                lstAttachments.Visibility = ViewStates.Visible;
                lblNoAttachments.Visibility = ViewStates.Gone;
                cmdAddAttachment.Visibility = ViewStates.Visible;
            }
            
            // After 200 ms the scroll view jumps to its bottom, once the attachments section has
            // had time to resize.
            Handler handler = new Handler();
            Action myAction = () => 
            {
                scrScrollView.FullScroll(FocusSearchDirection.Down);
            };
            handler.PostDelayed(myAction, 200);
        }

        /// <summary>
        /// Only shows a short toast.
        /// </summary>
        private void imgCharacter_Click(object sender, EventArgs e)
        {
            Toast.MakeText(thisContext, "Go to Attachments", ToastLength.Short).Show();
        }

        /// <summary>
        /// Maps the displayed text to a stored code: "Unknown" to U, "Male" to M, "Female" to F.
        /// Any other text leaves Gender unchanged but still saves, and a null Character skips
        /// everything.
        /// </summary>
        private void gender_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;

            Character theCharacter = Character;
            if (theCharacter == null)
            {
                return;
            }
            
            if (spinner.GetItemAtPosition(e.Position).ToString() == "Unknown")
            {
                theCharacter.Gender = "U";
            }
            else if (spinner.GetItemAtPosition(e.Position).ToString() == "Male")
            {
                theCharacter.Gender = "M";
            }
            else if (spinner.GetItemAtPosition(e.Position).ToString() == "Female")
            {
                theCharacter.Gender = "F";
            }
            
            theCharacter.Save();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Database.Sqlite;
using Android.Support.V4.Widget;

using Java.Sql;
using Java.IO;

using Mono.Data.Sqlite;
using System.Data;

namespace RensaVan
{
	/// <summary>
	/// Character card screen. Edits save when a field loses focus, so every path that leaves the
	/// current character first calls ForceFocusChangeOnEditTextWithFocus. Horizontal flings step
	/// between characters.
	/// </summary>
	public class CharactersFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, Android.Views.GestureDetector.IOnGestureListener
	{
		Context thisContext;

		String photoPath = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).ToString();

		ProjectActionBarActivity myActionBarActivity;  // The ActionBarActivity that contains this CharactersFragment

		Screenplay screenplay;  // The Screenplay contained in myActionBarActivity

		RelativeLayout llMainCard;   // A card containing all the character info -- created in CharactersFragment.axml
		RelativeLayout llNoCharacters; // A layout used when there are no characters -- created in CharactersFragment.axml

		ImageButton cmdDelete;           // Delete the currently displayed character -- created in CharactersFragment.axml
		ImageButton cmdAdvice;           // Display advice -- created in CharactersFragment.axml
		ImageButton cmdView;             // Show the list of characters, or toggle back to the normal view -- created in CharactersFragment.axml
		ImageButton cmdAdd;              // Add a new character -- created in CharactersFragment.axml
		Button cmdPrevious;          // Move to the previous character -- created in CharactersFragment.axml
		Button cmdNext;              // Move to the next character -- created in CharactersFragment.axml

		ListView lstCharacters;          // A list of all the characters as a menu

		List<Character> characters = new List<Character>();  // Array of all of the characters in this screenplay
		List<CharacterObject> characterObjects = new List<CharacterObject>(); // Array of the attachments for this character

		ImageButton imgCharacter;        // Character photo -- created in CharactersFragment.axml
		RelativeLayout rlCharacterNameSection;  // A section of the card containing the edit text describing the character name -- created in CharactersFragment.axml

		// The contents of the character card

		EditText tfName;                  // Character name -- created in CharactersFragment.axml
		Spinner spGender;                 // Character gender -- created in CharactersFragment.axml
		EditText tfAge;                   // Character age -- created in CharactersFragment.axml
		EditText tfDescription;           // Character description -- created in CharactersFragment.axml
		EditText tfNotes;                 // Notes on the character -- created in CharactersFragment.axml
		EditText tfWants;                 // What does the character want -- created in CharactersFragment.axml
		EditText tfNeeds;                 // What does the character need (that he doesn't know) -- created in CharactersFragment.axml
		EditText tfFirstFix;              // First fix needed for this character -- created in CharactersFragment.axml
		EditText tfFirstFixNotes;         // First fix notes -- created in CharactersFragment.axml
		EditText tfSecondFix;             // Second fix needed for this character -- created in CharactersFragment.axml
		EditText tfSecondFixNotes;        // Second fix notes -- created in CharactersFragment.axml
		EditText tfThirdFix;              // Third fix needed for this character -- created in CharactersFragment.axml
		EditText tfThirdFixNotes;         // Third fix notes -- created in CharactersFragment.axml
		EditText tfFourthFix;             // Fourth fix needed for this character -- created in CharactersFragment.axml
		EditText tfFourthFixNotes;        // Fourth fix notes -- created in CharactersFragment.axml
		EditText tfFifthFix;              // Fifth fix needed for this character -- created in CharactersFragment.axml
		EditText tfFifthFixNotes;         // Fifth fix notes -- created in CharactersFragment.axml
		EditText tfSixthFix;              // Sixth fix needed for this character -- created in CharactersFragment.axml
		EditText tfSixthFixNotes;         // Sixth fix notes -- created in CharactersFragment.axml

		ScrollView scrScrollView;  // A scrollview for the whole character card

		// Text labels for the attributes

		TextView lblName;                // Text label for name field -- created in CharactersFragment.axml
		TextView lblNotes;               // Text label for notes field -- created in CharactersFragment.axml

		// Image section

		CheckBox chkShowAllAttachments;   // A checkbox for showing all attachments or just character attachments -- created in CharactersFragment.axml
		ImageButton cmdAddAttachment;     // Add an attachment (on the tfName edit text) -- created in CharactersFragment.axml
		ListView lstAttachments;          // A list of attachments

		int mShortAnimationDuration;  // Duration for short animations (cross-fade, etc)
		int mLongAnimationDuration;   // Duration for long animations (cross-fade, etc)

		CharacterAttachmentsListAdapter characterAttachmentsListAdapter; // An adapter to the attachment list
		CharactersListAdapter charactersListAdapter;  // Adapter to the character list

		int viewingCharacterID;               // ID for the character that we are viewing

		bool currentCharacterChanged;         // Set to true when we move to a new character -- so we know to save the current character

		private GestureDetector _gestureDetector;

		/// <summary>
		/// Toggled only by cmdView_Click and reset to 0 by lstCharacters_ItemClick. It decides
		/// whether cmdView shows the list or returns to the card.
		/// </summary>
		int viewingMode;  // 0 if viewing the character card, 1 if viewing the character list

		View thisView;   // The basic view used for this fragment

		UtilityFunctions _utilityFunctions;

		Java.IO.File _file;
		Java.IO.File _dir;

		/// <summary>
		/// Both picker actions start their activity with request code 1, so OnActivityResult reads
		/// this field, not the request code, to tell camera from gallery.
		/// </summary>
		int _imageCaptureMethod;  // 1=camera, 2=attach from gallery

		PopupWindow picker;

		public static global::Android.Graphics.Bitmap _bitmap;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The inflater's container supplies the context used later for dialogs, popups,
			// broadcasts and the media scan.
			thisContext = container.Context;

			thisView = inflater.Inflate(Resource.Layout.CharactersFragment, container, false);

			mShortAnimationDuration = Resources.GetInteger (Android.Resource.Integer.ConfigShortAnimTime);

			// Retrieve and cache the system's default "long" animation time.
			mLongAnimationDuration = Resources.GetInteger (Android.Resource.Integer.ConfigLongAnimTime);

			_utilityFunctions = new UtilityFunctions ();

			return thisView;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			llMainCard = view.FindViewById<RelativeLayout> (Resource.Id.llMainCard);
			// Touches on the card feed the gesture detector, so a fling anywhere on the card can
			// change character.
			llMainCard.SetOnTouchListener (this);

			// Set the llNoCharacters pastel card color
			llNoCharacters = view.FindViewById<RelativeLayout> (Resource.Id.llNoCharacters);
			GradientDrawable drawable = (GradientDrawable)llNoCharacters.Background;
			drawable.SetColor (Resources.GetColor(Resource.Color.my_list_background));

			scrScrollView = view.FindViewById<ScrollView> (Resource.Id.scrvCharacterScrollView);

			rlCharacterNameSection = view.FindViewById<RelativeLayout> (Resource.Id.llCharacterNameSection);

			lstCharacters = view.FindViewById<ListView> (Resource.Id.lstMain);
			lstCharacters.ItemClick += lstCharacters_ItemClick;
			// The list starts hidden; cmdView_Click shows it and gives it an adapter only on
			// demand.
			lstCharacters.Visibility = ViewStates.Gone;

			lblName = view.FindViewById<TextView> (Resource.Id.tvClick1);
			lblName.SetOnTouchListener (this);

			lblNotes = view.FindViewById<TextView> (Resource.Id.tvClick9);
			lblNotes.SetOnTouchListener (this);

			cmdDelete = view.FindViewById<ImageButton> (Resource.Id.cmdDelete);
			cmdDelete.Click += cmdDelete_Click;

			cmdAdvice = view.FindViewById<ImageButton> (Resource.Id.cmdAdvice);
			cmdAdvice.Click += cmdAdvice_Click;

			cmdView = view.FindViewById<ImageButton> (Resource.Id.cmdView);
			cmdView.Click += cmdView_Click;

			cmdAdd = view.FindViewById<ImageButton> (Resource.Id.cmdAdd);
			cmdAdd.Click += cmdAdd_Click;

			cmdPrevious = view.FindViewById<Button> (Resource.Id.cmdPrevious);
			cmdNext = view.FindViewById<Button> (Resource.Id.cmdNext);

			// Handle the Previous button
			cmdPrevious.Click += cmdPrevious_Click;

			// Handle the Next button
			cmdNext.Click += cmdNext_Click;

			// Character image
			imgCharacter = view.FindViewById<ImageButton> (Resource.Id.imgObject1);
			imgCharacter.Click += imgCharacter_Click;

			spGender = view.FindViewById<Spinner> (Resource.Id.tfGender);
			spGender.ItemSelected += gender_ItemSelected;

			var adapter = ArrayAdapter.CreateFromResource (
				thisContext, Resource.Array.sectionTypes, Resource.Layout.SpinnerLayout);

			adapter.SetDropDownViewResource (Android.Resource.Layout.SimpleSpinnerDropDownItem);
			spGender.Adapter = adapter;

			tfName = view.FindViewById<EditText> (Resource.Id.tfName);
			tfName.FocusChange += EditText_FocusChange;

			tfAge = view.FindViewById<EditText> (Resource.Id.tfAge);
			tfAge.FocusChange += EditText_FocusChange;

			tfDescription = view.FindViewById<EditText> (Resource.Id.tfDescription);
			tfDescription.FocusChange += EditText_FocusChange;

			tfNotes = view.FindViewById<EditText> (Resource.Id.tfNotes);
			tfNotes.FocusChange += EditText_FocusChange;

			tfWants = view.FindViewById<EditText> (Resource.Id.tfWants);
			tfWants.FocusChange += EditText_FocusChange;

			tfNeeds = view.FindViewById<EditText> (Resource.Id.tfNeeds);
			tfNeeds.FocusChange += EditText_FocusChange;

			tfFirstFix = view.FindViewById<EditText> (Resource.Id.tfFirstFix);
			tfFirstFix.FocusChange += EditText_FocusChange;

			tfFirstFixNotes = view.FindViewById<EditText> (Resource.Id.tfFirstFixNotes);
			tfFirstFixNotes.FocusChange += EditText_FocusChange;

			tfSecondFix = view.FindViewById<EditText> (Resource.Id.tfSecondFix);
			tfSecondFix.FocusChange += EditText_FocusChange;

			tfSecondFixNotes = view.FindViewById<EditText> (Resource.Id.tfSecondFixNotes);
			tfSecondFixNotes.FocusChange += EditText_FocusChange;

			tfThirdFix = view.FindViewById<EditText> (Resource.Id.tfThirdFix);
			tfThirdFix.FocusChange += EditText_FocusChange;

			tfThirdFixNotes = view.FindViewById<EditText> (Resource.Id.tfThirdFixNotes);
			tfThirdFixNotes.FocusChange += EditText_FocusChange;

			tfFourthFix = view.FindViewById<EditText> (Resource.Id.tfFourthFix);
			tfFourthFix.FocusChange += EditText_FocusChange;

			tfFourthFixNotes = view.FindViewById<EditText> (Resource.Id.tfFourthFixNotes);
			tfFourthFixNotes.FocusChange += EditText_FocusChange;

			tfFifthFix = view.FindViewById<EditText> (Resource.Id.tfFifthFix);
			tfFifthFix.FocusChange += EditText_FocusChange;

			tfFifthFixNotes = view.FindViewById<EditText> (Resource.Id.tfFifthFixNotes);
			tfFifthFixNotes.FocusChange += EditText_FocusChange;

			tfSixthFix = view.FindViewById<EditText> (Resource.Id.tfSixthFix);
			tfSixthFix.FocusChange += EditText_FocusChange;

			tfSixthFixNotes = view.FindViewById<EditText> (Resource.Id.tfSixthFixNotes);
			tfSixthFixNotes.FocusChange += EditText_FocusChange;

			chkShowAllAttachments = view.FindViewById<CheckBox> (Resource.Id.chkShowAllAttachments);
			chkShowAllAttachments.CheckedChange += chkShowAllAttachments_CheckedChange;

			cmdAddAttachment = view.FindViewById<ImageButton> (Resource.Id.cmdAddAttachment);
			cmdAddAttachment.Click += cmdAddAttachment_Click;

			lstAttachments = view.FindViewById<ListView> (Resource.Id.lstAttachments);
			lstAttachments.SetOnTouchListener (this);

			// Now go setup the Attachments section
			characterObjects.Clear ();
			// The adapter holds this same list instance, so RefreshCharacterObjects clears and
			// refills it in place rather than replacing it.
			characterAttachmentsListAdapter = new CharacterAttachmentsListAdapter (Activity, this, characterObjects);
			lstAttachments.Adapter = characterAttachmentsListAdapter;
			lstAttachments.ItemClick += lstAttachments_ItemClick;

			// Now go setup the Characters table
			myActionBarActivity = (ProjectActionBarActivity)Activity;

			screenplay = new Screenplay ();
			screenplay.InitWithDatabase(myActionBarActivity.db);

			characters.Clear();
			SqliteCommand cmd;
			// Sorting by name sets the order that Next, Previous and the list all use. Edits to a
			// name re-sort the in-memory list to keep this order.
			cmd = new SqliteCommand("SELECT CharacterID FROM Character ORDER BY CharacterName", myActionBarActivity.db);
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader reader = cmd.ExecuteReader();

				// Walk through the database
				while (reader.Read())
				{ 
					Character character = new Character();
					character.InitWithID (Convert.ToInt32(reader ["CharacterID"]), myActionBarActivity.db);
					characters.Add (character);
				}
				reader.Close ();
				reader.Dispose ();
				SqliteCommand settingCmd = new SqliteCommand("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleCharacterID'", myActionBarActivity.db);
				// A missing row or null value converts to 0, which is treated below as "no
				// character remembered".
				viewingCharacterID = Convert.ToInt32(settingCmd.ExecuteScalar());
				settingCmd.Dispose();
				// With nothing remembered, open on the first character by name and store that
				// choice, so the next visit resumes on it.
				if ((viewingCharacterID == 0) && (characters.Count > 0)) {
					Character firstCharacter = characters [0];
					viewingCharacterID = firstCharacter.CharacterID;
					// Update the LastVisibleCharacterID
					SqliteCommand cmd2 = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleCharacterID'", myActionBarActivity.db);
					cmd2.Parameters.Add ("@SettingValue", DbType.String);
					cmd2.Parameters ["@SettingValue"].Value = viewingCharacterID.ToString ();
					cmd2.ExecuteNonQuery ();
					cmd2.Dispose ();
				}
				// A stored ID above 0 is shown even if that character is not in the list;
				// FillCardForCurrentlyViewingCharacter then hides the card.
				if (viewingCharacterID > 0) {
					FillCardForCurrentlyViewingCharacter ();
					llNoCharacters.Visibility = ViewStates.Gone;
					cmdView.Visibility = ViewStates.Visible;
					cmdDelete.Visibility = ViewStates.Visible;
				} else if (characters.Count == 0) {
					llMainCard.Visibility = ViewStates.Gone;
					cmdNext.Visibility = ViewStates.Gone;
					cmdPrevious.Visibility = ViewStates.Gone;
					llNoCharacters.Visibility = ViewStates.Visible;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
				}
			}
			catch (System.Exception ex)
			{
				System.Console.Write(ex.Message);
			}
			finally 
			{
				cmd.Dispose (); 
			}

			_gestureDetector = new Android.Views.GestureDetector (this);
		}

		private void lstCharacters_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			lstCharacters.Visibility = ViewStates.Gone;
			scrScrollView.Visibility = ViewStates.Visible;
			rlCharacterNameSection.Visibility = ViewStates.Visible;

			cmdView.SetImageResource (Resource.Drawable.view_icon);  // The all icon

			// Picking from the list leaves list mode, so its adapter is released; cmdView_Click
			// builds a fresh one next time.
			lstCharacters.Adapter = null;
			charactersListAdapter = null;

			viewingMode = 0;

			// The position indexes characters directly because the list adapter was built from
			// this same list in the same order.
			var thisChar = characters [e.Position];
			viewingCharacterID = thisChar.CharacterID;
			FillCardForCurrentlyViewingCharacter ();
		}

		/// <summary>
		/// Sends a lost-focus event for whichever field holds focus, so its pending text is saved
		/// before the character changes. Only one view can hold focus, so the first match returns.
		/// </summary>
		private void ForceFocusChangeOnEditTextWithFocus() {
			if (tfName.HasFocus) {
				EditText_FocusChange (tfName, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfDescription.HasFocus) {
				EditText_FocusChange (tfDescription, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfAge.HasFocus) {
				EditText_FocusChange (tfAge, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfNotes.HasFocus) {
				EditText_FocusChange (tfNotes, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfNeeds.HasFocus) {
				EditText_FocusChange (tfNeeds, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfWants.HasFocus) {
				EditText_FocusChange (tfWants, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfFirstFix.HasFocus) {
				EditText_FocusChange (tfFirstFix, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfFirstFixNotes.HasFocus) {
				EditText_FocusChange (tfFirstFixNotes, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfSecondFix.HasFocus) {
				EditText_FocusChange (tfSecondFix, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfSecondFixNotes.HasFocus) {
				EditText_FocusChange (tfSecondFixNotes, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfThirdFix.HasFocus) {
				EditText_FocusChange (tfThirdFix, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfThirdFixNotes.HasFocus) {
				EditText_FocusChange (tfThirdFixNotes, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfFourthFix.HasFocus) {
				EditText_FocusChange (tfFourthFix, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfFourthFixNotes.HasFocus) {
				EditText_FocusChange (tfFourthFixNotes, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfFifthFix.HasFocus) {
				EditText_FocusChange (tfFifthFix, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfFifthFixNotes.HasFocus) {
				EditText_FocusChange (tfFifthFixNotes, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfSixthFix.HasFocus) {
				EditText_FocusChange (tfSixthFix, new View.FocusChangeEventArgs (false));
				return;
			}

			if (tfSixthFixNotes.HasFocus) {
				EditText_FocusChange (tfSixthFixNotes, new View.FocusChangeEventArgs (false));
				return;
			}
		}

		private void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// Saving happens only when a field loses focus; gaining focus is ignored.
			if (e.HasFocus == false) {
				var character = CharacterForCurrentlyViewingCharacterID ();
				if (character == null) return;

				if (sender == tfName) {
					// Names compare without case because they are stored in upper case. Changing
					// only the case of a name is therefore not a change.
					if (String.Compare (character.CharacterName.ToUpper (), tfName.Text.ToString ().ToUpper ()) == 0) { // No Change
						return;
					}
					// Check and see if the name already exists
					foreach (Character listCharacter in characters) {
						// The character's own entry is skipped, so keeping its current name is
						// never reported as a duplicate.
						if (String.Compare (listCharacter.CharacterName.ToUpper (), tfName.Text.ToString ().ToUpper ()) == 0 && character.CharacterID != listCharacter.CharacterID) {
							// Okay, error, it already exists, so fix it and abort save
							AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
							builder.SetTitle (tfName.Text.ToString ().ToUpper () + " has already been used.");
							builder.SetNegativeButton ("OK", CancelClicked);
							builder.Show ();
							// The field goes back to the stored name, and nothing is saved for
							// this event.
							tfName.Text = character.CharacterName;
							return;
						}
					}
					// Write the upper-case form back to the field so it shows what was stored.
					character.CharacterName = tfName.Text.ToUpper ();
					tfName.Text = character.CharacterName;
					character.Save ();

					// A renamed character may move in the sort order. Refilling the card resets
					// Next and Previous for its new position.
					SortCharactersByName comparer = new SortCharactersByName ();
					characters.Sort (comparer);
					FillCardForCurrentlyViewingCharacter ();
				}
				if (sender == tfAge) {
					// Each field returns early when its text is unchanged, so the shared Save
					// below runs only for a real edit.
					if (String.Compare (character.Age, tfAge.Text.ToString ()) == 0) {
						return;
					}
					character.Age = tfAge.Text;
				}
				if (sender == tfDescription) {
					if (String.Compare (character.Description, tfDescription.Text.ToString ()) == 0) {
						return;
					}
					character.Description = tfDescription.Text;
				}
				if (sender == tfNotes) {
					if (String.Compare (character.Notes, tfNotes.Text.ToString ()) == 0) {
						return;
					}
					character.Notes = tfNotes.Text;
				}
				if (sender == tfWants) {
					if (String.Compare (character.Wants, tfWants.Text.ToString ()) == 0) {
						return;
					}
					character.Wants = tfWants.Text;
				}
				if (sender == tfNeeds) {
					if (String.Compare (character.Needs, tfNeeds.Text.ToString ()) == 0) {
						return;
					}
					character.Needs = tfNeeds.Text;
				}
				if (sender == tfFirstFix) {
					if (String.Compare (character.NeedsFixing1, tfFirstFix.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing1 = tfFirstFix.Text;
				}
				if (sender == tfFirstFixNotes) {
					if (String.Compare (character.NeedsFixing1Notes, tfFirstFixNotes.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing1Notes = tfFirstFixNotes.Text;
				}
				if (sender == tfSecondFix) {
					if (String.Compare (character.NeedsFixing2, tfSecondFix.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing2 = tfSecondFix.Text;
				}
				if (sender == tfSecondFixNotes) {
					if (String.Compare (character.NeedsFixing2Notes, tfSecondFixNotes.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing2Notes = tfSecondFixNotes.Text;
				}
				if (sender == tfThirdFix) {
					if (String.Compare (character.NeedsFixing3, tfThirdFix.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing3 = tfThirdFix.Text;
				}
				if (sender == tfThirdFixNotes) {
					if (String.Compare (character.NeedsFixing3Notes, tfThirdFixNotes.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing3Notes = tfThirdFixNotes.Text;
				}
				if (sender == tfFourthFix) {
					if (String.Compare (character.NeedsFixing4, tfFourthFix.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing4 = tfFourthFix.Text;
				}
				if (sender == tfFourthFixNotes) {
					if (String.Compare (character.NeedsFixing4Notes, tfFourthFixNotes.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing4Notes = tfFourthFixNotes.Text;
				}
				if (sender == tfFifthFix) {
					if (String.Compare (character.NeedsFixing5, tfFifthFix.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing5 = tfFifthFix.Text;
				}
				if (sender == tfFifthFixNotes) {
					if (String.Compare (character.NeedsFixing5Notes, tfFifthFixNotes.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing5Notes = tfFifthFixNotes.Text;
				}
				if (sender == tfSixthFix) {
					if (String.Compare (character.NeedsFixing6, tfSixthFix.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing6 = tfSixthFix.Text;
				}
				if (sender == tfSixthFixNotes) {
					if (String.Compare (character.NeedsFixing6Notes, tfSixthFixNotes.Text.ToString ()) == 0) {
						return;
					}
					character.NeedsFixing6Notes = tfSixthFixNotes.Text;
				}

				// If any of the above changed then we save them
				character.Save ();
			}
		}

		private void lstAttachments_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// The position indexes characterObjects because the attachments adapter wraps this
			// same list.
			CharacterObject thisCharacterObject = characterObjects [e.Position];

			if (chkShowAllAttachments.Checked == true) {
				// When showing all attachments, the item will remain enclosed in a checkbox

				// Toggle the checked state
				if (thisCharacterObject.CharacterObjectID > 0) {
					// It's already checked -- so it's a join table -- so uncheck it by removing from the join table
					thisCharacterObject.Delete ();

					// If this was the primary display object, then remove that specification
					if (thisCharacterObject.PrimaryDisplayFlag == 1) {
						var character = CharacterForCurrentlyViewingCharacterID ();
						// The primary picture was just unlinked, so the card image is recomputed
						// from what remains.
						SetCharacterPrimaryImage (character);
					}

					// Uncheck it
					thisCharacterObject.CharacterObjectID = 0;

				} else {
					// It's not checked -- so add it to the join table
					thisCharacterObject.InsertIntoDatabase(myActionBarActivity.db);
				}
			} else {
				// When not showing all attachments, then we check the item, and we uncheck all the others
				// There doesn't seem to be a way to have it chosen, and still show the items enclosed in a checkbox, so we show it not enclosed there
				var character = CharacterForCurrentlyViewingCharacterID ();

				// At most one object carries the primary flag, so the loop clears the first one it
				// finds and stops.
				foreach (CharacterObject cObject in characterObjects) {
					// When it is the primary display flag, then clear content from it -- there is only one, so we can break here as soon as we find it
					if (cObject.PrimaryDisplayFlag == 1) {
						cObject.PrimaryDisplayFlag = 0;
						cObject.Save ();
						break;
					}
				}

				// Now set the Primary Display Flag on the one they just clicked
				thisCharacterObject.PrimaryDisplayFlag = 1;
				thisCharacterObject.Save ();

				SetCharacterPrimaryImage (character);
			}

			// The list redraws so the check marks or primary highlight match the changes just
			// made.
			characterAttachmentsListAdapter.NotifyDataSetChanged ();
		}

		private void cmdAddAttachment_Click(object sender, System.EventArgs e)
		{
			picker = new PopupWindow(thisContext);
			View contentView = ((LayoutInflater)thisContext.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.Window_AttachImageActions, null);

			picker.ContentView = contentView;

			// Specify the picker popup window width
			picker.Width = 300;
			// Specify the picker popup window height
			picker.Height = 350;
			picker.Focusable = true;

			int[] location = new int[2];
			Android.Graphics.Point point = new Android.Graphics.Point ();
			cmdAddAttachment.GetLocationOnScreen (location);
			point.X = location[0] - 300;  // Equivalent to negative right margin
			point.Y = location[1] - 400;    // Equivalent to top margin

			// Now, let's set the on-click listener for the "Remove image action"
			var removeImageAction = contentView.FindViewById<Button>(Resource.Id.cmdRemoveAttachment);
			removeImageAction.Click += (object s, System.EventArgs args) =>
			{
				picker.Dismiss();
			};

			// Now, let's set the on-click listener for the "Take photo action"
			var takePhotoAction = contentView.FindViewById<Button>(Resource.Id.cmdTakePhoto);
			takePhotoAction.Click += (object s, System.EventArgs args) =>
			{
				_imageCaptureMethod = 1;

				_utilityFunctions.CreateDirectoryForPictures(); // Make sure the directory to put the image in is available

				Android.Content.Intent intent = new Android.Content.Intent(global::Android.Provider.MediaStore.ActionImageCapture);
				_dir = new File(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures), "RensaVan");

				// A GUID file name keeps each capture from overwriting an earlier photo.
				_file = new File(_dir, String.Format("Photo_{0}.jpg", Guid.NewGuid()));

				// Indicate where you want the photo located
				intent.PutExtra(global::Android.Provider.MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(_file));
				try
				{
					StartActivityForResult(intent, 1);
				}
				catch (System.Exception)
				{
				}

				picker.Dismiss();
			};

			// Now, let's set the on-click listener for the "Attach photo action"
			var attachPhotoAction = contentView.FindViewById<Button>(Resource.Id.cmdAttachPhoto);
			attachPhotoAction.Click += (object s, System.EventArgs args) =>
			{
				_imageCaptureMethod = 2;

				Android.Content.Intent intent = new Android.Content.Intent();
				intent.SetType("image/*");
				intent.SetAction(global::Android.Content.Intent.ActionGetContent);

				// A chooser lets the user pick which gallery or file app supplies the image.
				StartActivityForResult(
					Intent.CreateChooser(intent, "Select Photo"), 1);

				picker.Dismiss();
			};

			// Now, let's set the on-click listener for the "View photo action"
			var viewPhotoAction = contentView.FindViewById<Button>(Resource.Id.cmdView);
			viewPhotoAction.Visibility = ViewStates.Gone;
			viewPhotoAction.Click += (object s, System.EventArgs args) =>
			{
			};

			picker.ShowAtLocation(thisView, GravityFlags.NoGravity, point.X, point.Y);
		}

		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// -1 is Activity Result.Ok. A cancelled capture or pick adds nothing.
			if (resultCode == -1)
			{
				switch (_imageCaptureMethod) {
				case 1:
					// The media scan makes the new photo visible to the gallery and other apps.
					Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);

					// _file is set only by the camera action.
					if (_file != null) {

						global::Android.Net.Uri contentUri = global::Android.Net.Uri.FromFile (_file);
						mediaScanIntent.SetData (contentUri);
						thisContext.SendBroadcast (mediaScanIntent);
						System.GC.Collect ();

						// Next we need to set up the Attached Image
						AttachedObject thisAttachedObject = new AttachedObject ();
						// The attachment is created at screenplay level first, and its generated
						// ID then links it to the character through CharacterObject.
						thisAttachedObject.ScreenplayID = screenplay.ScreenplayID;
						thisAttachedObject.ObjectType = 1;  // Picture
						thisAttachedObject.FileName = _file.Path;
						thisAttachedObject.InsertIntoDatabase (myActionBarActivity.db);

						// Assumes a character is on screen, which holds whenever the
						// add-attachment button is reachable on the card.
						var character = CharacterForCurrentlyViewingCharacterID ();

						var newCharacterObject = new CharacterObject ();
						newCharacterObject.CharacterID = character.CharacterID;
						newCharacterObject.AttachedObjectID = thisAttachedObject.AttachedObjectID;
						newCharacterObject.InsertIntoDatabase (myActionBarActivity.db);

						RefreshCharacterObjects ();
					}
					break;
				case 2:
					// The gallery returns a content URI. It is turned into a file path before
					// being stored.
					global::Android.Net.Uri uri = data.Data;

					// Next we need to set up the Attached Image
					AttachedObject thisAttachedObject1 = new AttachedObject ();
					thisAttachedObject1.ScreenplayID = screenplay.ScreenplayID;
					thisAttachedObject1.ObjectType = 1;  // Picture
					thisAttachedObject1.FileName = _utilityFunctions.GetPathToImage(uri, thisContext);
					thisAttachedObject1.InsertIntoDatabase(myActionBarActivity.db);

					var character1 = CharacterForCurrentlyViewingCharacterID ();

					var newCharacterObject1 = new CharacterObject ();
					newCharacterObject1.CharacterID = character1.CharacterID;
					newCharacterObject1.AttachedObjectID = thisAttachedObject1.AttachedObjectID;
					newCharacterObject1.InsertIntoDatabase (myActionBarActivity.db);

					RefreshCharacterObjects ();
					break;
				}
			}
		}

		private void chkShowAllAttachments_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// The adapter's flag is set before the refresh so it draws the rebuilt list in the new
			// mode.
			characterAttachmentsListAdapter.ShowingAll = e.IsChecked;
			RefreshCharacterObjects ();
			characterAttachmentsListAdapter.NotifyDataSetChanged ();
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		public override void OnStop()
		{
			base.OnStop();
		}

		// OnTouchListener implementation
		public bool OnTouch (View v, MotionEvent e)
		{
			// Each touch first goes to the gesture detector so flings are seen even on views that
			// scroll.
			_gestureDetector.OnTouchEvent (e);
			// Allow scroll events in the list view
			if (e.Action == MotionEventActions.Down) {
				// While a finger is down the parent may not intercept, so the list or card keeps
				// the drag. Lifting the finger hands control back.
				v.Parent.RequestDisallowInterceptTouchEvent (true);
			}
			if (e.Action == MotionEventActions.Up) {
				v.Parent.RequestDisallowInterceptTouchEvent (false);
			}
			// If you return false from this event, you will lose part of the drag motion
			v.OnTouchEvent (e);
			// The event is handled here and also passed to the view itself, so the view still
			// scrolls and clicks.
			return true;
		}

		// OnGestureListener implementation
		public bool OnDown(MotionEvent e) { return false; }
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) {
			// Velocity is in pixels per second. A right-to-left swipe faster than 500 goes to the
			// next character; the reverse goes to the previous one.
			if (velocityX < -500) {
				// Button visibility marks the ends of the list, so a fling past the first or last
				// character does nothing.
				if (cmdNext.Visibility == ViewStates.Visible) {
					cmdNext_Click (this, new EventArgs ());
					return true;
				}
			}
			if (velocityX > 500) {
				if (cmdPrevious.Visibility == ViewStates.Visible) {
					cmdPrevious_Click (this, new EventArgs ());
					return true;
				}
			}
			return false;
		}

		public void OnLongPress(MotionEvent e) { }
		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return false; }
		public void OnShowPress(MotionEvent e) { }
		public bool OnSingleTapUp(MotionEvent e) { return true; }
		// End of OnGestureListener implementation

		private void CancelClicked(object sender, DialogClickEventArgs e)
		{
			((Dialog) sender).Dismiss ();
		}

		/// <summary>
		/// Rebuilds characterObjects from the join table for the viewing character. With "show
		/// all", it then appends an unsaved entry with ID 0 for every attachment not yet linked.
		/// </summary>
		private void RefreshCharacterObjects()
		{
			characterObjects.Clear ();

			Character character = CharacterForCurrentlyViewingCharacterID ();

			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT CharacterObjectID FROM CharacterObject WHERE CharacterID = @CharacterID", myActionBarActivity.db);
			cmd.Parameters.Add("@CharacterID", DbType.Int32);
			cmd.Parameters["@CharacterID"].Value = character.CharacterID;
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader reader = cmd.ExecuteReader();

				// Walk through the database
				while (reader.Read())
				{ 
					CharacterObject thisCharacterObject = new CharacterObject();
					thisCharacterObject.InitWithID (Convert.ToInt32(reader ["CharacterObjectID"]), myActionBarActivity.db);
					characterObjects.Add (thisCharacterObject);
				}
				reader.Close ();
				reader.Dispose ();
			}
			catch (Exception) {    
			} finally {
				cmd.Dispose();
			}

			// Each attached object is checked against the linked rows, so the work grows with
			// attachments times links.
			if (chkShowAllAttachments.Checked == true) {
				// Add all items that exist in AttachedObject, but don't exist among those currently in CharacterObject
				cmd = new SqliteCommand ("SELECT AttachedObjectID FROM AttachedObject", myActionBarActivity.db);
				try {
					SqliteDataReader reader = cmd.ExecuteReader ();

					// Walk through the database
					while (reader.Read ()) {
						int attachedObjectID = Convert.ToInt32 (reader ["AttachedObjectID"]);
						AttachedObject thisAttachedObject = new AttachedObject ();
						thisAttachedObject.InitWithID (attachedObjectID, myActionBarActivity.db);
						bool found = false;
						foreach (CharacterObject characterObject in characterObjects) {
							if (characterObject.AttachedObjectID == attachedObjectID) {
								found = true;
								break;
							}
						}
						if (found == false) {
							// Not found, so add an unattached character object to the list
							CharacterObject thisCharacterObject = new CharacterObject ();
							thisCharacterObject.CharacterID = character.CharacterID;
							thisCharacterObject.AttachedObjectID = attachedObjectID;
							thisCharacterObject.Description = thisAttachedObject.TextDescription;
							// These entries are not in the database until tapped. The database
							// reference lets InsertIntoDatabase work later.
							thisCharacterObject.database = myActionBarActivity.db;
							characterObjects.Add (thisCharacterObject);
						}
					}
					reader.Close ();
					reader.Dispose ();
				} catch (Exception) {
				} finally {
					cmd.Dispose ();
				}
			}

			characterAttachmentsListAdapter.NotifyDataSetChanged ();
		}

		// Gets the character (if any) for the currently viewing character ID.  If no ID, the returns null
		private Character CharacterForCurrentlyViewingCharacterID() {
			// Returns null when viewingCharacterID is 0 or no longer in the list. Callers check
			// for that before using fields.
			foreach (Character temp in characters) {
				if (temp.CharacterID == viewingCharacterID) {
					return temp;
				}
			}
			return null;
		}

		// Fills the current frame with the current character information
		private void FillCardForCurrentlyViewingCharacter()
		{
			// Reset the card background color
			GradientDrawable drawable = (GradientDrawable)llMainCard.Background;
			drawable.SetColor (Resources.GetColor(Resource.Color.my_list_background));
			// Both buttons are hidden first and shown again below only when the position allows
			// it.
			cmdPrevious.Visibility = ViewStates.Invisible;
			drawable = (GradientDrawable)cmdPrevious.Background;
			drawable.SetColor (Resources.GetColor(Resource.Color.my_list_background));
			cmdNext.Visibility = ViewStates.Invisible;
			drawable = (GradientDrawable)cmdNext.Background;
			drawable.SetColor (Resources.GetColor(Resource.Color.my_list_background));

			Character theCharacter = CharacterForCurrentlyViewingCharacterID ();

			// The card is left invisible with no character, and the last-visible setting is not
			// touched.
			if (theCharacter == null) {
				llMainCard.Visibility = ViewStates.Invisible;
				return;
			}

			// Field text is set in a posted action on the UI thread. The lines after this block
			// run first.
			this.thisView.Post (() => {
				this.tfName.Text = theCharacter.CharacterName;

				// Set the gender dropbox

				this.spGender.SetSelection (theCharacter.GenderIndex);
				this.tfAge.Text = theCharacter.Age.ToString ();

				// Get attachment from attachment character join file for this character
				SetCharacterPrimaryImage (theCharacter);

				this.tfDescription.Text = theCharacter.Description;
				this.tfNotes.Text = theCharacter.Notes;
				this.tfWants.Text = theCharacter.Wants;
				this.tfNeeds.Text = theCharacter.Needs;
				this.tfFirstFix.Text = theCharacter.NeedsFixing1;
				this.tfFirstFixNotes.Text = theCharacter.NeedsFixing1Notes;
				this.tfSecondFix.Text = theCharacter.NeedsFixing2;
				this.tfSecondFixNotes.Text = theCharacter.NeedsFixing2Notes;
				this.tfThirdFix.Text = theCharacter.NeedsFixing3;
				this.tfThirdFixNotes.Text = theCharacter.NeedsFixing3Notes;
				this.tfFourthFix.Text = theCharacter.NeedsFixing4;
				this.tfFourthFixNotes.Text = theCharacter.NeedsFixing4Notes;
				this.tfFifthFix.Text = theCharacter.NeedsFixing5;
				this.tfFifthFixNotes.Text = theCharacter.NeedsFixing5Notes;
				this.tfSixthFix.Text = theCharacter.NeedsFixing6;
				this.tfSixthFixNotes.Text = theCharacter.NeedsFixing6Notes;
			});

			RefreshCharacterObjects ();

			llMainCard.RefreshDrawableState ();

			// Update the LastVisibleCharacterID
			var cmd = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleCharacterID'", myActionBarActivity.db);
			cmd.Parameters.Add("@SettingValue", DbType.String);
			cmd.Parameters["@SettingValue"].Value = theCharacter.CharacterID.ToString();
			cmd.ExecuteNonQuery();
			cmd.Dispose();

			// Set the Next and Previous buttons appropriately
			if (characters.IndexOf (theCharacter) > 0) {
				cmdPrevious.Visibility = ViewStates.Visible;
			}

			if (characters.IndexOf (theCharacter) < (characters.Count - 1)) {
				cmdNext.Visibility = ViewStates.Visible;
			}

			// Scroll back to top of scrView
			scrScrollView.ScrollTo(0, 0);

			// Every display of a character clears the flag.
			currentCharacterChanged = false;
		}

		// Sets the Character Image for the passed in Character
		private void SetCharacterPrimaryImage(Character theCharacter) {
			CharacterObject characterObject = theCharacter.CharacterImageObject;
			if (characterObject == null) {
				// With no primary attachment, a placeholder image is shown.
				imgCharacter.SetImageResource(Resource.Drawable.no_image);  // No image
				return;
			} else {
				AttachedObject theAttachedObject = new AttachedObject ();
				theAttachedObject.InitWithID (characterObject.AttachedObjectID, myActionBarActivity.db);
				// The stored thumbnail is decoded, not the full image file.
				byte[] thumbNail = theAttachedObject.GetThumbnail ();
				BitmapFactory.Options options = new BitmapFactory.Options ();
				global::Android.Graphics.Bitmap bitmap = BitmapFactory.DecodeByteArray (thumbNail, 0, thumbNail.Length, options);
				imgCharacter.SetImageBitmap (bitmap);
			}
		}

		private void cmdDelete_Click(object sender, System.EventArgs e)
		{
			// Save any pending edit before the user confirms, whichever answer is given.
			ForceFocusChangeOnEditTextWithFocus ();

			AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
			builder.SetTitle ("Delete this character?");
			builder.SetNegativeButton ("No", CancelClicked);
			builder.SetPositiveButton ("Yes", (s, eargs) => {
				Character character = CharacterForCurrentlyViewingCharacterID ();

				// Delete from all foreign key references
				// Delete from SceneCardCharacter table
				SqliteCommand cmd;
				// Link rows go first so no scene card or attachment row points at the removed
				// character.
				cmd = new SqliteCommand("DELETE FROM SceneCardCharacter WHERE CharacterID = @CharacterID", myActionBarActivity.db);
				cmd.Parameters.Add("@CharacterID", DbType.Int32);
				cmd.Parameters["@CharacterID"].Value = character.CharacterID;
				cmd.CommandType = CommandType.Text;
				cmd.ExecuteNonQuery();
				cmd.Dispose();

				// Delete from CharacterObject table
				var cmd2 = new SqliteCommand("DELETE FROM CharacterObject WHERE CharacterID = @CharacterID", myActionBarActivity.db);
				cmd2.Parameters.Add("@CharacterID", DbType.Int32);
				cmd2.Parameters["@CharacterID"].Value = character.CharacterID;
				cmd2.ExecuteNonQuery();
				cmd2.Dispose();

				// No clean up in the AttachedObjects table since they may be used elsewhere

				// Delete the character record
				character.Delete();

				// Find the next available character
				int characterIndex = characters.IndexOf (character);
				characters.Remove (character);
				if (characterIndex < characters.Count) {
					// There is another character at this position, so go to it
					Character temp = characters [characterIndex];
					viewingCharacterID = temp.CharacterID;
					FillCardForCurrentlyViewingCharacter ();
				} else if (characterIndex > 0) {
					// There is another character at the end of the list, so got to it
					Character temp = characters [characterIndex - 1];
					viewingCharacterID = temp.CharacterID;
					FillCardForCurrentlyViewingCharacter ();
				} else {
					// No other characters, so set finding ID to 0                                             
					viewingCharacterID = 0;

					//  Update the LastVisibleCharacterID
					var cmd4 = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = '0' WHERE Setting = 'LastVisibleCharacterID'", myActionBarActivity.db);
					cmd4.ExecuteNonQuery();
					cmd4.Dispose();
					llMainCard.Visibility = ViewStates.Gone;
					cmdNext.Visibility = ViewStates.Gone;
					cmdPrevious.Visibility = ViewStates.Gone;
					llNoCharacters.Visibility = ViewStates.Visible;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;

					// Now update the view
					FillCardForCurrentlyViewingCharacter();
				}
			});

			builder.Show ();
		}

		private void cmdAdvice_Click(object sender, System.EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus ();

			var intent = new Intent(thisContext, typeof(CatAdvice));
			intent.PutExtra("Topic", "CHARACTERS");

			StartActivity(intent);
		}

		private void cmdView_Click(object sender, System.EventArgs e)
		{
			// Save pending text before switching between card and list.
			ForceFocusChangeOnEditTextWithFocus ();

			switch (viewingMode) {
			case 0:
				// Show the list of characters
				scrScrollView.Visibility = ViewStates.Gone;
				rlCharacterNameSection.Visibility = ViewStates.Gone;
				lstCharacters.Visibility = ViewStates.Visible;

				cmdView.SetImageResource (Resource.Drawable.char_icon);  // The one character icon

				charactersListAdapter = new CharactersListAdapter (Activity, characters, viewingCharacterID);
				lstCharacters.Adapter = charactersListAdapter;

				// Next and Previous are hidden while the list is shown. The case-1 branch restores
				// them from the current position.
				cmdNext.Visibility = ViewStates.Invisible;
				cmdPrevious.Visibility = ViewStates.Invisible;

				viewingMode = 1;
				break;
			case 1:
				// Currently viewing the list, so change back to the character card
				lstCharacters.Visibility = ViewStates.Gone;
				scrScrollView.Visibility = ViewStates.Visible;
				rlCharacterNameSection.Visibility = ViewStates.Visible;

				// Set the next and previous buttons to be visible or not
				Character character = CharacterForCurrentlyViewingCharacterID ();
				if (characters.IndexOf (character) > 0) {
					cmdPrevious.Visibility = ViewStates.Visible;
				}
				if (characters.IndexOf (character) < (characters.Count - 1)) {
					cmdNext.Visibility = ViewStates.Visible;
				}

				cmdView.SetImageResource (Resource.Drawable.view_icon);  // The all icon

				lstCharacters.Adapter = null;
				charactersListAdapter = null;

				viewingMode = 0;
				break;
			}
		}

		// User clicked the Add button at bottom left meaning to create a new character
		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			// Save the current character's edits before the new blank one replaces the card.
			ForceFocusChangeOnEditTextWithFocus ();

			Character character = new Character ();
			character.ScreenplayID = screenplay.ScreenplayID;
			character.InsertIntoDatabase(myActionBarActivity.db);
			// A new character goes at the end of the list. Its place by name is set only when a
			// name is saved and the list is re-sorted.
			characters.Add (character);

			viewingCharacterID = character.CharacterID;

			llMainCard.Visibility = ViewStates.Visible;
			llNoCharacters.Visibility = ViewStates.Gone;
			cmdView.Visibility = ViewStates.Visible;
			cmdDelete.Visibility = ViewStates.Visible;

			FillCardForCurrentlyViewingCharacter ();
		}

		// User clicked the Next button
		private void cmdNext_Click(object sender, System.EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus ();

			foreach (Character thisCharacter in characters) {
				// Make sure it's not last
				if (thisCharacter.CharacterID == viewingCharacterID) {
					// Next is shown only when the character is not last, so index + 1 stays in
					// range when called from the button or a fling.
					viewingCharacterID = characters [characters.IndexOf (thisCharacter) + 1].CharacterID;
					FillCardForCurrentlyViewingCharacter (); 
					return;
				}
			}
		}

		// User clicked the Previous button
		private void cmdPrevious_Click(object sender, System.EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus ();

			foreach (Character thisCharacter in characters) {
				// Make sure it's not first
				if (thisCharacter.CharacterID == viewingCharacterID) {
					// Previous is shown only when the character is not first, which keeps index -
					// 1 at 0 or above.
					viewingCharacterID = characters [characters.IndexOf (thisCharacter) - 1].CharacterID;
					FillCardForCurrentlyViewingCharacter (); 
					return;
				}
			}
		}

		private void imgCharacter_Click(object sender, System.EventArgs e) {
			// Go to attachments
			Toast.MakeText (thisContext, "Go to Attachments", ToastLength.Short).Show();
		}

		/// <summary>
		/// Gender saves right away on selection, not on focus loss like the text fields.
		/// </summary>
		private void gender_ItemSelected (object sender, AdapterView.ItemSelectedEventArgs e)
		{
			var spinner = (Spinner)sender;

			Character character = CharacterForCurrentlyViewingCharacterID ();
			if (character == null) return;

			// Matches the spinner's display text. Any other entry leaves Gender unchanged, though
			// Save still runs.
			if (spinner.GetItemAtPosition (e.Position).ToString () == "Unknown") {
				character.Gender = "U";
			} else if (spinner.GetItemAtPosition (e.Position).ToString () == "Male") {
				character.Gender = "M";
			} else if (spinner.GetItemAtPosition (e.Position).ToString () == "Female") {
				character.Gender = "F";
			}
			character.Save ();
		}
	}
}

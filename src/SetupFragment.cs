/*
 * Shows one scene set-up as an editable card: its text, an optional linked scene card, and an
 * optional linked pay-off that can itself be linked to a scene. OnViewCreated wires the views,
 * reads board settings through the host activity's database, and fills the card when the set-up
 * has a positive ID; FillCardForCurrentlyViewingSetup re-reads the linked scene and pay-off and
 * posts the view updates. The link buttons hide the main layout and toolbar and show a selector
 * list; picking a row writes an ID onto the set-up or the pay-off, saves it, closes the selector
 * and refills the card. Text edits are saved when a field loses focus, and actions that leave the
 * card force that save first. SceneSetup, payoffForSetup, selectingSceneForWhich and viewMode are
 * shared between the handlers.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Provider;
using Android.Text;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Support.V4.App;
using Mono.Data.Sqlite;

namespace RensaVan
{
	class SetupFragment : Fragment
	{
		/// <summary>
		/// Values for selectingSceneForWhich, which decides whether a picked scene card goes onto
		/// the set-up or onto its pay-off.
		/// </summary>
		const int SCENEFORSETUP = 1;
		const int SCENEFORPAYOFF = 2;
		/// <summary>
		/// Row kinds for SceneCardListObject.ObjectType in the scene selector. Heading rows (1) and
		/// beat rows (2) are labels that ignore taps; only rows of kind 3 carry a SceneCard.
		/// </summary>
		const int SCENECARDTYPEHEADINGLIST = 1;
		const int SCENECARDTYPENORMALLIST = 2;
		const int SCENECARDTYPESCENECARD = 3;

		Context thisContext;
	    ProjectActionBarActivity myActionBarActivity;

		Screenplay screenplay;

		List<SceneSetup> setups = new List<SceneSetup>(); 
        List<SceneCardListObject> selectSceneCards = new List<SceneCardListObject>();
        List<ScenePayoff> selectScenePayoffs = new List<ScenePayoff>();

        /// <summary>
        /// The set-up this card shows. It is set by NewSceneSetup or reloaded from the saved ID,
        /// and SetupForCurrentlyViewingSetupID returns it, so every handler edits and saves this
        /// one object.
        /// </summary>
        public SceneSetup SceneSetup;

        public delegate SetupsListAdapter ListAdapterEventHandler(SceneSetup attachedObject);
        public event ListAdapterEventHandler cmdViewClick;
        /// <summary>
        /// Raised after a confirmed delete. It passes this fragment's view, its parent and the
        /// deleted set-up so the host can drop the page.
        /// </summary>
        public event System.Action<View, ViewGroup, SceneSetup> SceneSetupRemoved;
        public event System.Action<View, ViewGroup, SceneSetup> ColorPickerClicked;
        public event System.Action<View, ViewGroup> ConfigurationChanged;
        public event System.Action<int> lstSetupsItemClick;
        public event System.Action AddNewSceneSetup;
        
        RelativeLayout rlToolbar;
        RelativeLayout rlMainLayout;

        RelativeLayout llMainCard;

        RelativeLayout rlNoSetups;
        TextView lblNoSetups;

        ImageButton cmdDelete;
        ImageButton cmdAdvice;
        ImageButton cmdView;
        ImageButton cmdAdd;

        TextView lblSetup;
        EditText tfSetup;


        TextView lblSetupSceneBeat;
        TextView lblSetupSceneHeading;
        ImageButton cmdDeleteSetupScene;
        TextView tfSetupSceneDescription;
        RelativeLayout rlSetupScene;


        Button cmdLinkMainToScene;

        TextView lblPayoff;
        EditText tfPayoff;
        ImageButton cmdRemoveLinkToPayoff;
        Button cmdLinkToPayoff;

        RelativeLayout rlPayoffLinkToScene;
        Button cmdPayoffLinkToScene;

        RelativeLayout rlPayoffScene;
        TextView lblPayoffSceneBeat;
        TextView lblPayoffSceneHeading;
        ImageButton cmdDeletePayoffScene;
        TextView tfPayoffSceneDescription;
 
        ImageButton cmdGotoSetupScene;
        ImageButton cmdGotoPayoffScene;     
               
        LinearLayout llSetupList;
        ListView lstSetups;

        int mShortAnimationDuration;
        int mLongAnimationDuration;

        SetupsListAdapter setupsListAdapter;
        SceneCardsListAdapter selectSceneCardsListAdapter;

        RelativeLayout llSceneSelector;
        ListView lstSelectSceneCards;
        Button cmdCancelSelectSceneCard;

        SelectPayoffListAdapter selectPayoffsListAdapter;	
		RelativeLayout rlPayoffSelector;
		ListView lstSelectPayoff;	
		Button cmdCancelSelectPayoff;	
		TextView lblSelectPayoff;

		/// <summary>
		/// Copied from SceneSetup.SceneSetupID in OnViewCreated. A value above zero shows the card;
		/// zero or less shows the empty-state panel instead.
		/// </summary>
		int viewingSetupID;	
		/// <summary>
		/// The pay-off loaded by the last fill. It is only replaced when the set-up has a
		/// ScenePayoffID above zero, and that is also the only case in which tfPayoff and the
		/// pay-off scene link button are shown.
		/// </summary>
		ScenePayoff payoffForSetup;	
		bool currentSetupChanged = false;	
		GestureDetector _gestureDetector;	
		UtilityFunctions _utilityFunctions;	
		/// <summary>
		/// CmdView_Click branches on this value: 0 opens the item list activity; 1 hides the inline
		/// set-up list, returns to the card and resets the value to 0.
		/// </summary>
		int viewMode;	
		/// <summary>
		/// Set just before the scene selector opens and read when a card row is tapped, so each
		/// link button must set it before showing the list.
		/// </summary>
		int selectingSceneForWhich;	

        /// <summary>
        /// The inflated root view and its parent. They are handed to SceneSetupRemoved, and
        /// thisView also queues the fill's UI updates.
        /// </summary>
        View thisView;
        ViewGroup thisViewGroup;

        /// <summary>
        /// The set-up is stored in a field rather than in an arguments bundle. After the fragment
        /// is recreated, OnCreateView rebuilds it from the ID saved in OnSaveInstanceState.
        /// </summary>
        public static SetupFragment NewSceneSetup(SceneSetup _attachedObject)
        {
			var fragment = new SetupFragment();
			fragment.SceneSetup = _attachedObject;
			return fragment;
		}

        /// <summary>
        /// Only the ID is saved. On restore the set-up is read from the database again, so unsaved
        /// text is not carried over here.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (SceneSetup != null)
            {
                outState.PutInt("_SceneSetupID", SceneSetup.SceneSetupID);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                // If nothing was stored under this key, for example because SceneSetup was null at
                // save time, GetInt yields 0 and that ID is passed to GetSceneSetup.
                var savedSceneSetupID = savedInstanceState.GetInt("_SceneSetupID");
                SceneSetup = GetSceneSetup(savedSceneSetupID);

            }
            thisView = inflater.Inflate(Resource.Layout.SceneSetup, container, false);
            // The helper is created here so that OnViewCreated can copy the screenplay's board
            // settings into it before any beat label or colour is asked for.
            _utilityFunctions = new UtilityFunctions();
			return thisView;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            thisViewGroup = (ViewGroup)thisView.Parent;
            thisContext = thisView.Context; 
           
            rlToolbar = view.FindViewById<RelativeLayout>(Resource.Id.toolbar);
            rlMainLayout = view.FindViewById<RelativeLayout>(Resource.Id.layoutMain);

            llMainCard = view.FindViewById<RelativeLayout>(Resource.Id.setupMain);

            rlNoSetups = view.FindViewById<RelativeLayout>(Resource.Id.segue_scene_setups);
            lblNoSetups  = view.FindViewById<TextView>(Resource.Id.lblnosetup);
            lblNoSetups.Text  = "You have no set-ups.\n\nTap the '+' button to add a set-up.";

            //Select Scene Card setup
            llSceneSelector = view.FindViewById<RelativeLayout>(Resource.Id.layout_scene_list);
            // Both selector panels start hidden. The link buttons show one of them and hide
            // rlMainLayout and the toolbar, and the cancel or pick handlers reverse that.
            llSceneSelector.Visibility = ViewStates.Gone;
            lstSelectSceneCards = view.FindViewById<ListView>(Resource.Id.lstSelectSceneCard);
            lstSelectSceneCards.ItemClick += LstSelectSceneCards_ItemClick;
            cmdCancelSelectSceneCard = view.FindViewById<Button>(Resource.Id.cmdCancelSelectSceneCard);
            cmdCancelSelectSceneCard.Click += CmdCancelSelectSceneCard_Click;

			// Select Pay-off setup 	
			rlPayoffSelector = view.FindViewById<RelativeLayout>(Resource.Id.layout_payoff_list);	
			rlPayoffSelector.Visibility = ViewStates.Gone;
			lblSelectPayoff = view.FindViewById<TextView>(Resource.Id.lblSelectPayoff);	
			lblSelectPayoff.Text = "Select Pay-off";	
			lstSelectPayoff = view.FindViewById<ListView>(Resource.Id.lstSelectPayoff);	
			lstSelectPayoff.ItemClick += LstSelectPayoff_ItemClick;		
			cmdCancelSelectPayoff = view.FindViewById<Button>(Resource.Id.cmdCancelSelectPayoff);	
			cmdCancelSelectPayoff.Click += CmdCancelSelectPayoff_Click;

			// SetupsList setup	
            llSetupList = view.FindViewById<LinearLayout>(Resource.Id.tabledSetup);
            llSetupList.Visibility = ViewStates.Gone;
            lstSetups = view.FindViewById<ListView>(Resource.Id.lstSetupsView);
            lstSetups.ItemClick += LstSetups_ItemClick;

            //Card toolbar
            cmdDelete = view.FindViewById<ImageButton>(Resource.Id.cmdDeleteSetup);
            cmdDelete.Click += CmdDelete_Click;

            cmdAdvice = view.FindViewById<ImageButton>(Resource.Id.cmdAdviceSetup);
            cmdAdvice.Click += CmdAdvice_Click;

            cmdView = view.FindViewById<ImageButton>(Resource.Id.cmdViewSetup);
            cmdView.Click += CmdView_Click;

            cmdAdd = view.FindViewById<ImageButton>(Resource.Id.cmdAddSetup);
            cmdAdd.Click += CmdAdd_Click;

            //Setup text field
            lblSetup = view.FindViewById<TextView>(Resource.Id.lblSetup);
            lblSetup.Text = "Set-up";
            tfSetup = view.FindViewById<EditText>(Resource.Id.cardSetup);
            tfSetup.FocusChange += TfSetup_FocusChange;
            tfSetup.TextChanged += TfSetup_TextChanged;

            //Setup scene panel
            rlSetupScene = view.FindViewById<RelativeLayout>(Resource.Id.layoutSetupScene);
            lblSetupSceneBeat = view.FindViewById<TextView>(Resource.Id.lblSetupSceneBeat);
            lblSetupSceneHeading = view.FindViewById<TextView>(Resource.Id.lblSetupSceneHeading);
            cmdDeleteSetupScene = view.FindViewById<ImageButton>(Resource.Id.cmdDeleteSetupScene);
            cmdDeleteSetupScene.Click += CmdDeleteSetupScene_Click;
            tfSetupSceneDescription = view.FindViewById<TextView>(Resource.Id.tfSetupSceneDescription);
            tfSetupSceneDescription.FocusChange += TfSetupSceneDescription_FocusChange;
            cmdGotoSetupScene = view.FindViewById<ImageButton>(Resource.Id.cmdGotoSetupScene);
            cmdGotoSetupScene.Click += CmdGotoSetupScene_Click;
            // The go-to buttons stay hidden until a fill finds a linked scene. The fill then tags
            // the button with that scene's SceneCardID.
            cmdGotoSetupScene.Visibility = ViewStates.Gone;

            //Link to scene button
            cmdLinkMainToScene = view.FindViewById<Button>(Resource.Id.cmdLinkMainToScene);
            cmdLinkMainToScene.Click += CmdLinkMainToScene_Click;

        	// The field can take focus, but its focus handler clears focus at once, so in practice
        	// it only displays the linked scene's description.
        	tfSetupSceneDescription.Focusable = true;
            
       		// Pay-off text field panel 	
			cmdRemoveLinkToPayoff = view.FindViewById<ImageButton>(Resource.Id.cmdRemoveLinkToPayoff);	
			cmdRemoveLinkToPayoff.Click += CmdRemoveLinkToPayoff_Click;
			cmdLinkToPayoff = view.FindViewById<Button>(Resource.Id.cmdLinkToPayoff);	
			cmdLinkToPayoff.Text = "Link to Pay-off";	
			cmdLinkToPayoff.Click += CmdLinkToPayoff_Click;		
			
			// Pay-off Link to Scene display 	
			rlPayoffLinkToScene = view.FindViewById<RelativeLayout>(Resource.Id.layoutPayoffLinkToScene);	
			cmdPayoffLinkToScene = view.FindViewById<Button>(Resource.Id.cmdPayoffLinkToScene);	
			cmdPayoffLinkToScene.Click += CmdPayoffLinkToScene_Click;  	
			
			// Pay-off Scene Info display 	
			rlPayoffScene = view.FindViewById<RelativeLayout>(Resource.Id.layoutPayoffScene);	
			lblPayoff = view.FindViewById<TextView>(Resource.Id.lblPayoff);	
			lblPayoff.Text = "Pay-off";	
			tfPayoff = view.FindViewById<EditText>(Resource.Id.cardPayoff);	
			tfPayoff.FocusChange += TfPayoff_FocusChange;	
		
			lblPayoffSceneBeat = view.FindViewById<TextView>(Resource.Id.lblPayoffSceneBeat);	
			lblPayoffSceneHeading = view.FindViewById<TextView>(Resource.Id.lblPayoffSceneHeading);	
			cmdDeletePayoffScene = view.FindViewById<ImageButton>(Resource.Id.cmdDeletePayoffScene);	
			cmdDeletePayoffScene.Click += CmdDeletePayoffScene_Click;	
			tfPayoffSceneDescription = view.FindViewById<TextView>(Resource.Id.tfPayoffSceneDescription);	
			tfPayoffSceneDescription.FocusChange += TfPayoffSceneDescription_FocusChange;	
			cmdGotoPayoffScene = view.FindViewById<ImageButton>(Resource.Id.cmdGotoPayoffScene);
			cmdGotoPayoffScene.Click += CmdGotoPayoffScene_Click;
			cmdGotoPayoffScene.Visibility = ViewStates.Gone;

            // The host must be a ProjectActionBarActivity. Its db connection is used for every
            // query and load in this fragment.
            myActionBarActivity = (ProjectActionBarActivity)Activity;
            screenplay = new Screenplay();
            screenplay.InitWithDatabase(myActionBarActivity.db);
            
            // These settings are copied from the screenplay because the helper's beat labels and
            // colours depend on them.
            _utilityFunctions.PageCount = screenplay.PageCount;
			_utilityFunctions.BoardZoomFactor = screenplay.BoardZoomFactor;
			_utilityFunctions.BoardPanelWidth = screenplay.BoardWidth;
			_utilityFunctions.BoardPanelHeight = screenplay.BoardHeight;

            // SceneSetup must be set by this point, either from NewSceneSetup or restored in
            // OnCreateView.
            viewingSetupID = SceneSetup.SceneSetupID;

            if (viewingSetupID > 0)
            {
                FillCardForCurrentlyViewingSetup();

                rlNoSetups.Visibility = ViewStates.Gone;

                cmdView.Visibility = ViewStates.Visible;
                cmdDelete.Visibility = ViewStates.Visible;
			}
            else
            {
                // Empty state: the card, the view button and the delete button are hidden, which
                // leaves add as the only toolbar action.
                llMainCard.Visibility = ViewStates.Gone;
                rlNoSetups.Visibility = ViewStates.Visible;

                cmdView.Visibility = ViewStates.Gone;
                cmdDelete.Visibility = ViewStates.Gone;
            }
        }

        //------------------------
        // Delegate methods
        //------------------------

        void CmdGotoPayoffScene_Click(object sender, EventArgs e)
        {
            // The Tag was set to the pay-off scene's SceneCardID during the last fill, and that ID
            // is handed to the activity for navigation.
            var imgBeatCard = (ImageButton)sender;

            myActionBarActivity.GoToSceneCardID(Convert.ToInt32(imgBeatCard.Tag));
        }

        void CmdGotoSetupScene_Click(object sender, EventArgs e)
        {
            var imgBeatCard = (ImageButton)sender;

            myActionBarActivity.GoToSceneCardID(Convert.ToInt32(imgBeatCard.Tag));
        }

        void TfSetup_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged also fires when the fill sets the text in code. The focus check limits
            // the hiding to typing. The button comes back in TfSetup_FocusChange once the changed
            // text is saved on blur.
            if (tfSetup.HasFocus)
            {
                cmdView.Visibility = ViewStates.Invisible;
            }
        }
	
		void TfPayoffSceneDescription_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
		}
	
		/// <summary>
		/// Unlinks only the pay-off from its scene by setting the pay-off's SceneCardID to 0. The
		/// set-up keeps its pay-off link. The pay-off is reloaded by ID from the set-up before
		/// saving.
		/// </summary>
		void CmdDeletePayoffScene_Click (object sender, EventArgs e)
		{
			var builder = new AlertDialog.Builder(thisContext);
			builder.SetTitle("Remove the pay-off from the scene?");
			builder.SetNegativeButton("No", CancelClicked);
            builder.SetPositiveButton("Yes", (s,eargs)=> 
            {
                var setup = SetupForCurrentlyViewingSetupID();
				var scenePayoff = new ScenePayoff();
				scenePayoff.InitWithID(setup.ScenePayoffID, myActionBarActivity.db);
				scenePayoff.SceneCardID = 0;
				scenePayoff.Save();
	            FillCardForCurrentlyViewingSetup();
            });
                   
            builder.Show();
		}
	
		void TfPayoff_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			// Saves only on blur, and skips the write when the text equals the stored description
			// (string.Compare returns 0).
			if (e.HasFocus == false) 
			{
				if (string.Compare(payoffForSetup.Description, tfPayoff.Text) == 0) 
				{
					return;
				}
				payoffForSetup.Description = tfPayoff.Text;
				payoffForSetup.Save();
			}
		}
	
		/// <summary>
		/// Same flow as CmdLinkMainToScene_Click, except that the mode makes a pick update
		/// payoffForSetup. The adapter is rebuilt over a freshly refreshed list each time.
		/// </summary>
		void CmdPayoffLinkToScene_Click (object sender, EventArgs e)
		{
			// Get a list of scene cards to choose from in the sceneCard selector	
			selectingSceneForWhich = SCENEFORPAYOFF;	
			RefreshScenesForSelection();	
			selectSceneCardsListAdapter = new SceneCardsListAdapter(Activity, selectSceneCards, 0);	
			lstSelectSceneCards.Adapter = selectSceneCardsListAdapter;	
			
			rlMainLayout.Visibility = ViewStates.Gone;	
			llSceneSelector.Visibility = ViewStates.Visible;	
			rlToolbar.Visibility = ViewStates.Gone;
		}
	
		void CmdLinkToPayoff_Click (object sender, EventArgs e)
		{
			// Only pay-offs that no set-up references are offered. When there are none, an alert
			// is shown and the selector never opens.
			RefreshPayoffsForSelection();
			
			if (selectScenePayoffs.Count == 0) 
			{
				
				var builder = new AlertDialog.Builder(thisContext);
				builder.SetTitle("There are no pay-offs that are not already linked to a set-up.");
				builder.SetNegativeButton("OK", CancelClicked);
                             
				builder.Show();
				return;
			}
			selectPayoffsListAdapter = new SelectPayoffListAdapter(Activity, selectScenePayoffs, 0);	
			lstSelectPayoff.Adapter = selectPayoffsListAdapter;	
			
			rlMainLayout.Visibility = ViewStates.Gone;	
			rlPayoffSelector.Visibility = ViewStates.Visible;	
			rlToolbar.Visibility = ViewStates.Gone;						
		}
	
		void RefreshPayoffsForSelection ()
		{
			selectScenePayoffs.Clear();
			var sortScenePayoffsBySceneCardID = new SortScenePayoffsBySceneCardID();
			// Example: pay-offs 1, 2 and 3 exist and the set-ups reference 2 and 0. Then 1 and 3
			// are listed, because a set-up whose link was removed stores 0 and no longer claims
			// its old pay-off.
			String cmdText = "SELECT ScenePayoffID FROM ScenePayoff WHERE ScenePayoffID NOT IN (SELECT ScenePayoffID FROM SceneSetup)";
			SqliteCommand sqlcmd = new SqliteCommand(cmdText, myActionBarActivity.db);
			sqlcmd.CommandType = System.Data.CommandType.Text;
			try 
			{
				SqliteDataReader reader = sqlcmd.ExecuteReader();
				while (reader.Read ()) 
				{
					//Get the pay-off ID and fill a pay-off with it, then add the pay-off to the list
					var scenePayoff = new ScenePayoff();
					scenePayoff.InitWithID(Convert.ToInt32(reader["ScenePayoffID"]), myActionBarActivity.db);
					selectScenePayoffs.Add(scenePayoff);									
				}
				reader.Close();	
				reader.Dispose();
			} 
			catch (Exception e) { Console.Write(e.Message); }
			sqlcmd.Dispose();
		}
	
		/// <summary>
		/// Sets the set-up's ScenePayoffID to 0. The pay-off row stays, and because no set-up
		/// references it any more, RefreshPayoffsForSelection will offer it again.
		/// </summary>
		void CmdRemoveLinkToPayoff_Click (object sender, EventArgs e)
		{
			var builder = new AlertDialog.Builder(thisContext);
			builder.SetTitle("Remove the link to the pay-off?");
			builder.SetNegativeButton("No", CancelClicked);
            builder.SetPositiveButton("Yes", (s,eargs)=> 
            {
                var setup = SetupForCurrentlyViewingSetupID();
				setup.ScenePayoffID = 0;
				setup.Save();
	            FillCardForCurrentlyViewingSetup();
            });
                   
            builder.Show();
		}
	
		void CmdLinkMainToScene_Click (object sender, EventArgs e)
		{
			// Get a list of scene cards to choose from in the sceneCard selector	
			selectingSceneForWhich = SCENEFORSETUP;	
			RefreshScenesForSelection();	
			selectSceneCardsListAdapter = new SceneCardsListAdapter(Activity, selectSceneCards, 0);	
			lstSelectSceneCards.Adapter = selectSceneCardsListAdapter;	
			
			rlMainLayout.Visibility = ViewStates.Gone;	
			llSceneSelector.Visibility = ViewStates.Visible;	
			rlToolbar.Visibility = ViewStates.Gone;	
		}
	
		/// <summary>
		/// Builds the flat row list for the scene selector. All cards are loaded in SortOrder and
		/// then sorted by the beat comparer. Beats 0 to 21 are walked; each beat adds one label
		/// row, and only the default beats add their cards beneath it.
		/// </summary>
		private void RefreshScenesForSelection ()
		{
			selectSceneCards.Clear();
			var sortSceneCardsByCurrentBeat = new SortSceneCardsByCurrentBeat();
			List<SceneCard> beatlessCards = new List<SceneCard>();
			
			String cmdText = "SELECT SceneCardID FROM SceneCard ORDER BY SortOrder";
			SqliteCommand sqlcmd = new SqliteCommand(cmdText, myActionBarActivity.db);
			sqlcmd.CommandType = System.Data.CommandType.Text;
			try 
			{
				SqliteDataReader reader = sqlcmd.ExecuteReader();
				while (reader.Read ()) 
				{
					//Get the scene card ID and fill a card with it, then add the card to the list
					var sceneCard = new SceneCard();
					sceneCard.InitWithID(Convert.ToInt32(reader["SceneCardID"]), myActionBarActivity.db);
					beatlessCards.Add(sceneCard);									
				}
				reader.Close();	
				reader.Dispose();
			} 
			catch (Exception e) { Console.Write(e.Message); }
			sqlcmd.Dispose();
			beatlessCards.Sort(sortSceneCardsByCurrentBeat);
			// Beats 0, 8, 13, 18 and 21 add only a heading row with no cards. Every other beat
			// adds a beat row and then each card whose CurrentBeatSection matches. For example,
			// beat 1 adds its label followed by the beat-1 cards, while a card on beat 8 is not
			// listed.
			for(short beatNum = 0; beatNum <= 21; beatNum++)
			{
				switch (beatNum) 
				{
				case 0:
					//Opening Image
					var openingImageHeading = new SceneCardListObject();
					openingImageHeading.ObjectType = SCENECARDTYPEHEADINGLIST;
					openingImageHeading.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(beatNum, thisContext);
					selectSceneCards.Add(openingImageHeading);
					break;

				case 8:
					//Fun and Games
					var funAndGamesHeading = new SceneCardListObject();
					funAndGamesHeading.ObjectType = SCENECARDTYPEHEADINGLIST;
					funAndGamesHeading.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(beatNum, thisContext);
					selectSceneCards.Add(funAndGamesHeading);
					break;

				case 13:	
					//Bad Guys Close In
					var badGuyClosesInHeading = new SceneCardListObject();
					badGuyClosesInHeading.ObjectType = SCENECARDTYPEHEADINGLIST;
					badGuyClosesInHeading.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(beatNum, thisContext);
					selectSceneCards.Add(badGuyClosesInHeading);			
					break;

				case 18:	
					//Finale
					var finaleHeading = new SceneCardListObject();
					finaleHeading.ObjectType = SCENECARDTYPEHEADINGLIST;
					finaleHeading.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(beatNum, thisContext);
					selectSceneCards.Add(finaleHeading);
									
					break;

				case 21:	
					//Final Image
					var finalImageHeading = new SceneCardListObject();
					finalImageHeading.ObjectType = SCENECARDTYPEHEADINGLIST;
					finalImageHeading.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(beatNum, thisContext);
					selectSceneCards.Add(finalImageHeading);
					break;

				default:	
					//All other beats
					var normalBeatHeading = new SceneCardListObject();
					normalBeatHeading.ObjectType = SCENECARDTYPENORMALLIST;
					normalBeatHeading.BoardBeatNumber = beatNum;
					normalBeatHeading.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(beatNum, thisContext);
					selectSceneCards.Add(normalBeatHeading);
							
					foreach (var sceneCard in beatlessCards)
					{
						if (sceneCard.CurrentBeatSection == beatNum) 
						{
							var sceneCardListObject = new SceneCardListObject();
							sceneCardListObject.ObjectType = SCENECARDTYPESCENECARD;
							sceneCardListObject.SceneCard = sceneCard;
							selectSceneCards.Add(sceneCardListObject);
						}
					}
					break;
				}
			}
		}
	
		/// <summary>
		/// Clearing focus as soon as the field gains it keeps this text view from being edited.
		/// </summary>
		void TfSetupSceneDescription_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			if (e.HasFocus) 
			{
				tfSetupSceneDescription.ClearFocus();
			}
		}	
		public void HideKeyboard()
		{
			// Uses the fragment's Context to get the input service and tfSetup's window token to
			// close the keyboard.
			var inputManager = (Android.Views.InputMethods.InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			inputManager.HideSoftInputFromWindow(tfSetup.WindowToken, 0);
		}
	
        /// <summary>
        /// On blur an unchanged description returns early. Otherwise the view button is restored,
        /// the set-up is saved, and when the table holds more than one set-up the activity is told
        /// to reset its set-ups.
        /// </summary>
        void TfSetup_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
			if (e.HasFocus == false) 
			{
				var setup = SetupForCurrentlyViewingSetupID();
				if (string.Compare(setup.Description, tfSetup.Text) == 0) 
				{
					return;
				}
				
				cmdView.Visibility = ViewStates.Visible;
				
				setup.Description = tfSetup.Text;
				setup.Save();
				
                // There is no WHERE clause, so this counts every row in SceneSetup.
                String cmdNumText = "SELECT COUNT(SceneSetupID) FROM SceneSetup ";
                SqliteCommand sqlNumcmd = new SqliteCommand(cmdNumText, myActionBarActivity.db);
                sqlNumcmd.Parameters.Clear();
                var setupCount = Convert.ToInt32(sqlNumcmd.ExecuteScalar());
                
                if (setupCount > 1) 
                {
                    myActionBarActivity.ResetSetups();
                }
			}			
        }
	
		/// <summary>
		/// Clears the set-up's scene link (SceneCardID = 0) and then follows the same
		/// count-and-reset rule as a text save before refilling the card.
		/// </summary>
		void CmdDeleteSetupScene_Click (object sender, EventArgs e)
		{
			var builder = new AlertDialog.Builder(thisContext);
			builder.SetTitle("Remove the link to the scene?");
			builder.SetNegativeButton("No", CancelClicked);
            builder.SetPositiveButton("Yes", (s,eargs)=> 
            {
                var setup = SetupForCurrentlyViewingSetupID();
				setup.SceneCardID = 0;
				setup.Save();
	            String cmdNumText = "SELECT COUNT(SceneSetupID) FROM SceneSetup ";
	            SqliteCommand sqlNumcmd = new SqliteCommand(cmdNumText, myActionBarActivity.db);
	            sqlNumcmd.Parameters.Clear();
	            var setupCount = Convert.ToInt32(sqlNumcmd.ExecuteScalar());
	            
	            if (setupCount > 1) 
	            {
	                myActionBarActivity.ResetSetups();
	            }
	            FillCardForCurrentlyViewingSetup();
            });
                   
            builder.Show();
		}
	
		void CmdAdd_Click (object sender, EventArgs e)
		{
			// Flushes a pending text edit before the host adds a new set-up, so the edit is saved
			// first.
			ForceFocusChangeOnEditTextWithFocus();
            if (AddNewSceneSetup != null){AddNewSceneSetup();}
		}
	
		void CmdView_Click (object sender, EventArgs e)
		{
            ForceFocusChangeOnEditTextWithFocus();
	        
	        switch (viewMode) 
	        {
	            case 0:	
	                
	                //Go to the ItemList Activity
	                var intent = new Intent(thisContext, typeof(ItemsListActivity));
	                intent.PutExtra("Section", "SceneSetups");
					intent.PutExtra("ItemID", SceneSetup.SceneSetupID);
	                intent.PutExtra("DatabasePath", screenplay.database.ConnectionString);
	                screenplay.database.Close();
	                StartActivity(intent);

                    break;	
	                
	            case 1:	
	                // Returns from the inline list to the card and drops the list adapter.
	                llSetupList.Visibility = ViewStates.Gone;
	                llMainCard.Visibility = ViewStates.Visible; 
	                cmdView.SetImageResource(Resource.Drawable.ListIcon);
	                SetupForCurrentlyViewingSetupID();
	                lstSetups.Adapter = null;
	                setupsListAdapter = null;
	                viewMode = 0;   

	                break;	                	                	
	        }     		
		}
	
		void CmdAdvice_Click (object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
				
			var intent = new Intent(thisContext, typeof(CatAdvice));
            intent.PutExtra("Topic", "SETUPPAYOFF");
			StartActivity(intent);
		}
	
		/// <summary>
		/// Shared No/OK handler for every dialog here. It only dismisses the dialog, and nothing is
		/// changed.
		/// </summary>
		void CancelClicked (object sender, DialogClickEventArgs e)
		{
			Android.App.Dialog d = (Android.App.Dialog)sender;	
			d.Dismiss();		
		}
	
		/// <summary>
		/// Fakes a blur on whichever EditText has focus so its save logic runs. tfSetup is checked
		/// first, and only one field is flushed per call.
		/// </summary>
		void ForceFocusChangeOnEditTextWithFocus()
		{
			if (tfSetup.HasFocus) 
			{
				TfSetup_FocusChange(tfSetup, new View.FocusChangeEventArgs(false));
				return;
			}
			
			if (tfPayoff.HasFocus) 
			{
				TfPayoff_FocusChange(tfPayoff, new View.FocusChangeEventArgs(false));
				return;
			}
		}
	
		void CmdDelete_Click (object sender, EventArgs e)
		{
	        ForceFocusChangeOnEditTextWithFocus();
	        
	        var builder = new AlertDialog.Builder(thisContext);
	        builder.SetTitle("Delete this set-up?");
	        builder.SetNegativeButton("No", CancelClicked);
	        // The set-up is deleted from the database before the host is told. The event carries
	        // the same SceneSetup object that was just deleted.
	        builder.SetPositiveButton("Yes", (s,eargs)=> {
	            var setup = SetupForCurrentlyViewingSetupID();
	            setup.Delete();
				if (SceneSetupRemoved != null) { SceneSetupRemoved(thisView, thisViewGroup, SceneSetup); }
	                                     
	    	});
	                           
	        builder.Show();      
		}

		/// <summary>
		/// Returns to the card view first, then forwards the tapped position to the host.
		/// </summary>
		void LstSetups_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
            llSetupList.Visibility = ViewStates.Gone;
            llMainCard.Visibility = ViewStates.Visible;
            cmdView.SetImageResource(Resource.Drawable.ListIcon);
            lstSetups.Adapter = null;
			setupsListAdapter = null;
            viewMode = 0;
            if (lstSetupsItemClick != null){lstSetupsItemClick(e.Position);}
		}
	
		/// <summary>
		/// Closes the pay-off selector without changing anything and restores the main layout and
		/// toolbar.
		/// </summary>
		void CmdCancelSelectPayoff_Click (object sender, EventArgs e)	
		{	
			lstSelectPayoff.Adapter = null;	
			selectPayoffsListAdapter = null;	
						
			rlPayoffSelector.Visibility = ViewStates.Gone;	
			rlToolbar.Visibility = ViewStates.Visible;	
			rlMainLayout.Visibility = ViewStates.Visible;	
		}
		
		void LstSelectPayoff_ItemClick (object sender, AdapterView.ItemClickEventArgs e)	
		{			
			var setup = SetupForCurrentlyViewingSetupID();	
			// The position indexes selectScenePayoffs directly, because the adapter was built over
			// this same list, which has no header rows.
			var payoff = selectScenePayoffs[e.Position];	
			setup.ScenePayoffID = payoff.ScenePayoffID;	
			setup.Save();
					
			lstSelectPayoff.Adapter = null;	
			selectPayoffsListAdapter = null;	
						
			rlPayoffSelector.Visibility = ViewStates.Gone;	
			rlMainLayout.Visibility = ViewStates.Visible;	
			rlToolbar.Visibility = ViewStates.Visible;	
			FillCardForCurrentlyViewingSetup();	
		}
	
		void CmdCancelSelectSceneCard_Click (object sender, EventArgs e)
        {
            lstSelectSceneCards.Adapter = null;
           	selectSceneCardsListAdapter = null;
           	
            llSceneSelector.Visibility = ViewStates.Gone;
            rlToolbar.Visibility = ViewStates.Visible;
            rlMainLayout.Visibility = ViewStates.Visible;
        }
		
		void LstSelectSceneCards_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// The position indexes selectScenePayoffs' counterpart selectSceneCards, the same list
			// the adapter shows. Label rows return early and leave the selector open.
			var selItemListObject = selectSceneCards[e.Position];
			if (selItemListObject.ObjectType == SCENECARDTYPEHEADINGLIST || selItemListObject.ObjectType == SCENECARDTYPENORMALLIST) 
			{
				return;
			}
			
			switch (selectingSceneForWhich) 
			{	
				case SCENEFORSETUP:	
						var setup = SetupForCurrentlyViewingSetupID();	
						setup.SceneCardID = selItemListObject.SceneCard.SceneCardID;	
						setup.Save();		
						String cmdNumText = "SELECT COUNT(SceneSetupID) FROM SceneSetup ";	
						SqliteCommand sqlNumcmd = new SqliteCommand(cmdNumText, myActionBarActivity.db);	
						sqlNumcmd.Parameters.Clear();	
						var setupCount = Convert.ToInt32(sqlNumcmd.ExecuteScalar());	
						        
						// With more than one set-up the activity rebuilds the set-up pages when
						// their order changed; this card is refilled in place either way.
						if (setupCount > 1) 	
						{	
							myActionBarActivity.ResetSetups();	
						}	
						FillCardForCurrentlyViewingSetup();	
						break;	
						
				case SCENEFORPAYOFF:	
						// Relies on payoffForSetup from the last fill. The button that opens this
						// mode is shown only when the set-up has a linked pay-off.
						payoffForSetup.SceneCardID = selItemListObject.SceneCard.SceneCardID;	
						payoffForSetup.Save();	
		            	FillCardForCurrentlyViewingSetup();	
						break;	
			}
			lstSelectSceneCards.Adapter = null;
			selectSceneCardsListAdapter = null;
					
			llSceneSelector.Visibility = ViewStates.Gone;   
			rlMainLayout.Visibility = ViewStates.Visible;
			rlToolbar.Visibility = ViewStates.Visible;
		}
        
        /// <summary>
        /// Re-reads the linked scene card and pay-off from the database on every call and returns
        /// when there is no set-up. All view changes are posted to thisView's queue, so they run
        /// later on the UI thread rather than inside the caller.
        /// </summary>
        private void FillCardForCurrentlyViewingSetup()
        {
			SceneSetup setup = SetupForCurrentlyViewingSetupID();
			if (setup == null) 			
			{ 				
				return; 		
			}
			// A second helper that only has PageCount set. It supplies the pay-off scene's beat
			// label, while colours come from _utilityFunctions.
			UtilityFunctions uf = new UtilityFunctions();
			thisView.Post(() => 
			{
				tfSetup.Text = setup.Description;
				// An empty description puts focus in the set-up field so the user can start
				// typing. This assumes Description is not null.
				if (setup.Description.Length == 0) 
				{
					tfSetup.RequestFocus();
				}
			    uf.PageCount = screenplay.PageCount;
			    
			    //Fill the Scene panel
                if (setup.SceneCardID > 0)
                {
					SceneCard sceneCard = new SceneCard();

					sceneCard.InitWithID(setup.SceneCardID, myActionBarActivity.db);

	                lblSetupSceneBeat.Text = _utilityFunctions.BeatLabelForBoardBeat(sceneCard.CurrentBeatSection, thisContext);

	                lblSetupSceneBeat.SetBackgroundColor(_utilityFunctions.BackgroundColorForBoardBeat(sceneCard.CurrentBeatSection));
					lblSetupSceneBeat.SetTextColor(_utilityFunctions.TextColorForBoardBeat(sceneCard.CurrentBeatSection));

					lblSetupSceneHeading.Text = sceneCard.Heading;
                    
                    tfSetupSceneDescription.Text = sceneCard.Description;                   

                    rlSetupScene.Visibility = ViewStates.Visible;
                    cmdLinkMainToScene.Visibility = ViewStates.Gone;
                    cmdGotoSetupScene.Visibility = ViewStates.Visible;
		            cmdGotoSetupScene.Tag = sceneCard.SceneCardID;
				}
				else
				{
				    rlSetupScene.Visibility = ViewStates.Gone;
                    cmdLinkMainToScene.Visibility = ViewStates.Visible;
                    cmdGotoSetupScene.Visibility = ViewStates.Gone;
				}

				// Hidden first; only the branch with a pay-off but no pay-off scene shows it
				// again.
				rlPayoffLinkToScene.Visibility = ViewStates.Gone;

				if (setup.ScenePayoffID > 0) 
				{
					payoffForSetup = new ScenePayoff();
					payoffForSetup.InitWithID(setup.ScenePayoffID, myActionBarActivity.db);

					tfPayoff.Text = payoffForSetup.Description;

					if (payoffForSetup.SceneCardID > 0) 
					{
						var scenePayoffCard = new SceneCard();
						scenePayoffCard.InitWithID(payoffForSetup.SceneCardID, myActionBarActivity.db);
						
						lblPayoffSceneBeat.Text = uf.BeatLabelForBoardBeat(scenePayoffCard.CurrentBeatSection, thisContext);

						lblPayoffSceneBeat.SetBackgroundColor(_utilityFunctions.BackgroundColorForBoardBeat(scenePayoffCard.CurrentBeatSection));
						lblPayoffSceneBeat.SetTextColor(_utilityFunctions.TextColorForBoardBeat(scenePayoffCard.CurrentBeatSection));

						lblPayoffSceneHeading.Text = scenePayoffCard.Heading;
	                    
	                    tfPayoffSceneDescription.Text = scenePayoffCard.Description;                   

	                    rlPayoffScene.Visibility = ViewStates.Visible;
	                    cmdGotoPayoffScene.Visibility = ViewStates.Visible;
	                    cmdGotoPayoffScene.Tag = scenePayoffCard.SceneCardID;
					}
					else
					{
					    rlPayoffScene.Visibility = ViewStates.Gone;
	                    rlPayoffLinkToScene.Visibility = ViewStates.Visible;
	                    cmdGotoPayoffScene.Visibility = ViewStates.Gone;
					}

					// With a pay-off linked, its text field and the remove-link button are shown
					// and the link button is hidden; the else branch reverses all of these.
					tfPayoff.Visibility = ViewStates.Visible;

					cmdLinkToPayoff.Visibility = ViewStates.Gone;
					cmdRemoveLinkToPayoff.Visibility = ViewStates.Visible;			
				}
				else
				{
				    tfPayoff.Visibility = ViewStates.Gone;
				    rlPayoffScene.Visibility = ViewStates.Gone;
                    cmdLinkToPayoff.Visibility = ViewStates.Visible;
                    cmdRemoveLinkToPayoff.Visibility = ViewStates.Gone;

                    rlPayoffLinkToScene.Visibility = ViewStates.Gone;
                    cmdGotoPayoffScene.Visibility = ViewStates.Gone;
				}

			});
        }

		/// <summary>
		/// Reassigns myActionBarActivity because this runs from OnCreateView, before OnViewCreated
		/// sets that field. Errors from InitWithID are ignored, and the object is returned in
		/// whatever state the load left it.
		/// </summary>
		public SceneSetup GetSceneSetup(int AttachedObjectID)
		{
            myActionBarActivity = (ProjectActionBarActivity)Activity;
            SceneSetup setup = new SceneSetup();
			try
			{
                setup.InitWithID(AttachedObjectID, myActionBarActivity.db);
			}
			catch(Exception)
			{
			}
			return setup;
		}	
		
		/// <summary>
		/// Returns the field without a database lookup, so all handlers share and save the same
		/// in-memory set-up.
		/// </summary>
		private SceneSetup SetupForCurrentlyViewingSetupID()
		{
			return SceneSetup;
		}
    }
}

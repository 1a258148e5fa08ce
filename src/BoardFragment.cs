using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;
using Xamarin.Media;
using System.Threading.Tasks;

namespace RensaVan
{
	public class BoardFragment : Android.Support.V4.App.Fragment, DatePickerDialog.IOnDateSetListener, TimePickerDialog.IOnTimeSetListener
	{
		/// <summary>
		/// Card shown and edited here. NewBoardFragment sets it, OnViewCreated reloads it from the
		/// saved ID when the system rebuilds the fragment, and
		/// SceneCardForCurrentlyViewingSceneCardID returns it. An ID of 0 means the group has no
		/// card, which sends OnViewCreated to one of the empty-board screens.
		/// </summary>
		public SceneCard SceneCard;
		/// <summary>
		/// Group of cards being worked on: 1 opens the "SceneCardsOnBoard" list and shows filter,
		/// add and rearrange; 2 opens the "LitterBoxSceneCards" list and shows the move-to-board
		/// button instead.
		/// </summary>
		public int WhichSceneCards;

		/// <summary>
		/// Filled from the ColorCode table on the first color pick and kept afterwards; the picker
		/// list is built on it, so a tapped position indexes straight into it.
		/// </summary>
		private List<ColorCode> colorCodes = new List<ColorCode> ();
		/// <summary>
		/// Rows of the characters list: saved links, plus unsaved links with ID 0 when show-all is
		/// checked.
		/// </summary>
		private List<SceneCardCharacter> sceneCardCharacters = new List<SceneCardCharacter>();
		private List<SceneSetup> sceneCardSetups = new List<SceneSetup>();
		private List<ScenePayoff> sceneCardPayoffs = new List<ScenePayoff>();
		private List<SceneCardObject> sceneCardObjects = new List<SceneCardObject>();
		/// <summary>
		/// Rows of the scene-card list built by RefreshScenesForSelection: type 1 and type 2 rows
		/// are beat headings carrying BoardBeatNumber, type 3 rows wrap one card.
		/// </summary>
		private List<SceneCardListObject> sceneCardListObjects = new List<SceneCardListObject>();
		private List<Character> charactersForSelection = new List<Character>();
		private List<SceneLocation> locationsForSelection = new List<SceneLocation>();
		/// <summary>
		/// Ordered cards of the current group; ResetPositionForSceneCard writes this order back as
		/// SortOrder 1, 2, 3 and so on.
		/// </summary>
		private List<SceneCard> sceneCards = new List<SceneCard>();
		/// <summary>
		/// Locations shown in the location picker, sorted by name; a tapped position indexes into
		/// it.
		/// </summary>
		private List<SceneLocation> pickingLocations = new List<SceneLocation>();

		private Android.Content.Context thisContext;
		/// <summary>
		/// Host activity, whose db connection every query and insert in this fragment uses.
		/// </summary>
		private ProjectActionBarActivity myActionBarActivity;
		private Screenplay screenplay;
		/// <summary>
		/// Created in OnCreateView and given the board size in OnViewCreated; supplies page
		/// numbers, positions and labels for board beat sections.
		/// </summary>
		private UtilityFunctions _utilityFunctions = null;

		private RelativeLayout rlToolbar;
		private RelativeLayout llMainCard;
		private RelativeLayout rlMethodology;
		private RelativeLayout rlNoSceneCards;
		private RelativeLayout rlNoSceneCardsMatchFiltering;
		private ImageButton cmdToTheBoard;
		private RelativeLayout rlOptionalSceneCards;
		private CheckBox chkOptionalSetup;
		private CheckBox chkOptionalDebate;
		private CheckBox chkOptionalFun;
		private CheckBox chkOptionalBadGuys;
		private CheckBox chkOptionalFivePoint;
		private Button cmdOptionalProceed;
		private ImageButton cmdAdviceOptionalSetup;
		private ImageButton cmdAdviceOptionalDebate;
		private ImageButton cmdAdviceOptionalFun;
		private ImageButton cmdAdviceOptionalBadGuys;
		private ImageButton cmdAdviceOptionalFivePoint;

		private ImageButton cmdDelete;
		private ImageButton cmdAdvice;
		private ImageButton cmdView;
		private ImageButton cmdFilter;
		private ImageButton cmdAdd;
		private ImageButton cmdRearrange;

		private TextView lblBeat;
		private EditText tfSceneHeading;
		private EditText tfDescription;
		private ScrollView scrScrollView;

		private ImageButton cmdEmotionalChangeAdvice;
		private Button cmdEmotionalChange;
		private EditText tfEmotionalChange;
		private ImageButton cmdConflictAdvice;
		private EditText tfConflict;

		private TextView lblColor1;
		private TextView lblColor2;
		private TextView lblColor3;
		private TextView lblColor4;
		private TextView lblColor5;
		private TextView lblColor6;

		/// <summary>
		/// A single pop-up field reused by the color, location and attachment pickers, so only the
		/// most recently opened one can be dismissed through it.
		/// </summary>
		private PopupWindow picker;
		private ListView lstPickerColorCodes;
		private Button cmdCancel;
		private Button cmdClear;
		/// <summary>
		/// Color square whose pop-up is open; cmdClear_Click and lstPickerColorCodes_ItemClick
		/// compare it with lblColor1 to lblColor6 to pick the slot to change.
		/// </summary>
		private TextView pickingForColorCode;

		private EditText tfLocation;
		private ImageButton cmdLocation;

		private EditText tfStartDate;
		private EditText tfStartTime;
		private EditText tfEndDate;
		private EditText tfEndTime;
		private ImageButton cmdStartDate;
		private ImageButton cmdStartTime;
		private ImageButton cmdEndDate;
		private ImageButton cmdEndTime;
		/// <summary>
		/// 1 when a date or time picker was opened for the start fields, 2 for the end fields;
		/// OnDateSet and OnTimeSet branch on it.
		/// </summary>
		private short pickingForDate;
		private const int DATE_DIALOG_ID = 0;

		private EditText tfNotes;

		private RelativeLayout rlCharactersSection;
		private CheckBox chkShowAllCharacters;
		private ImageButton cmdAddCharacter;
		private TextView lblSceneCharacters;
		private ListView lstCharacters;
		/// <summary>
		/// Each section adapter is built once over its list field, which the Refresh methods
		/// refill.
		/// </summary>
		private SceneCharactersListAdapter sceneCharactersListAdapter;
		private TextView lblNoCharacters;

		private RelativeLayout rlSetupsSection;
		private CheckBox chkShowAllSetups;
		private ImageButton cmdAddSetup;
		private TextView lblSceneSetups;
		private ListView lstSetups;
		private SceneSetupsListAdapter sceneSetupsListAdapter;
		private TextView lblNoSetups;

		private RelativeLayout rlPayoffsSection;
		private CheckBox chkShowAllPayoffs;
		private ImageButton cmdAddPayoff;
		private TextView lblScenePayoffs;
		private ListView lstPayoffs;
		private ScenePayoffsListAdapter scenePayoffsListAdapter;
		private TextView lblNoPayoffs;

		private RelativeLayout rlAttachmentsSection;
		private CheckBox chkShowAllAttachments;
		private ImageButton cmdAddAttachment;
		private TextView lblSceneAttachments;
		private ListView lstAttachments;
		private SceneCardObjectListAdapter sceneCardObjectsListAdapter;
		private TextView lblNoAttachments;

		private LinearLayout llSceneCardsList;
		private TextView lblRearrange;
		private ListView lstSceneCards;
		/// <summary>
		/// Its Use value chooses what a tap in lstSceneCards_ItemClick does; that handler drops the
		/// adapter after acting.
		/// </summary>
		private SceneCardsListAdapter sceneCardsListAdapter;

		private LinearLayout llFiltering;

		private RadioGroup radSort;
		private RadioButton radSortScene;
		private RadioButton radSortChronologically;

		private TextView lblFilterColor;
		private Button cmdSelectColor;
		private TextView lblSelectedColor;

		private Button cmdSelectCharacter;
		private TextView lblSelectedCharacter;

		private Button cmdSelectLocation;
		private TextView lblSelectedLocation;

		/// <summary>
		/// Set to true when the filter activity is launched.
		/// </summary>
		private bool filtering;

		private Button cmdCancelFiltering;
		private Button cmdProceedFiltering;

		/// <summary>
		/// Pending choices that CmdProceedFiltering_Click copies onto the screenplay when
		/// confirmed.
		/// </summary>
		private short selectedSortMethod;
		private int selectedFilterColorID;
		private int selectedFilterCharacterID;
		private int selectedFilterLocationID;

		/// <summary>
		/// ID of the card the list screens treat as current; passed to ItemsListActivity and
		/// reported through LstSceneCardsItemClicked and AddNewSceneCard.
		/// </summary>
		private int viewingSceneCardID;

		/// <summary>
		/// Cleared once a card has been loaded into the form.
		/// </summary>
		private bool currentSceneCardChanged;
		private int viewMode;	//0 = scene cards, 1 = list of scene cards
		/// <summary>
		/// Public pictures directory, read once when the fragment object is built.
		/// </summary>
		private string photoPath = Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryPictures).ToString ();
		/// <summary>
		/// Root view inflated in OnCreateView; handlers use it for its context, for posting UI work
		/// and as the anchor of pop-ups.
		/// </summary>
		private View thisView;

		//For attaching pictures
		private Java.IO.File _file;
		private Java.IO.File _dir;
		/// <summary>
		/// Static, so one value is shared by every BoardFragment instance.
		/// </summary>
		public static Android.Graphics.Bitmap _bitmap;
		/// <summary>
		/// 1 after Take Photo and 2 after Choose From Existing, the same numbers passed as request
		/// codes to StartActivityForResult.
		/// </summary>
		private int _imageCaptureMethod;

		/// <summary>
		/// Asks the host for the current ordered cards; cmdView_Click and cmdAdd_Click replace
		/// sceneCards with the result when a handler is attached.
		/// </summary>
		public event ListSceneCardEventHandler RetrieveSceneCardList;
		public delegate List<SceneCard>ListSceneCardEventHandler();

		/// <summary>
		/// Raised after a card is deleted, moved to the other group or moved to the board, with the
		/// fragment view, the kind of removal and the card.
		/// </summary>
		public event Action<View, RemoveOption, SceneCard> SceneCardRemoved;

		/// <summary>
		/// Raised with viewingSceneCardID after any tap in the scene-card list.
		/// </summary>
		public event Action<int> LstSceneCardsItemClicked;
		/// <summary>
		/// Raised with the new card's ID after cmdAdd_Click inserts a card.
		/// </summary>
		public event Action<int> AddNewSceneCard;

		/// <summary>
		/// Raised by RefreshSceneCards after sceneCards has been emptied, so a handler can refill
		/// it.
		/// </summary>
		public event Action SceneCardsRefreshed;

		/// <summary>
		/// Sets the card and group through public fields, not an arguments bundle. Only the card ID
		/// goes into the saved state, so when the system rebuilds the fragment OnViewCreated gets
		/// the card back but WhichSceneCards keeps its default of 0.
		/// </summary>
		public static BoardFragment NewBoardFragment(SceneCard sceneCard, int whichSceneCards)
		{
			BoardFragment fragment = new BoardFragment() { SceneCard = sceneCard, WhichSceneCards = whichSceneCards};
			return fragment;
		}

		/// <summary>
		/// Saves only the card ID, under "_SceneCardID", which OnViewCreated reads back; nothing is
		/// written when SceneCard is null.
		/// </summary>
		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

			if (SceneCard != null) {
				outState.PutInt ("_SceneCardID", SceneCard.SceneCardID);
			}
		}

		/// <summary>
		/// Inflates without attaching to container, since the fragment manager adds the view
		/// itself; the root is kept in thisView for later handlers.
		/// </summary>
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			thisView = inflater.Inflate(Resource.Layout.BoardSceneCard, container, false);

			_utilityFunctions = new UtilityFunctions ();
			return thisView;
		}

		/// <summary>
		/// Wires every widget, then picks the screen. Order matters: widgets must be found before
		/// the visibility branch at the end, and the connection must be open before the screenplay
		/// and the card's child lists are read.
		/// </summary>
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);

			//get reference from the saved instance
			var sceneCardID = 0;
			// After a rebuild by the system, reload the card by its saved ID. GetSceneCard sets
			// the host activity itself because myActionBarActivity is not assigned until further
			// down.
			if (savedInstanceState != null) {
				sceneCardID = savedInstanceState.GetInt ("_SceneCardID");
				SceneCard = GetSceneCard (sceneCardID);
			}

			// Context of the inflated view, used for dialogs, pop-ups and intents.
			thisContext = thisView.Context;

			// Toolbar buttons; their handlers act on the card from
			// SceneCardForCurrentlyViewingSceneCardID.
			cmdAdvice = view.FindViewById<ImageButton> (Resource.Id.cmdAdvice);
			cmdAdvice.Click += cmdAdvice_Click;

			cmdDelete = view.FindViewById<ImageButton> (Resource.Id.cmdDelete);
			cmdDelete.Click += cmdDelete_Click;

			cmdView = view.FindViewById<ImageButton> (Resource.Id.cmdView);
			cmdView.Click += cmdView_Click;

			cmdFilter = view.FindViewById<ImageButton> (Resource.Id.cmdFilter);
			cmdFilter.Click += cmdFilter_Click;

			cmdAdd = view.FindViewById<ImageButton> (Resource.Id.cmdAdd);
			cmdAdd.Click += cmdAdd_Click;

			cmdRearrange = view.FindViewById<ImageButton> (Resource.Id.cmdRearrange);
			cmdRearrange.Click += CmdRearrange_Click;

			rlToolbar = view.FindViewById<RelativeLayout> (Resource.Id.rlToolbar);

			// Each alternate panel starts hidden; the branch at the end of this method shows the
			// one that fits.
			llMainCard = view.FindViewById<RelativeLayout> (Resource.Id.llMainCard);
			rlMethodology = view.FindViewById<RelativeLayout> (Resource.Id.rlMethodology);
			rlMethodology.Visibility = ViewStates.Gone;
			rlNoSceneCards = view.FindViewById<RelativeLayout> (Resource.Id.rlNoSceneCards);
			rlNoSceneCards.Visibility = ViewStates.Gone;
			cmdToTheBoard = view.FindViewById<ImageButton> (Resource.Id.cmdToTheBoard);
			cmdToTheBoard.Visibility = ViewStates.Gone;
			cmdToTheBoard.Click += CmdToTheBoard_Click;

			// Empty-board chooser: CmdOptionalProceed_Click reads these five boxes to decide which
			// extra cards to create inside their sections.
			rlOptionalSceneCards = view.FindViewById<RelativeLayout> (Resource.Id.rlOptionalSceneCards);
			rlOptionalSceneCards.Visibility = ViewStates.Gone;
			chkOptionalSetup = view.FindViewById<CheckBox> (Resource.Id.chkOptionalSetup);
			chkOptionalDebate = view.FindViewById<CheckBox> (Resource.Id.chkOptionalDebate);
			chkOptionalFun = view.FindViewById<CheckBox> (Resource.Id.chkOptionalFun);
			chkOptionalBadGuys = view.FindViewById<CheckBox> (Resource.Id.chkOptionalBadGuys);
			chkOptionalFivePoint = view.FindViewById<CheckBox> (Resource.Id.chkOptionalFivePoint);
			cmdOptionalProceed = view.FindViewById<Button> (Resource.Id.cmdOptionalProceed);
			cmdOptionalProceed.Click += CmdOptionalProceed_Click;

			// Each advice button beside an optional box opens CatAdvice on its own topic key.
			cmdAdviceOptionalSetup = view.FindViewById<ImageButton> (Resource.Id.cmdAdviceOptionalSetup);
			cmdAdviceOptionalSetup.Click += CmdAdviceOptionalSetup_Click;
			cmdAdviceOptionalDebate = view.FindViewById<ImageButton> (Resource.Id.cmdAdviceOptionalDebate);
			cmdAdviceOptionalDebate.Click += CmdAdviceOptionalDebate_Click;
			cmdAdviceOptionalFun = view.FindViewById<ImageButton> (Resource.Id.cmdAdviceOptionalFun);
			cmdAdviceOptionalFun.Click += CmdAdviceOptionalFun_Click;
			cmdAdviceOptionalBadGuys = view.FindViewById<ImageButton> (Resource.Id.cmdAdviceOptionalBadGuys);
			cmdAdviceOptionalBadGuys.Click += CmdAdviceOptionalBadGuys_Click;
			cmdAdviceOptionalFivePoint = view.FindViewById<ImageButton> (Resource.Id.cmdAdviceOptionalFivePoint);
			cmdAdviceOptionalFivePoint.Click += CmdAdviceOptionalFivePoint_Click;

			// List of the group's cards, hidden until list mode; a tap goes to
			// lstSceneCards_ItemClick.
			llSceneCardsList = view.FindViewById<LinearLayout> (Resource.Id.llSceneCardsList);
			llSceneCardsList.Visibility = ViewStates.Gone;
			lstSceneCards = view.FindViewById<ListView> (Resource.Id.lstSceneCards);
			lstSceneCards.ItemClick += lstSceneCards_ItemClick;
			lblRearrange = view.FindViewById<TextView> (Resource.Id.lblRearrange);
			rlNoSceneCardsMatchFiltering = view.FindViewById<RelativeLayout> (Resource.Id.rlNoSceneCardsMatchFiltering);
			rlNoSceneCardsMatchFiltering.Visibility = ViewStates.Gone;

			scrScrollView = view.FindViewById<ScrollView>(Resource.Id.scrScrollView);

			lblBeat = view.FindViewById<TextView> (Resource.Id.lblBeat);
			tfSceneHeading = view.FindViewById<EditText> (Resource.Id.tfSceneHeading);
			// Text fields save when they lose focus, not on each keystroke;
			// ForceFocusChangeOnEditTextWithFocus runs the same handlers before leaving the
			// screen.
			tfSceneHeading.FocusChange += tfSceneHeading_FocusChange;

			tfDescription = view.FindViewById<EditText> (Resource.Id.tfDescription);
			tfDescription.FocusChange += tfDescription_FocusChange;

			cmdEmotionalChangeAdvice = view.FindViewById<ImageButton> (Resource.Id.cmdEmotionalChangeAdvice);
			cmdEmotionalChangeAdvice.Click += cmdEmotionalChangeAdvice_Click;
			tfEmotionalChange = view.FindViewById<EditText> (Resource.Id.tfEmotionalChange);
			tfEmotionalChange.FocusChange += tfEmotionalChange_FocusChange;
			// Cycles the emotional change type through 0, 1 and 2 and recolors its own text.
			cmdEmotionalChange = view.FindViewById<Button> (Resource.Id.cmdEmotionalChange);
			cmdEmotionalChange.Click += cmdEmotionalChange_Click;

			cmdConflictAdvice = view.FindViewById<ImageButton> (Resource.Id.cmdConflictAdvice);
			cmdConflictAdvice.Click += cmdConflictAdvice_Click;
			tfConflict = view.FindViewById<EditText> (Resource.Id.tfConflict);
			tfConflict.FocusChange += tfConflict_FocusChange;

			// All six color squares share one handler, which keeps the tapped square in
			// pickingForColorCode.
			lblColor1 = view.FindViewById<TextView> (Resource.Id.lblColor1);
			lblColor1.Click += lblColorCode_Click;
			lblColor2 = view.FindViewById<TextView> (Resource.Id.lblColor2);
			lblColor2.Click += lblColorCode_Click;
			lblColor3 = view.FindViewById<TextView> (Resource.Id.lblColor3);
			lblColor3.Click += lblColorCode_Click;
			lblColor4 = view.FindViewById<TextView> (Resource.Id.lblColor4);
			lblColor4.Click += lblColorCode_Click;
			lblColor5 = view.FindViewById<TextView> (Resource.Id.lblColor5);
			lblColor5.Click += lblColorCode_Click;
			lblColor6 = view.FindViewById<TextView> (Resource.Id.lblColor6);
			lblColor6.Click += lblColorCode_Click;

			// The location can be typed (checked on focus loss) or picked from a pop-up list.
			tfLocation = view.FindViewById<EditText> (Resource.Id.tfLocation);
			tfLocation.FocusChange += tfLocation_FocusChange;
			cmdLocation = view.FindViewById<ImageButton> (Resource.Id.cmdLocation);
			cmdLocation.Click += cmdLocation_Click;

			// Typed dates and times are not parsed; the buttons open pickers and the boxes only
			// accept being emptied.
			tfStartDate = view.FindViewById<EditText> (Resource.Id.tfStartDate);
			tfStartDate.FocusChange += tfStartDate_FocusChange;
			cmdStartDate = view.FindViewById<ImageButton> (Resource.Id.cmdStartDate);
			cmdStartDate.Click += CmdStartDate_Click;
			tfStartTime = view.FindViewById<EditText> (Resource.Id.tfStartTime);
			tfStartTime.FocusChange += tfStartTime_FocusChange;
			cmdStartTime = view.FindViewById<ImageButton> (Resource.Id.cmdStartTime);
			cmdStartTime.Click += CmdStartTime_Click;
			tfEndDate = view.FindViewById<EditText> (Resource.Id.tfEndDate);
			tfEndDate.FocusChange += tfEndDate_FocusChange;
			cmdEndDate = view.FindViewById<ImageButton> (Resource.Id.cmdEndDate);
			cmdEndDate.Click += CmdEndDate_Click;
			tfEndTime = view.FindViewById<EditText> (Resource.Id.tfEndTime);
			tfEndTime.FocusChange += TfEndTime_FocusChange;
			cmdEndTime = view.FindViewById<ImageButton> (Resource.Id.cmdEndTime);
			cmdEndTime.Click += CmdEndTime_Click;

			tfNotes = view.FindViewById<EditText> (Resource.Id.tfNotes);
			tfNotes.FocusChange += tfNotes_FocusChange;

			// Each child section follows one pattern: a show-all box, a list with its own touch
			// listener, an adapter over a list field, a header label that shows a count and a
			// label for the empty case.
			rlCharactersSection = view.FindViewById<RelativeLayout> (Resource.Id.rlCharactersSection);
			chkShowAllCharacters = view.FindViewById<CheckBox> (Resource.Id.chkShowAllCharacters);
			chkShowAllCharacters.CheckedChange += chkShowAllCharacters_CheckedChange;
			lstCharacters = view.FindViewById<ListView> (Resource.Id.lstCharacters);
			// TheBoardListTouchListener is set on each of the four child lists; its behaviour is
			// defined in that class.
			lstCharacters.SetOnTouchListener (new TheBoardListTouchListener ());
			sceneCharactersListAdapter = new SceneCharactersListAdapter (Activity, sceneCardCharacters);
			lstCharacters.Adapter = sceneCharactersListAdapter;
			lstCharacters.ItemClick += lstCharacters_ItemClick;
			lstCharacters.ItemLongClick += LstCharacters_ItemLongClick;
			cmdAddCharacter = view.FindViewById<ImageButton> (Resource.Id.cmdAddCharacter);
			// Starts invisible; chkShowAllCharacters_CheckedChange makes it visible again only
			// when show-all is unchecked.
			cmdAddCharacter.Visibility = ViewStates.Invisible;
			lblSceneCharacters = view.FindViewById<TextView> (Resource.Id.lblSceneCharacters);
			lblNoCharacters = view.FindViewById<TextView> (Resource.Id.lblNoCharacters);
			lblNoCharacters.Visibility = ViewStates.Gone;

			rlSetupsSection = view.FindViewById<RelativeLayout> (Resource.Id.rlSetupsSection);
			chkShowAllSetups = view.FindViewById<CheckBox> (Resource.Id.chkShowAllSetups);
			chkShowAllSetups.CheckedChange += chkShowAllSetups_CheckedChange;
			lstSetups = view.FindViewById<ListView> (Resource.Id.lstSetups);
			// Adding a set-up or pay-off inserts an empty record and lets the host open it by ID.
			lstSetups.SetOnTouchListener (new TheBoardListTouchListener ());
			cmdAddSetup = view.FindViewById<ImageButton> (Resource.Id.cmdAddSetup);
			cmdAddSetup.Click += cmdAddSetup_Click;
			sceneSetupsListAdapter = new SceneSetupsListAdapter (Activity, sceneCardSetups);
			lstSetups.Adapter = sceneSetupsListAdapter;
			lstSetups.ItemClick += lstSetups_ItemClick;
			lblSceneSetups = view.FindViewById<TextView> (Resource.Id.lblSceneSetups);
			lblNoSetups = view.FindViewById<TextView> (Resource.Id.lblNoSetups);
			lblNoSetups.Visibility = ViewStates.Gone;

			rlPayoffsSection = view.FindViewById<RelativeLayout> (Resource.Id.rlPayoffsSection);
			chkShowAllPayoffs = view.FindViewById<CheckBox> (Resource.Id.chkShowAllPayoffs);
			chkShowAllPayoffs.CheckedChange += chkShowAllPayoffs_CheckedChange;
			lstPayoffs = view.FindViewById<ListView> (Resource.Id.lstPayoffs);
			lstPayoffs.SetOnTouchListener (new TheBoardListTouchListener ());
			cmdAddPayoff = view.FindViewById<ImageButton> (Resource.Id.cmdAddPayoff);
			cmdAddPayoff.Click += cmdAddPayoff_Click;
			scenePayoffsListAdapter = new ScenePayoffsListAdapter (Activity, sceneCardPayoffs);
			lstPayoffs.Adapter = scenePayoffsListAdapter;
			lstPayoffs.ItemClick += lstPayoffs_ItemClick;
			lblScenePayoffs = view.FindViewById<TextView> (Resource.Id.lblScenePayoffs);
			lblNoPayoffs = view.FindViewById<TextView> (Resource.Id.lblNoPayoffs);
			lblNoPayoffs.Visibility = ViewStates.Gone;

			rlAttachmentsSection = view.FindViewById<RelativeLayout> (Resource.Id.rlAttachmentsSection);
			chkShowAllAttachments = view.FindViewById<CheckBox> (Resource.Id.chkShowAllAttachments);
			chkShowAllAttachments.CheckedChange += chkShowAllAttachments_CheckedChange;
			lblSceneAttachments = view.FindViewById<TextView> (Resource.Id.lblSceneAttachments);
			lstAttachments = view.FindViewById<ListView> (Resource.Id.lstAttachments);
			// A tap changes the primary attachment or, in show-all mode, the link; a long press
			// opens the attachment.
			lstAttachments.SetOnTouchListener (new TheBoardListTouchListener ());
			cmdAddAttachment = view.FindViewById<ImageButton> (Resource.Id.cmdAddAttachment);
			cmdAddAttachment.Click += cmdAddAttachment_Click;
			lblNoAttachments = view.FindViewById<TextView> (Resource.Id.lblNoAttachments);
			lblNoAttachments.Visibility = ViewStates.Gone;
			sceneCardObjectsListAdapter = new SceneCardObjectListAdapter (Activity, sceneCardObjects);
			lstAttachments.Adapter = sceneCardObjectsListAdapter;
			lstAttachments.ItemClick += lstAttachments_ItemClick;
			lstAttachments.ItemLongClick += LstAttachments_ItemLongClick;

			// The host must be a ProjectActionBarActivity; the cast throws otherwise.
			myActionBarActivity = (ProjectActionBarActivity)Activity;

			screenplay = new Screenplay ();
			// Reopen the shared connection if closed; cmdView_Click, cmdFilter_Click and
			// CmdRearrange_Click close it before starting another activity.
			if (myActionBarActivity.db.State == System.Data.ConnectionState.Closed) {
				myActionBarActivity.db.Open ();
			}
			screenplay.InitWithDatabase (myActionBarActivity.db);

			// Board size and page count are copied into the helper here, before any of its
			// board-beat methods are called later in this fragment.
			_utilityFunctions.PageCount = screenplay.PageCount;
			_utilityFunctions.BoardZoomFactor = screenplay.BoardZoomFactor;
			_utilityFunctions.BoardPanelWidth = screenplay.BoardWidth;
			_utilityFunctions.BoardPanelHeight = screenplay.BoardHeight;

			Logline currentLogline = screenplay.CurrentLogline;

			// Colors the filter button and may show rearrange, so the branches below can still
			// hide rearrange afterwards.
			SetFilterImage ();

			rlNoSceneCards.Visibility = ViewStates.Gone;
			rlNoSceneCardsMatchFiltering.Visibility = ViewStates.Gone;
			rlOptionalSceneCards.Visibility = ViewStates.Gone;

			// Setup counts as incomplete when the title, logline or genre is empty or a beat lacks
			// text; only the methodology panel then shows. The null logline check comes before its
			// text is read, and || stops at the first true test.
			if (screenplay.ScreenplayTitle.Length == 0 || currentLogline == null || (currentLogline.LogLine.Length == 0) || (screenplay.Genre.Length == 0) || (screenplay.AnyBeatsNotFilledIn())) {
				llMainCard.Visibility = ViewStates.Gone;
				cmdFilter.Visibility = ViewStates.Gone;
				cmdView.Visibility = ViewStates.Gone;
				cmdDelete.Visibility = ViewStates.Gone;
				cmdAdd.Visibility = ViewStates.Gone;
				rlMethodology.Visibility = ViewStates.Visible;
				rlToolbar.Visibility = ViewStates.Gone;
			} else {
				// Branches are tried in order and read SceneCard.SceneCardID, so SceneCard must be
				// set. A filter is active when any of color, character or location ID is positive
				// or the sort method is 2. Example: group 1, card ID 0 and color filter 5 shows
				// the no-match panel; the same with no filter falls to the next branch and offers
				// to seed the board.
				if (((SceneCard.SceneCardID == 0) && (WhichSceneCards == 1)) && ((screenplay.BoardListFilterColorID>0) || (screenplay.BoardListFilterCharacterID>0) || (screenplay.BoardListFilterLocationID>0) || (screenplay.BoardListSortMethod == 2))) {
					llMainCard.Visibility = ViewStates.Gone;
					cmdFilter.Visibility = ViewStates.Visible;
					// Move the filter button to the right edge, level with the advice button,
					// because the buttons beside it are hidden.
					RelativeLayout.LayoutParams newLayout = new RelativeLayout.LayoutParams(cmdFilter.LayoutParameters);
					newLayout.AddRule(Android.Widget.LayoutRules.AlignParentRight);
					newLayout.AddRule(Android.Widget.LayoutRules.AlignTop, Resource.Id.cmdAdvice);
					newLayout.RightMargin = 30;
					newLayout.LeftMargin = 10;
					cmdFilter.LayoutParameters = newLayout;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
					cmdAdd.Visibility = ViewStates.Gone;
					cmdRearrange.Visibility = ViewStates.Gone;
					rlNoSceneCardsMatchFiltering.Visibility = ViewStates.Visible;
				} else if ((SceneCard.SceneCardID == 0) && (WhichSceneCards == 1)) {
					llMainCard.Visibility = ViewStates.Gone;
					cmdFilter.Visibility = ViewStates.Gone;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
					cmdAdd.Visibility = ViewStates.Gone;
					cmdRearrange.Visibility = ViewStates.Gone;
					rlOptionalSceneCards.Visibility = ViewStates.Visible;
					rlToolbar.Visibility = ViewStates.Gone;
					scrScrollView.Visibility = ViewStates.Gone;
				} else if ((SceneCard.SceneCardID == 0) && (WhichSceneCards == 2)) {
					llMainCard.Visibility = ViewStates.Gone;
					cmdFilter.Visibility = ViewStates.Gone;
					cmdView.Visibility = ViewStates.Gone;
					cmdDelete.Visibility = ViewStates.Gone;
					cmdAdd.Visibility = ViewStates.Gone;
					cmdRearrange.Visibility = ViewStates.Gone;
					cmdToTheBoard.Visibility = ViewStates.Gone;
					rlNoSceneCards.Visibility = ViewStates.Visible;
				} else if ((WhichSceneCards == 1) && ((screenplay.BoardListFilterColorID > 0) || (screenplay.BoardListFilterCharacterID > 0) || (screenplay.BoardListFilterLocationID > 0) || (screenplay.BoardListSortMethod == 2))) {
					llMainCard.Visibility = ViewStates.Visible;
					rlToolbar.Visibility = ViewStates.Visible;
					rlMethodology.Visibility = ViewStates.Gone;
					rlOptionalSceneCards.Visibility = ViewStates.Gone;
					cmdFilter.Visibility = ViewStates.Visible;
					cmdAdd.Visibility = ViewStates.Visible;
					cmdToTheBoard.Visibility = ViewStates.Gone;
					cmdView.Visibility = ViewStates.Visible;
					cmdDelete.Visibility = ViewStates.Visible;
					SelectCurrentlyViewingCard ();
				} else {
					llMainCard.Visibility = ViewStates.Visible;
					rlToolbar.Visibility = ViewStates.Visible;
					rlMethodology.Visibility = ViewStates.Gone;
					rlOptionalSceneCards.Visibility = ViewStates.Gone;
					// Group 1 adds filter, add and rearrange; group 2 swaps these for the
					// move-to-board button and puts the view button in the right-edge slot.
					switch (WhichSceneCards) {
					case 1:
						cmdFilter.Visibility = ViewStates.Visible;
						cmdAdd.Visibility = ViewStates.Visible;
						cmdRearrange.Visibility = ViewStates.Visible;
						cmdToTheBoard.Visibility = ViewStates.Gone;
						break;
					case 2:
						cmdFilter.Visibility = ViewStates.Gone;
						cmdAdd.Visibility = ViewStates.Gone;
						cmdRearrange.Visibility = ViewStates.Gone;
						cmdToTheBoard.Visibility = ViewStates.Visible;
						RelativeLayout.LayoutParams newLayout = new RelativeLayout.LayoutParams(cmdView.LayoutParameters);
						newLayout.AddRule(Android.Widget.LayoutRules.AlignParentRight);
						newLayout.AddRule(Android.Widget.LayoutRules.AlignTop, Resource.Id.cmdAdvice);
						newLayout.RightMargin = 30;
						newLayout.LeftMargin = 10;
						cmdView.LayoutParameters = newLayout;
						break;
					}
					cmdView.Visibility = ViewStates.Visible;
					cmdDelete.Visibility = ViewStates.Visible;
					// Chooses the ID to show and fills the form when one is found.
					SelectCurrentlyViewingCard ();
				}
			}
		}
			
		/// <summary>
		/// Opens a time picker for the end time, starting at the current time when the card has no
		/// end value (DateTime.MinValue); pickingForDate 2 sends the result to the end fields in
		/// OnTimeSet.
		/// </summary>
		void CmdEndTime_Click (object sender, EventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			pickingForDate = (short)2;
			TimePickerDialogFragment timeFragment;

			var end = DateTime.MinValue;
			if (DateTime.Compare (sceneCard.EndDateTime, end) == 0) {
				timeFragment = new TimePickerDialogFragment (this.Activity, System.DateTime.Now, this);
			} else {
				timeFragment = new TimePickerDialogFragment (this.Activity, sceneCard.EndDateTime, this);
			}
			timeFragment.Show (FragmentManager, null);
		}

		/// <summary>
		/// Same as the end time button, but opens a date picker whose result OnDateSet writes to
		/// the end date.
		/// </summary>
		void CmdEndDate_Click (object sender, EventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			pickingForDate = (short)2;
			DatePickerDialogFragment dateFragment;

			var end = DateTime.MinValue;
			if (DateTime.Compare (sceneCard.EndDateTime, end) == 0) {
				dateFragment = new DatePickerDialogFragment (this.Activity, System.DateTime.Now, this);
			} else {
				dateFragment = new DatePickerDialogFragment (this.Activity, sceneCard.EndDateTime, this);
			}
			dateFragment.Show (FragmentManager, null);
		}

		/// <summary>
		/// Start-time version: pickingForDate 1 routes the result to the start fields.
		/// </summary>
		void CmdStartTime_Click (object sender, EventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			pickingForDate = (short)1;
			TimePickerDialogFragment timeFragment;

			var end = DateTime.MinValue;
			if (DateTime.Compare (sceneCard.StartDateTime, end) == 0) {
				timeFragment = new TimePickerDialogFragment (this.Activity, System.DateTime.Now, this);
			} else {
				timeFragment = new TimePickerDialogFragment (this.Activity, sceneCard.StartDateTime, this);
			}
			timeFragment.Show (FragmentManager, null);
		}

		/// <summary>
		/// Start-date version: pickingForDate 1 routes OnDateSet to the start fields.
		/// </summary>
		void CmdStartDate_Click (object sender, EventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			pickingForDate = (short)1;
			DatePickerDialogFragment dateFragment;

			var end = DateTime.MinValue;
			if (DateTime.Compare (sceneCard.StartDateTime, end) == 0) {
				dateFragment = new DatePickerDialogFragment (this.Activity, System.DateTime.Now, this);
			} else {
				dateFragment = new DatePickerDialogFragment (this.Activity, sceneCard.StartDateTime, this);
			}
			dateFragment.Show (FragmentManager, null);
		}

		/// <summary>
		/// Asks for confirmation, then marks the card as on the board and renumbers the on-board
		/// cards. Nothing changes on No, which only dismisses the dialog through CancelClicked.
		/// </summary>
		void CmdToTheBoard_Click (object sender, EventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			var cardIndex = sceneCards.IndexOf (sceneCard);

			AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);

			builder.SetTitle ("Move this scene card to The Board?");
			builder.SetNegativeButton ("No", CancelClicked);
			// Save first so the change to OnBoard is stored before the on-board cards are read
			// back.
			builder.SetPositiveButton ("Yes", (s, eargs) => {
				sceneCard.OnBoard = (short)1;
				sceneCard.Save ();

				var theSceneCards = new List<SceneCard> ();

				// On-board cards are loaded by ID from the database with the activity's
				// connection, each as a new object.
				SqliteCommand cmd = new SqliteCommand ("SELECT SceneCardID FROM SceneCard WHERE OnBoard = 1", myActionBarActivity.db);
				cmd.CommandType = System.Data.CommandType.Text;

				SqliteDataReader r = cmd.ExecuteReader ();
				while (r.Read()) {
					SceneCard theSceneCard = new SceneCard();
					theSceneCard.InitWithID (Convert.ToInt32 (r ["SceneCardID"]), myActionBarActivity.db);
					theSceneCards.Add(theSceneCard);
				}
				r.Close ();
				r.Dispose ();
				cmd.Dispose ();

				// The moved card object is appended before sorting so that it receives a SortOrder
				// in the same pass.
				theSceneCards.Add(sceneCard);

				// SortSceneCardsByCurrentBeatLeftPercentage sets the order; its rules live in that
				// comparer.
				var compareBeatNumbersAscending = new SortSceneCardsByCurrentBeatLeftPercentage ();
				theSceneCards.Sort (compareBeatNumbersAscending);

				var newSortOrder = (short)0;
				// SortOrder follows sorted position starting at 1, so the card sorted third gets
				// 3; every card is saved.
				foreach (SceneCard theCard in theSceneCards) {
					newSortOrder = (short)(newSortOrder + 1);
					theCard.SortOrder = newSortOrder;
					theCard.Save ();
				}

				// Raised without a null check, so a handler must be attached before Yes is
				// pressed; it reports the SceneCard field.
				SceneCardRemoved (thisView, RemoveOption.MoveToBoard, SceneCard);
			});
			builder.Show ();
		}



		/// <summary>
		/// Long press opens the attachment only outside show-all mode; in show-all mode rows can be
		/// unsaved candidates that have no link yet.
		/// </summary>
		void LstAttachments_ItemLongClick (object sender, AdapterView.ItemLongClickEventArgs e)
		{
			if (!chkShowAllAttachments.Checked) {
				var sceneCardObject = sceneCardObjects [e.Position];
				myActionBarActivity.GoToAttachmentID (sceneCardObject.AttachedObjectID);
			}
		}

		/// <summary>
		/// Long press opens the character only outside show-all mode, where every row is a saved
		/// link of this card.
		/// </summary>
		void LstCharacters_ItemLongClick (object sender, AdapterView.ItemLongClickEventArgs e)
		{
			var sceneCardCharacter = sceneCardCharacters [e.Position];
			if (!chkShowAllCharacters.Checked) {
				myActionBarActivity.GoToCharacterID (sceneCardCharacter.CharacterID);
			}
		}

		/// <summary>
		/// Saves any field being edited, then opens the item list in position-picking mode (Use 2)
		/// for the viewed card. The connection string goes in the intent and the shared connection
		/// is closed before launch; OnViewCreated reopens it if it finds it closed.
		/// </summary>
		void CmdRearrange_Click (object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus ();
			Intent myIntent = new Intent (thisContext, typeof(ItemsListActivity));
			myIntent.PutExtra ("Section", "SelectPositionForSceneCard");
			myIntent.PutExtra ("ItemID", viewingSceneCardID);
			myIntent.PutExtra ("Use", 2);
			myIntent.PutExtra ("DatabasePath", screenplay.database.ConnectionString);
			screenplay.database.Close ();
			StartActivity (myIntent);
		}

		/// <summary>
		/// Each advice button opens CatAdvice with a fixed topic key; the text for a key is chosen
		/// by that activity.
		/// </summary>
		void CmdAdviceOptionalFivePoint_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "BOARDSECTION4POPUP5");
			StartActivity (myIntent);
		}

		void CmdAdviceOptionalBadGuys_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "INTERNALEXTERNAL");
			StartActivity (myIntent);
		}

		void CmdAdviceOptionalFun_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "BSTORY");
			StartActivity (myIntent);
		}

		void CmdAdviceOptionalDebate_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "DEBATEATWORKHOMEPLAY");
			StartActivity (myIntent);
		}

		void CmdAdviceOptionalSetup_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "BOARDSECTION1POPUP6");
			StartActivity (myIntent);
		}

		/// <summary>
		/// Seeds an empty board: one card for each story beat 1 to 15, each in a fixed board beat
		/// section, plus optional white sub-cards inside five sections when their boxes are
		/// checked. Each card is inserted at once, appended to sceneCards and given one ScriptPart
		/// of type Action with SortOrder 1. SortOrder counts up across all cards in creation order,
		/// and the host's RefreshBoard redraws at the end.
		/// </summary>
		void CmdOptionalProceed_Click (object sender, EventArgs e)
		{
			// Shared counter; each card increments it before saving, so the first card gets 1 and
			// later ones follow in creation order.
			var sortOrder = (short)0;
			// Step sizes used to space optional cards evenly inside one section; recomputed for
			// each checked section.
			var heightOfHomeWorkPlay = (float)0;
			var widthOfHomeWorkPlay = (float)0;

			ScriptElement theElement;

			// Beat 1 card, placed in section 1.
			var sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			// If the beat text already starts with the beat's name it is used unchanged; otherwise
			// the name and a newline go in front. Example: "A quiet street" becomes "Opening
			// Image\nA quiet street".
			var theBeat = screenplay.BeatForBeatNumber (1);
			if (theBeat.Description.IndexOf ("Opening Image") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Opening Image\n" + theBeat.Description;
			}
			theBeat = null;
			// Beat cards take color code 1 in the first slot; optional cards below use 0, drawn
			// white.
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)1;
			sceneCard.CurrentBeatSection = 1;
			sceneCard.PageNumber = 1;
			// The first card uses fixed offsets of 4 rather than the helper's section position.
			// Example: with a board 800 high, PercentageVertical is 4 / 800 = 0.005.
			sceneCard.PositionLeft = 4; //adjust to fit in beat
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (1);
			sceneCard.PositionTop = 4; //adjust to fit in beat
			sceneCard.PercentageVertical = (float)4 / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);
			// The first seeded card becomes the viewed card.
			viewingSceneCardID = sceneCard.SceneCardID;

			// Every seeded card gets one script part of the Action element type, with SortOrder 1.
			ScriptPart thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (2);
			if (theBeat.Description.IndexOf ("Theme Stated") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Theme Stated\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)2;
			// Beat 2 goes in section 3. The beat-to-section map used in this method is 1→1, 2→3,
			// 3→4, 4→5, 5→6, 6→7, 7→10, 8→11, 9→12, 10→14, 11→15, 12→16, 13→17, 14→19, 15→20, so
			// sections 8, 13 and 18, which RefreshScenesForSelection lists as headings with no
			// cards, receive none.
			sceneCard.CurrentBeatSection = 3;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (3);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (3);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (3);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (3); //adjust to fit in beat
			// The float cast makes this a fractional share of board height rather than a
			// whole-number division.
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (3);
			if (theBeat.Description.IndexOf ("Set-Up") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Set-Up\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)3;
			sceneCard.CurrentBeatSection = 4;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (4);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (4);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (4);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (4); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;

			// Set-Up option: three white cards, HOME, WORK and PLAY, in section 4. The section's
			// page span and width are each cut into quarters and card k sits k quarters in.
			// Example: pages 10 to 22 give a step of 3, so the cards land on pages 13, 16 and 19.
			if (chkOptionalSetup.Checked) {
				heightOfHomeWorkPlay = ((_utilityFunctions.EndingPageNumberForBoardBeat (4)) - (_utilityFunctions.BeginningPageNumberForBoardBeat (4))) / 4f;
				// Horizontal span of the section: its width times (ending percentage minus
				// beginning percentage), then split into the same number of parts.
				widthOfHomeWorkPlay = (float)(_utilityFunctions.BoardWidthForBoardBeatSection (4) * _utilityFunctions.EndingPercentageForBoardBeat (4) - _utilityFunctions.BoardWidthForBoardBeatSection (4) * _utilityFunctions.BeginningPercentageForBoardBeat (4));
				widthOfHomeWorkPlay = widthOfHomeWorkPlay / 4;

				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Set-Up" + "\n" + "HOME";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 4;
				// The short and int casts drop fractions: a page of 12.75 is stored as 12.
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (4) + heightOfHomeWorkPlay));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (4) + widthOfHomeWorkPlay);
				// Unlike beat cards, which take the helper's beginning percentage, sub-cards
				// derive their horizontal percentage from their own left position.
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (4);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (4);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Set-Up" + "\n" + "WORK";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 4;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (4) + (heightOfHomeWorkPlay * 2)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (4) + (widthOfHomeWorkPlay * 2));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (4);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (4);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Set-Up" + "\n" + "PLAY";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 4;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (4) + (heightOfHomeWorkPlay * 3)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (4) + (widthOfHomeWorkPlay * 3));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (4);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (4);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
			}

			// Beat 4 card in section 5; it is created after the optional Set-Up cards, so its
			// SortOrder comes after theirs when that box is checked.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (4);
			if (theBeat.Description.IndexOf ("Catalyst") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Catalyst\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)4;
			sceneCard.CurrentBeatSection = 5;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (5);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (5);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (5);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (5); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (5);
			if (theBeat.Description.IndexOf ("Debate") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Debate\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)5;
			sceneCard.CurrentBeatSection = 6;
			// From here on the helper calls read the section back from CurrentBeatSection, which
			// was set just above.
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;

			// Debate option: two white cards, HOME and WORK, in section 6, split into thirds.
			// Example: pages 12 to 18 give a step of 2, so pages 14 and 16.
			if (chkOptionalDebate.Checked) {
				heightOfHomeWorkPlay = ((_utilityFunctions.EndingPageNumberForBoardBeat (6)) - (_utilityFunctions.BeginningPageNumberForBoardBeat (6))) / 3f;
				widthOfHomeWorkPlay = (float)(_utilityFunctions.BoardWidthForBoardBeatSection (6) * _utilityFunctions.EndingPercentageForBoardBeat (6) - _utilityFunctions.BoardWidthForBoardBeatSection (6) * _utilityFunctions.BeginningPercentageForBoardBeat (6));
				widthOfHomeWorkPlay = widthOfHomeWorkPlay / 3;

				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Debate" + "\n" + "HOME";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 6;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + heightOfHomeWorkPlay));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + widthOfHomeWorkPlay);
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Debate" + "\n" + "WORK";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 6;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 2)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 2));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
			}

			// Beat 6 card in section 7.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (6);
			if (theBeat.Description.IndexOf ("Break into Two") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Break into Two\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)6;
			sceneCard.CurrentBeatSection = 7;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			// Beat 7 card goes to section 10, skipping sections 8 and 9.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (7);
			if (theBeat.Description.IndexOf ("B Story") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "B Story\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)7;
			sceneCard.CurrentBeatSection = 10;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (8);
			if (theBeat.Description.IndexOf ("Fun and Games") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Fun and Games\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)8;
			sceneCard.CurrentBeatSection = 11;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;

			// Fun option: four white cards in section 11, split into fifths, alternating "B Story"
			// and "Fun and Games". Example: pages 30 to 55 give a step of 5, so pages 35, 40, 45
			// and 50.
			if (chkOptionalFun.Checked) {
				heightOfHomeWorkPlay = ((_utilityFunctions.EndingPageNumberForBoardBeat (11)) - (_utilityFunctions.BeginningPageNumberForBoardBeat (11))) / 5f;
				widthOfHomeWorkPlay = (float)(_utilityFunctions.BoardWidthForBoardBeatSection (11) * _utilityFunctions.EndingPercentageForBoardBeat (11) - _utilityFunctions.BoardWidthForBoardBeatSection (11) * _utilityFunctions.BeginningPercentageForBoardBeat (11));
				widthOfHomeWorkPlay = widthOfHomeWorkPlay / 5;

				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				// Unlike the other optional cards, these descriptions have no second line.
				sceneCard.Description = "B Story";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 11;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Fun and Games";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 11;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 2)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 2));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "B Story";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 11;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 3)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 3));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Fun and Games";
				sceneCard.ColorLegend1ID = 0; //just a white color - no entry in the colorCode table
				sceneCard.BeatCardNumber = (short)0; //no tab and not a card
				sceneCard.CurrentBeatSection = 11;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 4)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 4));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
			}

			// Beat 9 card in section 12.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (9);
			if (theBeat.Description.IndexOf ("Midpoint") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Midpoint\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)9;
			sceneCard.CurrentBeatSection = 12;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			// Beat 10 card in section 14, skipping 13.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (10);
			if (theBeat.Description.IndexOf ("Bad Guys Close In") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Bad Guys Close In\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)10;
			sceneCard.CurrentBeatSection = 14;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;

			// Bad Guys option: four white cards in section 14, split into fifths, alternating
			// EXTERNAL and INTERNAL.
			if (chkOptionalBadGuys.Checked) {
				heightOfHomeWorkPlay = ((_utilityFunctions.EndingPageNumberForBoardBeat (14)) - (_utilityFunctions.BeginningPageNumberForBoardBeat (14))) / 5f;
				widthOfHomeWorkPlay = (float)(_utilityFunctions.BoardWidthForBoardBeatSection (14) * _utilityFunctions.EndingPercentageForBoardBeat (14) - _utilityFunctions.BoardWidthForBoardBeatSection (14) * _utilityFunctions.BeginningPercentageForBoardBeat (14));
				widthOfHomeWorkPlay = widthOfHomeWorkPlay / 5;

				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Bad Guys Close In" + "\n" + "EXTERNAL";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 14;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Bad Guys Close In" + "\n" + "INTERNAL";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 14;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 2)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 2));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Bad Guys Close In" + "\n" + "EXTERNAL";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 14;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 3)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 3));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Bad Guys Close In" + "\n" + "INTERNAL";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 14;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 4)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 4));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
			}

			// Beat 11 card in section 15.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (11);
			if (theBeat.Description.IndexOf ("All Is Lost") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "All Is Lost\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)11;
			sceneCard.CurrentBeatSection = 15;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			// Beat 12 card in section 16.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (12);
			if (theBeat.Description.IndexOf ("Dark Night of the Soul") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Dark Night of the Soul\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)12;
			sceneCard.CurrentBeatSection = 16;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			// Beat 13 card in section 17.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (13);
			if (theBeat.Description.IndexOf ("Break into Three") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Break into Three\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)13;
			sceneCard.CurrentBeatSection = 17;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;
			// Beat 14 card in section 19, skipping 18.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (14);
			if (theBeat.Description.IndexOf ("Finale") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Finale\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)14;
			sceneCard.CurrentBeatSection = 19;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;

			// Finale option: five white cards in section 19, split into sixths, one for each named
			// step from "Gathering the Team" to "Execution of the New Plan".
			if (chkOptionalFivePoint.Checked) {
				heightOfHomeWorkPlay = ((_utilityFunctions.EndingPageNumberForBoardBeat (19)) - (_utilityFunctions.BeginningPageNumberForBoardBeat (19))) / 6f;
				widthOfHomeWorkPlay = (float)(_utilityFunctions.BoardWidthForBoardBeatSection (19) * _utilityFunctions.EndingPercentageForBoardBeat (19) - _utilityFunctions.BoardWidthForBoardBeatSection (19) * _utilityFunctions.BeginningPercentageForBoardBeat (19));
				widthOfHomeWorkPlay = widthOfHomeWorkPlay / 6;

				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Finale" + "\n" + "Gathering the Team";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 19;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Finale" + "\n" + "Executing the Plan";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 19;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 2)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 2));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Finale" + "\n" + "High Tower Surprise";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 19;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 3)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 3));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Finale" + "\n" + "Dig, Deep Down";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 19;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 4)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 4));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
				sceneCard = new SceneCard ();
				sceneCard.ScreenplayID = screenplay.ScreenplayID;
				sceneCard.OnBoard = (short)1;
				sceneCard.Heading = "SCENE HEADING";
				sceneCard.Description = "Finale" + "\n" + "Execution of the New Plan";
				sceneCard.ColorLegend1ID = 0;
				sceneCard.BeatCardNumber = (short)0;
				sceneCard.CurrentBeatSection = 19;
				sceneCard.PageNumber = ((short)(_utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection) + (heightOfHomeWorkPlay * 5)));
				sceneCard.PositionLeft = (int)(_utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection) + (widthOfHomeWorkPlay * 5));
				sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
				sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
				sortOrder = (short)(sortOrder + 1);
				sceneCard.SortOrder = sortOrder;
				sceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Add (sceneCard);

				thePart = new ScriptPart ();
				thePart.SceneCardID = sceneCard.SceneCardID;
				thePart.SortOrder = (short)1;
				theElement = screenplay.ScriptElementForType ("Action");
				thePart.ElementTypeID = theElement.ScriptElementID;
				thePart.InsertIntoDatabase (myActionBarActivity.db);

				sceneCard = null;
			}

			// Beat 15 card, the last, in section 20.
			sceneCard = new SceneCard ();
			sceneCard.ScreenplayID = screenplay.ScreenplayID;
			sceneCard.OnBoard = (short)1;
			sceneCard.Heading = "SCENE HEADING";
			theBeat = screenplay.BeatForBeatNumber (15);
			if (theBeat.Description.IndexOf ("Final Image") == 0) {
				sceneCard.Description = theBeat.Description;
			} else {
				sceneCard.Description = "Final Image\n" + theBeat.Description;
			}
			theBeat = null;
			sceneCard.ColorLegend1ID = 1;
			sceneCard.BeatCardNumber = (short)15;
			sceneCard.CurrentBeatSection = 20;
			sceneCard.PageNumber = _utilityFunctions.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionLeft = _utilityFunctions.LeftForBoardBeatSection (sceneCard.CurrentBeatSection);
			sceneCard.PercentageHorizontal = _utilityFunctions.BeginningPercentageForBoardBeat (sceneCard.CurrentBeatSection);
			sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (sceneCard.CurrentBeatSection); //adjust to fit in beat
			sceneCard.PercentageVertical = (float)sceneCard.PositionTop / screenplay.BoardHeight;
			sortOrder = (short)(sortOrder + 1);
			sceneCard.SortOrder = sortOrder;
			sceneCard.InsertIntoDatabase (myActionBarActivity.db);
			sceneCards.Add (sceneCard);

			thePart = new ScriptPart ();
			thePart.SceneCardID = sceneCard.SceneCardID;
			thePart.SortOrder = (short)1;
			theElement = screenplay.ScriptElementForType ("Action");
			thePart.ElementTypeID = theElement.ScriptElementID;
			thePart.InsertIntoDatabase (myActionBarActivity.db);

			sceneCard = null;

			// The host redraws the board after every insert has finished.
			myActionBarActivity.RefreshBoard ();

		}

		/// <summary>
		/// On losing focus, saves the notes when they differ from the stored value. string.Compare
		/// is case-sensitive and treats a null value as different from an empty box, so a null note
		/// is saved once as an empty string.
		/// </summary>
		void tfNotes_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus) {
				var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
				if (string.Compare (sceneCard.Notes, tfNotes.Text) == 0) {
					return;
				}
				sceneCard.Notes = tfNotes.Text;
				sceneCard.Save ();
			}
		}

		/// <summary>
		/// Saves the description when it changes. Beat cards (BeatCardNumber above 0) also copy the
		/// text to their beat so both stay the same; optional cards with 0 leave every beat
		/// untouched.
		/// </summary>
		void tfDescription_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus) {
				var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
				if (string.Compare (sceneCard.Description, tfDescription.Text) == 0) {
					return;
				}
				sceneCard.Description = tfDescription.Text;
				sceneCard.Save ();

				if (sceneCard.BeatCardNumber > 0) {
					var theBeat = screenplay.BeatForBeatNumber (sceneCard.BeatCardNumber);
					theBeat.Description = tfDescription.Text;
					theBeat.Save ();
				}
			}
		}

		/// <summary>
		/// Both sides are upper-cased before comparing, so a change of letter case alone is not
		/// saved.
		/// </summary>
		void tfSceneHeading_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus) {
				var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
				if (string.Compare (sceneCard.Heading.ToUpper (), tfSceneHeading.Text.ToUpper ()) == 0) {
					return;
				}
				sceneCard.Heading = tfSceneHeading.Text;
				sceneCard.Save ();
			}
		}

		/// <summary>
		/// Saves the conflict text only when it differs from the stored value.
		/// </summary>
		void tfConflict_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus) {
				var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
				if (string.Compare (sceneCard.Conflict, tfConflict.Text) == 0) {
					return;
				}
				sceneCard.Conflict = tfConflict.Text;
				sceneCard.Save ();
			}
		}

		/// <summary>
		/// Saves the emotional change text only when it differs from the stored value.
		/// </summary>
		void tfEmotionalChange_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			if (!e.HasFocus) {
				var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
				if (string.Compare (sceneCard.EmotionalChange, tfEmotionalChange.Text) == 0) {
					return;
				}
				sceneCard.EmotionalChange = tfEmotionalChange.Text;
				sceneCard.Save ();
			}
		}

		/// <summary>
		/// Handles a tap in the scene-card list in the mode held by the adapter's Use: 1 jumps to
		/// the tapped card, 2 moves the current card to the tapped place. Both modes return to the
		/// card view, and LstSceneCardsItemClicked is raised with viewingSceneCardID even when a
		/// heading row was tapped in mode 1.
		/// </summary>
		void lstSceneCards_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// e.Position indexes sceneCardListObjects, the rows RefreshScenesForSelection built.
			var sceneCardListObject = sceneCardListObjects [e.Position];
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			switch (sceneCardsListAdapter.Use) {
			case 1:
				//view card
				switch (sceneCardListObject.ObjectType) {
				//only allow selecting of a scene card
				case 3:
					// Only type 3 rows (cards) act in view mode; the list is closed and its
					// adapter dropped before the ID is updated.
					llSceneCardsList.Visibility = ViewStates.Gone;
					llMainCard.Visibility = ViewStates.Visible;
					cmdView.SetImageResource (Resource.Drawable.ScenesLargeIcon);
					cmdRearrange.Visibility = ViewStates.Visible;
					lstSceneCards.Adapter = null;
					sceneCardsListAdapter = null;
					viewMode = 0;

					// viewingSceneCardID changes only when the tapped card is also in sceneCards.
					foreach (SceneCard theCard in sceneCards) {
						if (theCard.SceneCardID == sceneCardListObject.SceneCard.SceneCardID) {
							viewingSceneCardID = theCard.SceneCardID;
							break;
						}
					}
					break;
				}
				break;
			case 2:
				//reposition scene card
				if (e.Position <= 1) {
					return;
				}
				// Rows 0 and 1 cannot receive a card, and neither can a type 2 heading directly
				// under a type 1 heading.
				if ((sceneCardListObject.ObjectType == 2) && (sceneCardListObjects [e.Position - 1].ObjectType == 1)) {
					return;
				}

				// A drop on a heading row puts the card in section BoardBeatNumber − 1, so the
				// heading for board beat 5 gives section 4, and then finds its place in sceneCards
				// below.
				switch (sceneCardListObject.ObjectType) {
				case 1:
				case 2:
					//set the beat card number
					sceneCard.CurrentBeatSection = Convert.ToInt16 (sceneCardListObject.BoardBeatNumber - 1);
					sceneCard.Save ();

					//loop thru the list above it until you get to the first SceneCard. Reorder based on that one
					var currentIndex = sceneCardListObjects.IndexOf (sceneCardListObject);
					var firstSceneCardOfSection = false;
					// The loop walks upward from the tapped row and moves the card after the
					// nearest scene-card row it meets, then stops. If the adjusted index passes
					// the card's own position, it is reduced by one to make up for the Remove.
					for (int x = currentIndex - 1; x > 1; x--) {
						var sceneCardObject = sceneCardListObjects [x];
						if (sceneCardObject.ObjectType == 3) {
							// Example: moving the card at index 2 after the card at index 6 gives
							// i = 7, which is above 2, so i = 6; after Remove the target sits at 5
							// and inserting at 6 lands right after it.
							var i = sceneCards.IndexOf (sceneCardObject.SceneCard) + 1;
							if (i > sceneCards.IndexOf(sceneCard)) {
								i = i - 1;
							}
							sceneCards.Remove (sceneCard);
							sceneCards.Insert (i, sceneCard);
							firstSceneCardOfSection = true;
							break;
						}
					}

					// No card row was found above row 2, so the card goes to the front of
					// sceneCards.
					if (!firstSceneCardOfSection) {
						sceneCards.Remove (sceneCard);
						sceneCards.Insert (0, sceneCard);
					}
					break;
				// A drop on a card row takes that card's section and places the moved card just
				// before it. Example: moving index 1 onto index 4 gives j = 3; after Remove the
				// target is at 3, the moved card takes 3 and the target shifts to 4.
				case 3:
					sceneCard.CurrentBeatSection = sceneCardListObject.SceneCard.CurrentBeatSection;
					sceneCard.Save ();

					var j = sceneCards.IndexOf (sceneCardListObject.SceneCard);
					if (j > sceneCards.IndexOf(sceneCard)) {
						j = j - 1;
					}
					sceneCards.Remove (sceneCard);
					sceneCards.Insert (j, sceneCard);
					break;
				}
				// Renumbers every card from the new order and respaces the destination section.
				ResetPositionForSceneCard (sceneCard);

				llSceneCardsList.Visibility = ViewStates.Gone;
				llMainCard.Visibility = ViewStates.Visible;
				cmdView.SetImageResource (Resource.Drawable.ScenesLargeIcon);
				cmdRearrange.Visibility = ViewStates.Visible;
				viewingSceneCardID = sceneCard.SceneCardID;
				lstSceneCards.Adapter = null;
				sceneCardsListAdapter = null;
				viewMode = 0;

				break;
			}
			if (LstSceneCardsItemClicked != null) {
				LstSceneCardsItemClicked (viewingSceneCardID);
			}
		}

		/// <summary>
		/// Writes SortOrder 1 to n from the current order of sceneCards and saves every card. Then
		/// all cards sharing the given card's section get page numbers spread evenly down that
		/// section's page span, and one shared left edge of section left plus one horizontal step.
		/// </summary>
		private void ResetPositionForSceneCard (SceneCard theSceneCard)
		{

			var sortOrder = (short)0;
			foreach (SceneCard theCard in sceneCards) {
				sortOrder = (short)(sortOrder + 1);
				theCard.SortOrder = sortOrder;
				theCard.Save ();
			}
				
			// Count of cards in the section, the caller's own card included, which becomes the
			// divisor of both steps below.
			var totalScenesInBeat = (float)0;
			foreach (SceneCard theCard in sceneCards) {
				if (theCard.CurrentBeatSection == theSceneCard.CurrentBeatSection) {
					totalScenesInBeat = totalScenesInBeat + 1;
				}
			}

			// Example: section pages 30 to 45 with 3 cards give a step of 5, so the cards get
			// pages 30, 35 and 40 in list order.
			var verticalSpacer = (_utilityFunctions.EndingPageNumberForBoardBeat (theSceneCard.CurrentBeatSection) - _utilityFunctions.BeginningPageNumberForBoardBeat (theSceneCard.CurrentBeatSection)) / totalScenesInBeat;
			var horizontalSpacer = (float)(_utilityFunctions.BoardWidthForBoardBeatSection (theSceneCard.CurrentBeatSection) * _utilityFunctions.EndingPercentageForBoardBeat (theSceneCard.CurrentBeatSection) - _utilityFunctions.BoardWidthForBoardBeatSection (theSceneCard.CurrentBeatSection) * _utilityFunctions.BeginningPercentageForBoardBeat (theSceneCard.CurrentBeatSection)) / totalScenesInBeat;

			var cardCount = (short)0;
			foreach (SceneCard theCard in sceneCards) {
				if (theCard.CurrentBeatSection == theSceneCard.CurrentBeatSection) {
					cardCount = (short)(cardCount + 1);
					// Convert.ToInt16 rounds to the nearest whole number, halves to even, whereas
					// the casts used when seeding truncate.
					theCard.PageNumber = Convert.ToInt16 (_utilityFunctions.BeginningPageNumberForBoardBeat (theSceneCard.CurrentBeatSection) + (verticalSpacer * (cardCount - 1)));
					theCard.PositionLeft = Convert.ToInt16 (_utilityFunctions.LeftForBoardBeatSection (theSceneCard.CurrentBeatSection) + horizontalSpacer);
					theCard.PercentageHorizontal = (float)theCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (theSceneCard.CurrentBeatSection);
					theCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (theSceneCard.CurrentBeatSection); //adjust to fit in beat
					theCard.PercentageVertical = (float)theCard.PositionTop / screenplay.BoardHeight;
					theCard.Save ();
				}
			}
		}
			
		/// <summary>
		/// When the end time box is emptied, keeps the date but sets the time to midnight; any
		/// other text is replaced by the stored time, so typed times are never parsed and change
		/// only through the picker.
		/// </summary>
		void TfEndTime_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			if (!e.HasFocus) {
				if (tfEndTime.Text.Length == 0) {
					// The three-part DateTime constructor gives midnight; for an empty MinValue
					// date the result is MinValue again.
					var timeWithNoSeconds = new DateTime (sceneCard.EndDateTime.Year, sceneCard.EndDateTime.Month, sceneCard.EndDateTime.Day);
					sceneCard.EndDateTime = timeWithNoSeconds;
					sceneCard.Save ();
					tfEndTime.Text = "";
				} else {
					tfEndTime.Text = sceneCard.EndDateTime.ToShortTimeString ();
				}

			}
		}

		/// <summary>
		/// Start-time version: emptying the box resets the time to midnight, anything else is
		/// overwritten with the stored time.
		/// </summary>
		void tfStartTime_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			if (!e.HasFocus) {
				if (tfStartTime.Text.Length == 0) {
					var timeWithNoSeconds = new DateTime (sceneCard.StartDateTime.Year, sceneCard.StartDateTime.Month, sceneCard.StartDateTime.Day);
					sceneCard.StartDateTime = timeWithNoSeconds;
					sceneCard.Save ();
					tfStartTime.Text = "";
				} else {
					tfStartTime.Text = sceneCard.StartDateTime.ToShortTimeString ();
				}
			}
		}

		/// <summary>
		/// In show-all mode a tap toggles the link: a saved row (ID above 0) is deleted and its ID
		/// zeroed so a second tap re-inserts it, and an unsaved candidate is inserted. Otherwise
		/// the tapped row becomes the primary one after the first row flagged 1 is cleared.
		/// </summary>
		void lstAttachments_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			var sceneCardObject = sceneCardObjects [e.Position];
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			if (chkShowAllAttachments.Checked) {
				if (sceneCardObject.SceneCardObjectID > 0) {
					sceneCardObject.Delete ();
					sceneCardObject.SceneCardObjectID = 0;
				} else {
					sceneCardObject.InsertIntoDatabase (myActionBarActivity.db);
				}
			} else {
				foreach (SceneCardObject theObject in sceneCardObjects) {
					if (theObject.PrimaryDisplayFlag == 1) {
						theObject.PrimaryDisplayFlag = 0;
						theObject.Save ();
						break;
					}
				}
				sceneCardObject.PrimaryDisplayFlag = 1;
				sceneCardObject.Save ();
			}
			sceneCardObjectsListAdapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Only in show-all mode: a tap moves the pay-off between this card and 0, which
		/// RefreshSceneCardPayoffs lists as unassigned, and saves it.
		/// </summary>
		void lstPayoffs_ItemClick (object sender,AdapterView.ItemClickEventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			var scenePayoff = sceneCardPayoffs [e.Position];
			if (chkShowAllPayoffs.Checked) {
				if (scenePayoff.SceneCardID > 0) {
					scenePayoff.SceneCardID = 0;
				} else {
					scenePayoff.SceneCardID = sceneCard.SceneCardID;
				}
				scenePayoff.Save ();
				scenePayoffsListAdapter.NotifyDataSetChanged ();
			}
		}

		/// <summary>
		/// Only in show-all mode: a tap moves the set-up between this card and unassigned (0) and
		/// saves it.
		/// </summary>
		void lstSetups_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			var sceneSetup = sceneCardSetups [e.Position];

			if (chkShowAllSetups.Checked) { //set it to belong, don't show yellow background color
				if (sceneSetup.SceneCardID > 0) {
					sceneSetup.SceneCardID = 0;
				} else {
					sceneSetup.SceneCardID = sceneCard.SceneCardID;
				}
				sceneSetup.Save ();
				sceneSetupsListAdapter.NotifyDataSetChanged ();
			}
		}

		/// <summary>
		/// Only in show-all mode: a saved link is deleted and its ID zeroed, an unsaved one is
		/// inserted, so each tap flips the state of the row.
		/// </summary>
		void lstCharacters_ItemClick (object sender,AdapterView.ItemClickEventArgs e)
		{
			var sceneCardCharacter = sceneCardCharacters [e.Position];

			if (chkShowAllCharacters.Checked) {
				if (sceneCardCharacter.SceneCardCharacterID > 0) {
					sceneCardCharacter.Delete ();
					sceneCardCharacter.SceneCardCharacterID = 0;
				} else {
					sceneCardCharacter.InsertIntoDatabase (myActionBarActivity.db);
				}
				sceneCharactersListAdapter.NotifyDataSetChanged ();
			}
		}

		/// <summary>
		/// Opens the picker pop-up at the centre of the tapped color square, reusing the
		/// SceneCharacterPicker layout. Any SystemException while building it is swallowed, and
		/// then no pop-up is shown.
		/// </summary>
		void lblColorCode_Click (object sender, EventArgs e)
		{		
			try {
				picker = new PopupWindow (thisContext);
		
				View layout = ((LayoutInflater)(thisContext).GetSystemService (Android.Content.Context.LayoutInflaterService)).Inflate (Resource.Layout.SceneCharacterPicker, null, false);
				picker.ContentView = layout;
     
				picker.Width = ViewGroup.LayoutParams.WrapContent;
				picker.Height = ViewGroup.LayoutParams.WrapContent;
     
				// A focusable pop-up takes key input, including Back to close it.
				picker.Focusable = true;

				pickingForColorCode = (TextView)sender;
				int[] location = new int[2];
				Point mypoint = new Point();
				pickingForColorCode.GetLocationOnScreen(location);
				// Example: a square at (100, 300) that is 40 by 40 puts the pop-up corner at (120,
				// 320).
				mypoint.X = (int)(location[0] + pickingForColorCode.Width / 2);
				mypoint.Y = (int)(location[1] + pickingForColorCode.Height / 2);

				lstPickerColorCodes = layout.FindViewById<ListView> (Resource.Id.lstItems);
				// The list comes from a freshly inflated layout each time, so this handler is
				// attached once per list.
				lstPickerColorCodes.ItemClick += (lstPickerColorCodes_ItemClick);
				// Only the first pick reads the ColorCode table; read errors are swallowed and
				// leave the cache partly filled.
				if (colorCodes.Count == 0) {
					SqliteCommand cmd = new SqliteCommand ("SELECT ColorCodeID FROM ColorCode", myActionBarActivity.db);
					cmd.CommandType = System.Data.CommandType.Text;

					try {
						SqliteDataReader r = cmd.ExecuteReader ();
						while (r.Read()) {
							var theColorCode = new ColorCode ();
							theColorCode.InitWithID (Convert.ToInt32 (r ["ColorCodeID"]), myActionBarActivity.db);
							colorCodes.Add (theColorCode);
						}
						r.Close ();
						r.Dispose ();
					} catch (Exception) {
					} finally {
						cmd.Dispose ();
					}
				}
				var colorCodesListAdapter = new ColorCodesListAdapter (Activity, colorCodes);
				lstPickerColorCodes.Adapter = colorCodesListAdapter;

				cmdCancel = layout.FindViewById<Button> (Resource.Id.cmdCancel);
				cmdCancel.Click += cmdCancel_Click;

				cmdClear = layout.FindViewById<Button> (Resource.Id.cmdClear);
				cmdClear.Click += cmdClear_Click;

				// With NoGravity the two numbers are offsets from the window's top-left corner.
				picker.ShowAtLocation (thisView, GravityFlags.NoGravity, mypoint.X, mypoint.Y);

			} catch (SystemException) {
			}
		}

		/// <summary>
		/// Sets the tapped slot's color ID to 0 and paints the square white with a 3-pixel black
		/// border, the same look FillCardForCurrentlyViewingSceneCard gives an empty slot.
		/// </summary>
		void cmdClear_Click (object sender, EventArgs e)
		{
			picker.Dismiss ();

			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			Android.Graphics.Color myColor;
			myColor = Android.Graphics.Color.White;
			if (pickingForColorCode == lblColor1) {
				sceneCard.ColorLegend1ID = 0;
			} else if (pickingForColorCode == lblColor2) {
				sceneCard.ColorLegend2ID = 0;
			} else if (pickingForColorCode == lblColor3) {
				sceneCard.ColorLegend3ID = 0;
			} else if (pickingForColorCode == lblColor4) {
				sceneCard.ColorLegend4ID = 0;
			} else if (pickingForColorCode == lblColor5) {
				sceneCard.ColorLegend5ID = 0;
			} else if (pickingForColorCode == lblColor6) {
				sceneCard.ColorLegend6ID = 0;
			}
			sceneCard.Save ();
			var gradientDrawable = new GradientDrawable ();
			Android.Graphics.Color myBlackColor;
			myBlackColor = Android.Graphics.Color.Black;

			gradientDrawable.SetColor ((int)myColor);
			gradientDrawable.SetStroke (3, myBlackColor);

			pickingForColorCode.SetBackgroundDrawable (gradientDrawable);
		}

		/// <summary>
		/// Clear button of the location pop-up: unlinks the location by setting its ID to 0 and
		/// empties the box.
		/// </summary>
		void clearLocation (object sender, EventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			sceneCard.SceneLocationID = 0;
			sceneCard.Save ();
			tfLocation.Text = "";
			picker.Dismiss ();
		}

		void cmdCancel_Click (object sender, EventArgs e)
		{
			picker.Dismiss ();
		}

		/// <summary>
		/// e.Position indexes colorCodes, the list the picker adapter was built on; the chosen ID
		/// is stored in the tapped slot and the square painted from its ARGB values.
		/// </summary>
		void lstPickerColorCodes_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			picker.Dismiss ();

			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			var theColorCode = colorCodes [e.Position];
			if (pickingForColorCode == lblColor1) {
				sceneCard.ColorLegend1ID = theColorCode.ColorCodeID;
			} else if (pickingForColorCode == lblColor2) {
				sceneCard.ColorLegend2ID = theColorCode.ColorCodeID;
			} else if (pickingForColorCode == lblColor3) {
				sceneCard.ColorLegend3ID = theColorCode.ColorCodeID;
			} else if (pickingForColorCode == lblColor4) {
				sceneCard.ColorLegend4ID = theColorCode.ColorCodeID;
			} else if (pickingForColorCode == lblColor5) {
				sceneCard.ColorLegend5ID = theColorCode.ColorCodeID;
			} else if (pickingForColorCode == lblColor6) {
				sceneCard.ColorLegend6ID = theColorCode.ColorCodeID;
			}
			sceneCard.Save ();
			Android.Graphics.Color myColor;
			myColor = Android.Graphics.Color.Argb ((int)theColorCode.AlphaValue, (int)theColorCode.RedValue, (int)theColorCode.GreenValue, (int)theColorCode.BlueValue);
			Android.Graphics.Color myBlackColor;
			myBlackColor = Android.Graphics.Color.Black;

			var gradientDrawable = new GradientDrawable ();
			gradientDrawable.SetColor ((int)myColor);
			gradientDrawable.SetStroke (3, myBlackColor);

			pickingForColorCode.SetBackgroundDrawable (gradientDrawable);

		}

		/// <summary>
		/// e.Position indexes pickingLocations, the list cmdLocation_Click filled for this pop-up.
		/// </summary>
		void lstLocationPickerPickedItem (object sender, AdapterView.ItemClickEventArgs e)
		{
			picker.Dismiss ();

			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			var theLocation = pickingLocations [e.Position];

			sceneCard.SceneLocationID = theLocation.SceneLocationID;
			sceneCard.Save ();
			tfLocation.Text = theLocation.Location;
		}

		/// <summary>
		/// Colors the button text by type: 0 black, 1 green, 2 red; any other value leaves the
		/// color as it was.
		/// </summary>
		private void RefreshEmotionalChangeType ()
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			switch (sceneCard.EmotionalChangeType) {
			case 0:
				cmdEmotionalChange.SetTextColor (Android.Graphics.Color.Black);
				break;
			case 1:
				cmdEmotionalChange.SetTextColor (Android.Graphics.Color.Green);
				break;
			case 2:
				cmdEmotionalChange.SetTextColor (Android.Graphics.Color.Red);
				break;
			}
		}

		/// <summary>
		/// Cycles the type 0 → 1 → 2 → 0, saves, and recolors the button; any other value is saved
		/// unchanged.
		/// </summary>
		void cmdEmotionalChange_Click (object sender, EventArgs e)
		{
			//0 = black, 1 = green, 2 = red
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			switch (sceneCard.EmotionalChangeType) {
			case 0:
				sceneCard.EmotionalChangeType = 1;
				break;
			case 1:
				sceneCard.EmotionalChangeType = 2;
				break;
			case 2:
				sceneCard.EmotionalChangeType = 0;
				break;
			}
			sceneCard.Save ();
			RefreshEmotionalChangeType ();
		}

		/// <summary>
		/// If the section can take focus, a text box being edited loses it here and its handler
		/// saves first. Then an empty set-up tied to this card is inserted and the host opens it by
		/// its new ID.
		/// </summary>
		void cmdAddSetup_Click (object sender, EventArgs e)
		{
			rlSetupsSection.RequestFocus ();

			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			var newSceneSetup = new SceneSetup ();
			newSceneSetup.SceneCardID = sceneCard.SceneCardID;
			newSceneSetup.InsertIntoDatabase (myActionBarActivity.db);
			myActionBarActivity.GoToSceneSetupID (newSceneSetup.SceneSetupID);
		}

		/// <summary>
		/// Rebuilds sceneCardListObjects from sceneCards and sorts sceneCards itself on the way.
		/// Sort 1 walks board beat numbers 0 to 21: 0, 8, 13, 18 and 21 become type 1 rows with no
		/// cards, and every other number becomes a type 2 heading followed by a type 3 row for each
		/// card in that section. Sort 2 lists all cards as type 3 rows by start time; any other
		/// value leaves the rows empty.
		/// </summary>
		private void RefreshScenesForSelection ()
		{
			sceneCardListObjects.Clear ();
			var use = screenplay.BoardListSortMethod;
			switch (use) {
			case 1: //Sort by story beats
				var compareBeatNumbersAscending = new SortSceneCardsByCurrentBeat ();
				sceneCards.Sort (compareBeatNumbersAscending);
				for (short i = 0; i <= 21; i++) {
					switch (i) {
					case 0:
					case 8:
					case 13:
					case 18:
					case 21:
						var aSceneCardObject = new SceneCardListObject ();
						aSceneCardObject.ObjectType = 1; 
						aSceneCardObject.BoardBeatNumber = i;
						aSceneCardObject.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(i, thisContext);
						sceneCardListObjects.Add (aSceneCardObject);
						break;
					default:
						var aSceneCardObject2a = new SceneCardListObject ();
						aSceneCardObject2a.ObjectType = 2;
						aSceneCardObject2a.BoardBeatNumber = i;
						aSceneCardObject2a.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(i, thisContext);
						sceneCardListObjects.Add (aSceneCardObject2a);
						// A card appears under a heading only when CurrentBeatSection matches the
						// number exactly, so a card in section 8, 13, 18 or 21 is not listed.
						foreach (SceneCard theCard in sceneCards) {
							if (theCard.CurrentBeatSection == i) {
								var aSceneCardObject2b = new SceneCardListObject ();
								aSceneCardObject2b.ObjectType = 3;
								aSceneCardObject2b.SceneCard = theCard;
								sceneCardListObjects.Add (aSceneCardObject2b);
							}
						}
						break;
					}
				}
				break;
			case 2: //Sort chronologically
				var chronologicalCompare = new SortSceneCardsByStartTime ();
				sceneCards.Sort (chronologicalCompare);
				foreach (SceneCard theCard in sceneCards) {
					var aSceneCardObject2a = new SceneCardListObject ();
					aSceneCardObject2a.ObjectType = 3;
					aSceneCardObject2a.SceneCard = theCard;
					sceneCardListObjects.Add (aSceneCardObject2a);
				}
				break;
			}
		}

		/// <summary>
		/// Saves pending edits and reloads the card list from the host. In card mode (viewMode 0)
		/// it closes the shared connection and opens the list of this group with Use 1; in list
		/// mode (1) it switches back to the card view.
		/// </summary>
		void cmdView_Click (object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus ();
			if (RetrieveSceneCardList != null) {
				sceneCards = RetrieveSceneCardList ();
			}
			// viewingSceneCardID is reset to SceneCard's ID before being passed on.
			viewingSceneCardID = SceneCard.SceneCardID;

			switch (viewMode) {
			case 0:
				Intent myIntent = new Intent (thisContext, typeof(ItemsListActivity));
				switch (WhichSceneCards) {
				case 1:
					myIntent.PutExtra ("Section", "SceneCardsOnBoard");
					break;
				case 2:
					myIntent.PutExtra ("Section", "LitterBoxSceneCards");
					break;
				}
				myIntent.PutExtra ("ItemID", viewingSceneCardID);
				myIntent.PutExtra ("Use", 1);
				myIntent.PutExtra ("DatabasePath", screenplay.database.ConnectionString);
				screenplay.database.Close ();
				StartActivity (myIntent);
				break;
			case 1:
				llSceneCardsList.Visibility = ViewStates.Gone;
				llMainCard.Visibility = ViewStates.Visible;
				cmdView.SetImageResource (Resource.Drawable.ScenesLargeIcon);
				cmdRearrange.Visibility = ViewStates.Visible;
				cmdDelete.Visibility = ViewStates.Visible;
				viewMode = 0;
				break;
			}
		}

		/// <summary>
		/// Pending edits are saved only in card mode; then the connection string is passed to the
		/// filter activity and the shared connection closed before launch.
		/// </summary>
		void cmdFilter_Click (object sender, EventArgs e)
		{
			switch (viewMode) {
			case 0:
				ForceFocusChangeOnEditTextWithFocus ();
				break;
			case 1:
				break;
			}

			Intent myIntent = new Intent (thisContext, typeof(FilterBoardActivity));
			myIntent.PutExtra ("DatabasePath", screenplay.database.ConnectionString);
			screenplay.database.Close ();
			StartActivity (myIntent);
			filtering = true;
		}

		/// <summary>
		/// Stores the chosen sort and filters on the screenplay and refreshes the view that was
		/// open. In card mode the card list is reloaded and the card panel hidden when no card is
		/// left; in list mode the rows are rebuilt and scrolled to the viewed card, or to the top
		/// when it is gone.
		/// </summary>
		void CmdProceedFiltering_Click (object sender, EventArgs e)
		{
			screenplay.BoardListSortMethod = selectedSortMethod;
			screenplay.BoardListFilterColorID = selectedFilterColorID;
			screenplay.BoardListFilterCharacterID = selectedFilterCharacterID;
			screenplay.BoardListFilterLocationID = selectedFilterLocationID;
			screenplay.Save ();
			llFiltering.Visibility = ViewStates.Gone;

			cmdAdd.Visibility = ViewStates.Visible;
			cmdFilter.Visibility = ViewStates.Visible;
			cmdView.Visibility = ViewStates.Visible;
			cmdDelete.Visibility = ViewStates.Visible;
			// Rearrange is hidden first; SetFilterImage shows it again only when no filter is
			// active and the card view is open.
			cmdRearrange.Visibility = ViewStates.Gone;

			SetFilterImage ();

			switch (viewMode) {
			case 0:
				llMainCard.Visibility = ViewStates.Visible;
				RefreshSceneCards ();
				if (SceneCardForCurrentlyViewingSceneCardID () == null) {
					if (sceneCards.Count > 0) {
						var theCard = sceneCards [0];
					} else {
						llMainCard.Visibility = ViewStates.Invisible;
					}
				}
				break;
			case 1: //reset scene card list
				llSceneCardsList.Visibility = ViewStates.Visible;

				RefreshSceneCards ();
				RefreshScenesForSelection ();
				sceneCardsListAdapter.NotifyDataSetChanged ();

				// The list scrolls to the first card row whose ID matches viewingSceneCardID.
				var scrollPostitionSet = false;
				foreach (SceneCardListObject sceneCardListObject in sceneCardListObjects) {
					if (sceneCardListObject.ObjectType == 3) { //scene card
						if (sceneCardListObject.SceneCard.SceneCardID == viewingSceneCardID) {
							lstSceneCards.SmoothScrollToPositionFromTop (sceneCardListObjects.IndexOf (sceneCardListObject), 0);
							lstSceneCards.SetSelection (sceneCardListObjects.IndexOf (sceneCardListObject));
							scrollPostitionSet = true;
							break;
						}
					}
				}
				if (!scrollPostitionSet) {
					if (sceneCardListObjects.Count > 0) {
						lstSceneCards.SmoothScrollToPositionFromTop (0, 0);
						lstSceneCards.SetSelection (0);
					}
				}
				break;
			}
		}

		/// <summary>
		/// Closes the filter panel without saving the pending choices, restores the toolbar and
		/// scrolls the list back to the viewed card in list mode.
		/// </summary>
		void CmdCancelFiltering_Click (object sender, EventArgs e)
		{
			llFiltering.Visibility = ViewStates.Gone;
			cmdAdd.Visibility = ViewStates.Visible;
			cmdFilter.Visibility = ViewStates.Visible;
			cmdView.Visibility = ViewStates.Visible;
			cmdDelete.Visibility = ViewStates.Visible;
			switch (viewMode) {
			case 0:
				llMainCard.Visibility = ViewStates.Visible;
				cmdRearrange.Visibility = ViewStates.Visible;
				break;
			case 1:
				llSceneCardsList.Visibility = ViewStates.Visible;
				foreach (SceneCardListObject sceneCardListObject in sceneCardListObjects) {
					if (sceneCardListObject.ObjectType == 3) { //scene card
						if (sceneCardListObject.SceneCard.SceneCardID == viewingSceneCardID) {
							lstSceneCards.SmoothScrollToPositionFromTop (sceneCardListObjects.IndexOf(sceneCardListObject), 0);
							lstSceneCards.SetSelection (sceneCardListObjects.IndexOf(sceneCardListObject));
							break;
						}
					}
				}
				break;
			}
		}

		/// <summary>
		/// Shared Cancel and No handler; it assumes the sender is the dialog.
		/// </summary>
		private void CancelClicked (object sender, DialogClickEventArgs e)
		{
			(sender as Dialog).Dismiss ();
		}

		/// <summary>
		/// On-board cards offer Cancel, Move to Litter Box or Delete; other cards offer only
		/// Delete. Move changes no field here and leaves the work to the SceneCardRemoved handler,
		/// while Delete removes the row through the screenplay and the card from sceneCards before
		/// raising the event.
		/// </summary>
		void cmdDelete_Click (object sender, EventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			var sceneCardIndex = sceneCards.IndexOf (sceneCard);
			if (sceneCard.OnBoard == 1) {
				AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
				builder.SetTitle ("What would you like to do?");
				builder.SetNeutralButton ("Cancel", CancelClicked);
				builder.SetPositiveButton ("Move to Litter Box", (s, eargs) => {
					if (SceneCardRemoved != null) {
						SceneCardRemoved (thisView, RemoveOption.Move, SceneCard);
					}
				});
				builder.SetNegativeButton ("Delete Scene Card", (s, eargs) => {
					screenplay.DeleteSceneCardWithID (sceneCard.SceneCardID);
					sceneCards.Remove (sceneCard);
					if (SceneCardRemoved != null) {
						SceneCardRemoved (thisView, RemoveOption.Delete, SceneCard);
					}
				});
				builder.Show ();
			} else {
				AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
				builder.SetTitle ("Delete this scene card?");
				builder.SetNeutralButton ("No", CancelClicked);
				builder.SetNegativeButton ("Yes", (s, eargs) => {
					screenplay.DeleteSceneCardWithID (sceneCard.SceneCardID);
					sceneCards.Remove (sceneCard);
					if (SceneCardRemoved != null) {
						SceneCardRemoved (thisView, RemoveOption.Delete, SceneCard);
					}
				});
				builder.Show ();
			}
		}

		void cmdAdvice_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "THEBOARD");
			StartActivity (myIntent);
		}

		/// <summary>
		/// Shows a pop-up 300 to the left and 400 above the add button with camera, gallery and
		/// cancel buttons; each closes the pop-up, and the two image choices return through
		/// OnActivityResult.
		/// </summary>
		void cmdAddAttachment_Click (object sender, EventArgs e)
		{
			rlAttachmentsSection.RequestFocus ();

			picker = new PopupWindow (thisContext);

			View layout = ((LayoutInflater)(thisContext).GetSystemService (Android.Content.Context.LayoutInflaterService)).Inflate (Resource.Layout.TakeOrAddImageForScreenplay, null, false);
			picker.ContentView = layout;
     
			picker.Focusable = true;

			int[] location = new int[2];
			Point mypoint = new Point();
			cmdAddAttachment.GetLocationOnScreen(location);
			mypoint.X = location[0] - 300;
			mypoint.Y = location[1] - 400;

			//set up button
			Button cmdCancel = layout.FindViewById<Button> (Resource.Id.cmdCancel);
			cmdCancel.Click += delegate {
				picker.Dismiss ();
			};
			Button cmdTakePhoto = layout.FindViewById<Button> (Resource.Id.cmdTakePhoto);
			// Request code 1; the camera is started only when one is available, but the pop-up
			// closes either way.
			cmdTakePhoto.Click += delegate {
				_imageCaptureMethod = 1;
				var mediaPicker = new MediaPicker(thisContext);
				if (mediaPicker.IsCameraAvailable) {
					Intent intent = mediaPicker.GetTakePhotoUI(new StoreCameraMediaOptions {
						Name = "FromCamera.jpg",
						Directory = "MediaPickerSample"
					});
					this.StartActivityForResult(intent, 1);
				} 
				picker.Dismiss ();
			};
			Button cmdChooseFromExisting = layout.FindViewById<Button> (Resource.Id.cmdChooseFromExisting);
			// Request code 2 opens the gallery picker.
			cmdChooseFromExisting.Click += delegate {
				_imageCaptureMethod = 2;
				Intent intent = new Xamarin.Media.MediaPicker(thisContext).GetPickPhotoUI();
				this.StartActivityForResult(intent, 2);
				picker.Dismiss ();
			};
			var cmdUseEnvelope = layout.FindViewById<Button> (Resource.Id.cmdUseEnvelope);
			// The envelope button is hidden and its click does nothing.
			cmdUseEnvelope.Visibility = ViewStates.Gone;
			cmdUseEnvelope.Click += delegate {

			};
			picker.ShowAtLocation (thisView, GravityFlags.NoGravity, mypoint.X, mypoint.Y);

		}

		/// <summary>
		/// Any non-zero result code is handled as an image, since RESULT_OK is −1 and a cancel is
		/// 0. The file is decoded twice from fresh streams, scaled toward 640 by 480 for the image
		/// and 128 by 96 for the thumbnail, and both are rotated by the angle the helper reads from
		/// the path. A new AttachedObject row is linked to this card and sent its JPEG and PNG
		/// bytes; the continuation runs on the UI context, so it can refresh the list.
		/// </summary>
		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

		    if (resultCode != 0)
		    {
		        data.GetMediaFileExtraAsync(thisContext).ContinueWith(t => 
				{
					var mediaFile = t.Result;

					Stream inputStream = mediaFile.GetStream();

					BitmapFactory.Options o = new BitmapFactory.Options ();
					// Bounds-only pass: fills OutWidth and OutHeight without allocating pixels, so
					// the sample size can be chosen before the real decode.
					o.InJustDecodeBounds = true;
					o.InPurgeable = true;
					BitmapFactory.DecodeStream (inputStream, null, o);
					var imageHeight = o.OutHeight;
					var imageWidth = o.OutWidth;
					// The helper picks the sample size from the original bounds and the 640 by 480
					// target.
					o.InSampleSize = _utilityFunctions.CalculateInSampleSize (o, 640, 480);
					o.InJustDecodeBounds = false;
					o.InPurgeable = true;
					var bitmap = BitmapFactory.DecodeStream (mediaFile.GetStream(), null, o);
					Matrix mtx = new Matrix ();
					mtx.SetRotate (_utilityFunctions.GetRotationNeeded (mediaFile.Path));
					Bitmap rotatedBitmap = Bitmap.CreateBitmap (bitmap, 0, 0, bitmap.Width, bitmap.Height, mtx, false);

					// o still holds the first decode's sample size and scaled bounds, so the
					// original bounds are restored before a smaller sample is chosen for the
					// thumbnail.
					var thumbInputStream = mediaFile.GetStream();
					o.OutHeight = imageHeight;
					o.OutWidth = imageWidth;
					o.InSampleSize = _utilityFunctions.CalculateInSampleSize (o, 128, 96);
					var thumbnail = BitmapFactory.DecodeStream (thumbInputStream, null, o);
					Bitmap rotatedThumbnail = Bitmap.CreateBitmap (thumbnail, 0, 0, thumbnail.Width, thumbnail.Height, mtx, false);
					thumbInputStream.Close ();

					AttachedObject newAttachedObject = new AttachedObject();
					newAttachedObject.ScreenplayID = screenplay.ScreenplayID;
					newAttachedObject.ObjectType = (short)1;
					// Keeps the text after the last '/': ".../photos/img1.jpg" is stored as
					// "img1.jpg".
					newAttachedObject.FileName = mediaFile.Path.Substring (mediaFile.Path.LastIndexOf ("/") + 1);
					newAttachedObject.InsertIntoDatabase (myActionBarActivity.db);
					// Links the image to the SceneCard field.
					var mySceneCard = SceneCard;
					var newSceneCardObject = new SceneCardObject();
					newSceneCardObject.SceneCardID = mySceneCard.SceneCardID;
					newSceneCardObject.AttachedObjectID = newAttachedObject.AttachedObjectID;
					newSceneCardObject.InsertIntoDatabase (myActionBarActivity.db);

					// The image is stored as JPEG at quality 100 and the thumbnail as PNG.
					using (var stream = new MemoryStream ()) {
						rotatedBitmap.Compress (Bitmap.CompressFormat.Jpeg, 100, stream);
						newAttachedObject.SaveObject (stream);
					}
					using (var stream = new MemoryStream ()) {
						rotatedThumbnail.Compress (Bitmap.CompressFormat.Png, 100, stream);
						newAttachedObject.SaveThumbnail (stream);
					}

					RefreshSceneCardObjects ();
		        }, TaskScheduler.FromCurrentSynchronizationContext());
		    }
		}

		/// <summary>
		/// If the section can take focus, an edited text box is saved first; then an empty pay-off
		/// for this card is inserted and the host opens it by ID.
		/// </summary>
		void cmdAddPayoff_Click (object sender, EventArgs e)
		{
			rlPayoffsSection.RequestFocus ();

			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			var newScenePayoff = new ScenePayoff ();
			newScenePayoff.SceneCardID = sceneCard.SceneCardID;
			newScenePayoff.InsertIntoDatabase (myActionBarActivity.db);
			myActionBarActivity.GoToScenePayoffID (newScenePayoff.ScenePayoffID);
		}

		/// <summary>
		/// Saves pending edits, reloads sceneCards from the host and asks where to add. The new
		/// card takes the current card's section, goes into sceneCards next to it, and
		/// ResetPositionForSceneCard renumbers every card and respaces that section. Example: with
		/// the current card at index 4, Before inserts at 4 and pushes it to 5, After inserts at 5.
		/// </summary>
		void cmdAdd_Click (object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus ();
			if (RetrieveSceneCardList != null) {
				sceneCards = RetrieveSceneCardList ();
			}
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();

			AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
			builder.SetTitle ("Where would you like to add the new scene card relative to this scene card?");
			builder.SetNegativeButton ("Cancel", CancelClicked);
			builder.SetNeutralButton ("Before It", (s, eargs) => {
				var aNewSceneCard = new SceneCard ();
				aNewSceneCard.ScreenplayID = screenplay.ScreenplayID;
				aNewSceneCard.OnBoard = (short)1;
				aNewSceneCard.CurrentBeatSection = sceneCard.CurrentBeatSection;
				aNewSceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Insert (sceneCards.IndexOf (sceneCard), aNewSceneCard);

				//set position
				ResetPositionForSceneCard (aNewSceneCard);

				//view card
				viewingSceneCardID = aNewSceneCard.SceneCardID;

				if (AddNewSceneCard != null) {
					AddNewSceneCard (viewingSceneCardID);
				}
			});
			builder.SetPositiveButton ("After It", (s, eargs) => {
				var aNewSceneCard = new SceneCard ();
				aNewSceneCard.ScreenplayID = screenplay.ScreenplayID;
				aNewSceneCard.OnBoard = (short)1;
				aNewSceneCard.CurrentBeatSection = sceneCard.CurrentBeatSection;
				aNewSceneCard.InsertIntoDatabase (myActionBarActivity.db);
				sceneCards.Insert (sceneCards.IndexOf (sceneCard) + 1, aNewSceneCard);

				//set position
				ResetPositionForSceneCard (aNewSceneCard);

				//view card
				viewingSceneCardID = aNewSceneCard.SceneCardID;

				if (AddNewSceneCard != null) {
					AddNewSceneCard (viewingSceneCardID);
				}
			});
			// Tapping outside the dialog closes it like Cancel.
			builder.SetCancelable (true);
			builder.Show ();
		}

		/// <summary>
		/// Red background when any filter or chronological sort is on, white otherwise; only the
		/// white case shows rearrange, and only in card mode.
		/// </summary>
		private void SetFilterImage ()
		{
			if ((screenplay.BoardListFilterColorID > 0) || (screenplay.BoardListFilterCharacterID > 0) || (screenplay.BoardListFilterLocationID > 0) || (screenplay.BoardListSortMethod == 2)) {
				cmdFilter.SetBackgroundColor (Android.Graphics.Color.Red);
			} else {
				cmdFilter.SetBackgroundColor (Android.Graphics.Color.White);
				if (viewMode == 0) {
					cmdRearrange.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// Empties sceneCards in place and relies on the SceneCardsRefreshed handler to refill it;
		/// with no handler the list stays empty.
		/// </summary>
		public void RefreshSceneCards ()
		{
			sceneCards.Clear ();
			if (SceneCardsRefreshed != null) {
				SceneCardsRefreshed ();
			}
		}

		/// <summary>
		/// Picks the ID to show: SceneCard's own ID, or the first listed card's ID when that is 0.
		/// A card is loaded into the form only when the result is positive, and
		/// FillCardForCurrentlyViewingSceneCard reads SceneCard whichever ID is chosen here.
		/// </summary>
		private void SelectCurrentlyViewingCard ()
		{
			viewingSceneCardID = SceneCard.SceneCardID; //save this
			if ((viewingSceneCardID == 0) && (sceneCards.Count > 0)) {
				var myCard = sceneCards [0];
				viewingSceneCardID = myCard.SceneCardID;
			} else if ((viewingSceneCardID > 0)) {
				var myCard = SceneCardForCurrentlyViewingSceneCardID ();
				if (myCard == null) {
					if (sceneCards.Count > 0) {
						myCard = sceneCards [0];
						viewingSceneCardID = myCard.SceneCardID;
					} else {
						llMainCard.Visibility = ViewStates.Invisible;
						viewingSceneCardID = 0;
					}
				}
			}

			if (viewingSceneCardID > 0) {
				FillCardForCurrentlyViewingSceneCard ();
			}
		}

		/// <summary>
		/// Returns the SceneCard field; viewingSceneCardID plays no part in it.
		/// </summary>
		private SceneCard SceneCardForCurrentlyViewingSceneCardID ()
		{
			return SceneCard;
		}

		/// <summary>
		/// Loads the card into the form. Text, beat label, color squares, location, dates and notes
		/// are set in thisView.Post, so they run on the UI thread after the current message, while
		/// the four child lists are refreshed right away. Returns early when there is no card.
		/// </summary>
		private void FillCardForCurrentlyViewingSceneCard ()
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			if (sceneCard == null) {
				return;
			}

			thisView.Post (() => {
				tfSceneHeading.Text = sceneCard.Heading;
				tfDescription.Text = sceneCard.Description;

				tfEmotionalChange.Text = sceneCard.EmotionalChange;
				RefreshEmotionalChangeType ();
				tfConflict.Text = sceneCard.Conflict;

				// The beat label text and its colors all come from the helper for the card's
				// section.
				lblBeat.Text = _utilityFunctions.BeatLabelForBoardBeat (sceneCard.CurrentBeatSection, thisContext);
				lblBeat.SetBackgroundColor (_utilityFunctions.BackgroundColorForBoardBeat (sceneCard.CurrentBeatSection));
				lblBeat.SetTextColor (_utilityFunctions.TextColorForBoardBeat (sceneCard.CurrentBeatSection));

				//color lgend
				Android.Graphics.Color myColor;
				// A positive color ID loads that code and paints its ARGB; 0 paints white. Each
				// square gets a 3-pixel black border.
				if (sceneCard.ColorLegend1ID > 0) {
					var aColorCode = new ColorCode ();
					aColorCode.InitWithID (sceneCard.ColorLegend1ID, myActionBarActivity.db);
					myColor = Android.Graphics.Color.Argb ((int)aColorCode.AlphaValue, (int)aColorCode.RedValue, (int)aColorCode.GreenValue, (int)aColorCode.BlueValue);
					var gradientDrawable1 = new GradientDrawable ();
					gradientDrawable1.SetColor ((int)myColor);
					gradientDrawable1.SetStroke (3, Android.Graphics.Color.Black);

					lblColor1.SetBackgroundDrawable (gradientDrawable1);
				} else {
					var gradientDrawable1 = new GradientDrawable ();
					gradientDrawable1.SetColor ((int)Android.Graphics.Color.White);
					gradientDrawable1.SetStroke (3, Android.Graphics.Color.Black);

					lblColor1.SetBackgroundDrawable (gradientDrawable1);
				}

				if (sceneCard.ColorLegend2ID > 0) {
					var aColorCode = new ColorCode ();
					aColorCode.InitWithID (sceneCard.ColorLegend2ID, myActionBarActivity.db);
					myColor = Android.Graphics.Color.Argb ((int)aColorCode.AlphaValue, (int)aColorCode.RedValue, (int)aColorCode.GreenValue, (int)aColorCode.BlueValue);
					var gradientDrawable1 = new GradientDrawable ();
					gradientDrawable1.SetColor ((int)myColor);
					gradientDrawable1.SetStroke (3, Android.Graphics.Color.Black);

					lblColor2.SetBackgroundDrawable (gradientDrawable1);
				} else {
					var gradientDrawable2 = new GradientDrawable ();
					gradientDrawable2.SetColor ((int)Android.Graphics.Color.White);
					gradientDrawable2.SetStroke (3, Android.Graphics.Color.Black);

					gradientDrawable2.SetColor ((int)Android.Graphics.Color.White);
					lblColor2.SetBackgroundDrawable (gradientDrawable2);
				}

				if (sceneCard.ColorLegend3ID > 0) {
					var aColorCode = new ColorCode ();
					aColorCode.InitWithID (sceneCard.ColorLegend3ID, myActionBarActivity.db);
					myColor = Android.Graphics.Color.Argb ((int)aColorCode.AlphaValue, (int)aColorCode.RedValue, (int)aColorCode.GreenValue, (int)aColorCode.BlueValue);
					var gradientDrawable1 = new GradientDrawable ();
					gradientDrawable1.SetColor ((int)myColor);
					gradientDrawable1.SetStroke (3, Android.Graphics.Color.Black);

					lblColor3.SetBackgroundDrawable (gradientDrawable1);
				} else {
					var gradientDrawable3 = new GradientDrawable ();
					gradientDrawable3.SetColor ((int)Android.Graphics.Color.White);
					gradientDrawable3.SetStroke (3, Android.Graphics.Color.Black);

					gradientDrawable3.SetColor ((int)Android.Graphics.Color.White);
					lblColor3.SetBackgroundDrawable (gradientDrawable3);
				}

				if (sceneCard.ColorLegend4ID > 0) {
					var aColorCode = new ColorCode ();
					aColorCode.InitWithID (sceneCard.ColorLegend4ID, myActionBarActivity.db);
					myColor = Android.Graphics.Color.Argb ((int)aColorCode.AlphaValue, (int)aColorCode.RedValue, (int)aColorCode.GreenValue, (int)aColorCode.BlueValue);
					var gradientDrawable1 = new GradientDrawable ();
					gradientDrawable1.SetColor ((int)myColor);
					gradientDrawable1.SetStroke (3, Android.Graphics.Color.Black);

					lblColor4.SetBackgroundDrawable (gradientDrawable1);
				} else {
					var gradientDrawable4 = new GradientDrawable ();
					gradientDrawable4.SetColor ((int)Android.Graphics.Color.White);
					gradientDrawable4.SetStroke (3, Android.Graphics.Color.Black);

					gradientDrawable4.SetColor ((int)Android.Graphics.Color.White);
					lblColor4.SetBackgroundDrawable (gradientDrawable4);
				}

				if (sceneCard.ColorLegend5ID > 0) {
					var aColorCode = new ColorCode ();
					aColorCode.InitWithID (sceneCard.ColorLegend5ID, myActionBarActivity.db);
					myColor = Android.Graphics.Color.Argb ((int)aColorCode.AlphaValue, (int)aColorCode.RedValue, (int)aColorCode.GreenValue, (int)aColorCode.BlueValue);
					var gradientDrawable1 = new GradientDrawable ();
					gradientDrawable1.SetColor ((int)myColor);
					gradientDrawable1.SetStroke (3, Android.Graphics.Color.Black);

					lblColor5.SetBackgroundDrawable (gradientDrawable1);
				} else {
					var gradientDrawable5 = new GradientDrawable ();
					gradientDrawable5.SetColor ((int)Android.Graphics.Color.White);
					gradientDrawable5.SetStroke (3, Android.Graphics.Color.Black);

					gradientDrawable5.SetColor ((int)Android.Graphics.Color.White);
					lblColor5.SetBackgroundDrawable (gradientDrawable5);
				}

				if (sceneCard.ColorLegend6ID > 0) {
					var aColorCode = new ColorCode ();
					aColorCode.InitWithID (sceneCard.ColorLegend6ID, myActionBarActivity.db);
					myColor = Android.Graphics.Color.Argb ((int)aColorCode.AlphaValue, (int)aColorCode.RedValue, (int)aColorCode.GreenValue, (int)aColorCode.BlueValue);
					var gradientDrawable1 = new GradientDrawable ();
					gradientDrawable1.SetColor ((int)myColor);
					gradientDrawable1.SetStroke (3, Android.Graphics.Color.Black);

					lblColor6.SetBackgroundDrawable (gradientDrawable1);
				} else {
					var gradientDrawable6 = new GradientDrawable ();
					gradientDrawable6.SetColor ((int)Android.Graphics.Color.White);
					gradientDrawable6.SetStroke (3, Android.Graphics.Color.Black);

					gradientDrawable6.SetColor ((int)Android.Graphics.Color.White);
					lblColor6.SetBackgroundDrawable (gradientDrawable6);
				}

				//location and dates/times
				if (sceneCard.SceneLocationID > 0) {
					var aLocation = new SceneLocation ();
					aLocation.InitWithID (sceneCard.SceneLocationID, myActionBarActivity.db);
					tfLocation.Text = aLocation.Location;
				} else {
					tfLocation.Text = "";
				}
				// DateTime.MinValue means no date, shown as empty date and time boxes.
				var empty = DateTime.MinValue;
				if (DateTime.Compare (sceneCard.StartDateTime, empty) == 0) {
					tfStartDate.Text = "";
					tfStartTime.Text = "";
				} else {
					tfStartDate.Text = sceneCard.StartDateTime.ToShortDateString ();
					tfStartTime.Text = sceneCard.StartDateTime.ToShortTimeString ();
				}

				if (DateTime.Compare (sceneCard.EndDateTime, empty) == 0) {
					tfEndDate.Text = "";
					tfEndTime.Text = "";
				} else {
					tfEndDate.Text = sceneCard.EndDateTime.ToShortDateString ();
					tfEndTime.Text = sceneCard.EndDateTime.ToShortTimeString ();
				}

				tfNotes.Text = sceneCard.Notes;
			});
			RefreshSceneCardCharacters ();

			RefreshSceneCardSetups ();
			// An empty set-up list is hidden; the pay-off list below follows the same rule.
			if (sceneCardSetups.Count == 0) {
				lstSetups.Visibility = ViewStates.Gone;
			} else {
				lstSetups.Visibility = ViewStates.Visible;
			}

			RefreshSceneCardPayoffs ();
			if (sceneCardPayoffs.Count == 0) {
				lstPayoffs.Visibility = ViewStates.Gone;
			} else {
				lstPayoffs.Visibility = ViewStates.Visible;
			}

			RefreshSceneCardObjects ();
			// Each newly loaded card starts at the top of the form.
			scrScrollView.ScrollTo (0, 0);

			currentSceneCardChanged = false;
		}

		/// <summary>
		/// Fills sceneCardCharacters with the card's saved links. In show-all mode it appends an
		/// unsaved link (ID 0) for each character not yet linked, so a tap in
		/// lstCharacters_ItemClick can insert it. The header counts every row shown, which in
		/// show-all mode is every character; the list is sorted by name before the adapter is told.
		/// </summary>
		public void RefreshSceneCardCharacters ()
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			sceneCardCharacters.Clear ();

			SqliteCommand cmd = new SqliteCommand ("SELECT SceneCardCharacterID FROM SceneCardCharacter WHERE SceneCardID = " + sceneCard.SceneCardID.ToString(), myActionBarActivity.db);
			cmd.CommandType = System.Data.CommandType.Text;
			try {
				SqliteDataReader r = cmd.ExecuteReader ();
				while (r.Read()) {
					var sceneCardCharacter = new SceneCardCharacter ();
					// Each link is loaded through the card's own connection, while the query runs
					// on the activity's.
					sceneCardCharacter.InitWithID (Convert.ToInt32 (r ["SceneCardCharacterID"]), sceneCard.database);
					sceneCardCharacters.Add (sceneCardCharacter);
				}
				r.Close ();
				r.Dispose ();

			} catch (Exception e) {
				// A failed read is written to the console and leaves the rows read before the
				// error.
				System.Console.Write (e.Message);
			} finally {
				cmd.Dispose ();
			}

			// Show-all errors are swallowed; the candidates added before the failure stay in the
			// list.
			if (chkShowAllCharacters.Checked) {
				SqliteCommand cmdShowAll = new SqliteCommand ("SELECT CharacterID FROM Character", myActionBarActivity.db);
				try {
					SqliteDataReader rShowAll = cmdShowAll.ExecuteReader ();
					while (rShowAll.Read()) {
						var thisCharacterID = Convert.ToInt32 (rShowAll ["CharacterID"]);
						var found = false;
						foreach (SceneCardCharacter theCharacter in sceneCardCharacters) {
							if (theCharacter.CharacterID == thisCharacterID) {
								found = true;
								break;
							}
						}
						if (!found) {
							//add it
							var newSceneCardCharacter = new SceneCardCharacter ();
							newSceneCardCharacter.CharacterID = thisCharacterID;
							newSceneCardCharacter.SceneCardID = sceneCard.SceneCardID;
							newSceneCardCharacter.database = myActionBarActivity.db;
							sceneCardCharacters.Add (newSceneCardCharacter);
						}
					}
					rShowAll.Close ();
					rShowAll.Dispose ();
				} catch (Exception) {
				} finally {
					cmdShowAll.Dispose ();
				}
			}
			if (sceneCardCharacters.Count > 0) {
				lblSceneCharacters.Text = "Characters (" + sceneCardCharacters.Count.ToString () + ")";
			} else {
				lblSceneCharacters.Text = "Characters";
			}

			var sortings = new SortSceneCardCharactersByCharacterName ();
			sceneCardCharacters.Sort (sortings);

			sceneCharactersListAdapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Loads the card's set-ups, and in show-all mode also those with SceneCardID 0, loaded in
		/// full, which a tap in lstSetups_ItemClick can assign to this card. Sorted by scene card
		/// ID before the adapter is told.
		/// </summary>
		private void RefreshSceneCardSetups ()
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			sceneCardSetups.Clear ();
			SqliteCommand cmd = new SqliteCommand ("SELECT SceneSetupID FROM SceneSetup WHERE SceneCardID = " + sceneCard.SceneCardID.ToString(), myActionBarActivity.db);
			cmd.CommandType = System.Data.CommandType.Text;
			try {
				SqliteDataReader r = cmd.ExecuteReader ();
				while (r.Read()) {
					var sceneSetup = new SceneSetup ();
					sceneSetup.InitWithID (Convert.ToInt32 (r ["SceneSetupID"]), myActionBarActivity.db);
					sceneCardSetups.Add (sceneSetup);
				}
				r.Close ();
				r.Dispose ();

			} catch (Exception e) {
				System.Console.Write (e.Message);
			} finally {
				cmd.Dispose ();
			}

			if (chkShowAllSetups.Checked) {
				SqliteCommand cmdShowAll = new SqliteCommand ("SELECT SceneSetupID FROM SceneSetup WHERE SceneCardID = 0", myActionBarActivity.db);
				try {
					SqliteDataReader rShowAll = cmdShowAll.ExecuteReader ();
					while (rShowAll.Read()) {
						var thisSetupID = Convert.ToInt32 (rShowAll ["SceneSetupID"]);
						var found = false;
						foreach (SceneSetup theSetup in sceneCardSetups) {
							if (theSetup.SceneSetupID == thisSetupID) {
								found = true;
								break;
							}
						}
						if (!found) {
							var newSceneSetup = new SceneSetup ();
							newSceneSetup.InitWithID (thisSetupID, myActionBarActivity.db);
							newSceneSetup.database = myActionBarActivity.db;
							sceneCardSetups.Add (newSceneSetup);
						}
					}
					rShowAll.Close ();
					rShowAll.Dispose ();
				} catch (Exception) {
				} finally {
					cmdShowAll.Dispose ();
				}
			}
			if (sceneCardSetups.Count > 0) {
				lblSceneSetups.Text = "Set-ups (" + sceneCardSetups.Count.ToString () + ")";
			} else {
				lblSceneSetups.Text = "Set-ups";
			}
			var sortings = new SortSceneSetupsBySceneCardID ();
			sceneCardSetups.Sort (sortings);

			sceneSetupsListAdapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Same pattern as set-ups: the card's pay-offs, plus unassigned ones (SceneCardID 0) in
		/// show-all mode, sorted by scene card ID.
		/// </summary>
		private void RefreshSceneCardPayoffs ()
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			sceneCardPayoffs.Clear ();
			SqliteCommand cmd = new SqliteCommand ("SELECT ScenePayoffID FROM ScenePayoff WHERE SceneCardID = " + sceneCard.SceneCardID.ToString(), myActionBarActivity.db);
			cmd.CommandType = System.Data.CommandType.Text;
			try {
				SqliteDataReader r = cmd.ExecuteReader ();
				while (r.Read()) {
					var scenePayoff = new ScenePayoff ();
					scenePayoff.InitWithID (Convert.ToInt32 (r ["ScenePayoffID"]), sceneCard.database);
					sceneCardPayoffs.Add (scenePayoff);
				}
				r.Close ();
				r.Dispose ();

			} catch (Exception e) {
				System.Console.Write (e.Message);
			} finally {
				cmd.Dispose ();
			}

			if (chkShowAllPayoffs.Checked) {
				SqliteCommand cmdShowAll = new SqliteCommand ("SELECT ScenePayoffID FROM ScenePayoff WHERE SceneCardID = 0", myActionBarActivity.db);
				try {
					SqliteDataReader rShowAll = cmdShowAll.ExecuteReader ();
					while (rShowAll.Read()) {
						var thisPayoffID = Convert.ToInt32 (rShowAll ["ScenePayoffID"]);
						var found = false;
						foreach (ScenePayoff thePayoff in sceneCardPayoffs) {
							if (thePayoff.ScenePayoffID == thisPayoffID) {
								found = true;
								break;
							}
						}
						if (!found) {
							var newScenePayoff = new ScenePayoff ();
							newScenePayoff.InitWithID (thisPayoffID, myActionBarActivity.db);
							newScenePayoff.database = myActionBarActivity.db;
							sceneCardPayoffs.Add (newScenePayoff);
						}
					}
					rShowAll.Close ();
					rShowAll.Dispose ();
				} catch (Exception) {
				} finally {
					cmdShowAll.Dispose ();
				}
			}
			if (sceneCardPayoffs.Count > 0) {
				lblScenePayoffs.Text = "Pay-offs (" + sceneCardPayoffs.Count.ToString () + ")";
			} else {
				lblScenePayoffs.Text = "Pay-offs";
			}
			var sortings = new SortScenePayoffsBySceneCardID ();
			sceneCardPayoffs.Sort (sortings);

			scenePayoffsListAdapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Loads the card's attachment links. In show-all mode every AttachedObject is loaded to
		/// copy its text description, and an unsaved link is added for each not yet attached. This
		/// list is not sorted.
		/// </summary>
		public void RefreshSceneCardObjects ()
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			sceneCardObjects.Clear ();
			SqliteCommand cmd = new SqliteCommand ("SELECT SceneCardObjectID FROM SceneCardObject WHERE SceneCardID = " + sceneCard.SceneCardID.ToString(), myActionBarActivity.db);
			cmd.CommandType = System.Data.CommandType.Text;
			try {
				SqliteDataReader r = cmd.ExecuteReader ();
				while (r.Read()) {
					var sceneCardObject = new SceneCardObject ();
					sceneCardObject.InitWithID (Convert.ToInt32 (r ["SceneCardObjectID"]), sceneCard.database);
					sceneCardObjects.Add (sceneCardObject);
				}
				r.Close ();
				r.Dispose ();

			} catch (Exception e) {
				System.Console.Write (e.Message);
			} finally {
				cmd.Dispose ();
			}

			if (chkShowAllAttachments.Checked) {
				SqliteCommand cmdShowAll = new SqliteCommand ("SELECT AttachedObjectID FROM AttachedObject", myActionBarActivity.db);
				try {
					SqliteDataReader rShowAll = cmdShowAll.ExecuteReader ();
					while (rShowAll.Read()) {
						var thisAttachedObjectID = Convert.ToInt32 (rShowAll ["AttachedObjectID"]);
						var attachedObject = new AttachedObject ();
						attachedObject.InitWithID (thisAttachedObjectID, myActionBarActivity.db);
						var found = false;
						foreach (SceneCardObject theObject in sceneCardObjects) {
							if (theObject.AttachedObjectID == thisAttachedObjectID) {
								found = true;
								break;
							}
						}
						if (!found) {
							var newSceneCardObject = new SceneCardObject ();
							newSceneCardObject.SceneCardID = sceneCard.SceneCardID;
							newSceneCardObject.AttachedObjectID = thisAttachedObjectID;
							newSceneCardObject.Description = attachedObject.TextDescription;
							newSceneCardObject.database = myActionBarActivity.db;
							sceneCardObjects.Add (newSceneCardObject);
						}
					}
					rShowAll.Close ();
					rShowAll.Dispose ();
				} catch (Exception) {
				} finally {
					cmdShowAll.Dispose ();
				}
			}
			if (sceneCardObjects.Count > 0) {
				lblSceneAttachments.Text = "Attachments (" + sceneCardObjects.Count.ToString () + ")";
			} else {
				lblSceneAttachments.Text = "Attachments ";
			}
			sceneCardObjectsListAdapter.NotifyDataSetChanged ();
		}

		/// <summary>
		/// Passes the show-all state to the adapter, rebuilds the rows and sets visibility: an
		/// empty show-all list shows the empty label, and adding is hidden in show-all mode.
		/// </summary>
		void chkShowAllAttachments_CheckedChange (object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			rlAttachmentsSection.RequestFocus ();

			sceneCardObjectsListAdapter.ShowingAll = e.IsChecked;
			RefreshSceneCardObjects ();
			sceneCardObjectsListAdapter.NotifyDataSetChanged ();
			if (chkShowAllAttachments.Checked && (sceneCardObjects.Count == 0)) {
				lstAttachments.Visibility = ViewStates.Gone;
				lblNoAttachments.Visibility = ViewStates.Visible;
				cmdAddAttachment.Visibility = ViewStates.Invisible;
			} else if (chkShowAllAttachments.Checked) {
				lstAttachments.Visibility = ViewStates.Visible;
				lblNoAttachments.Visibility = ViewStates.Gone;
				cmdAddAttachment.Visibility = ViewStates.Invisible;
			} else if (!chkShowAllAttachments.Checked) {
				lstAttachments.Visibility = ViewStates.Visible;
				lblNoAttachments.Visibility = ViewStates.Gone;
				cmdAddAttachment.Visibility = ViewStates.Visible;
			}

			//go to the bottom of the scroll view
			//delay 200 milliseconds because it needs some time to figure out the lstSceneCardObjects size before proceeding
			Handler h = new Handler ();
			Action myAction = () =>
			{
				scrScrollView.FullScroll (FocusSearchDirection.Down);
			};
			h.PostDelayed (myAction, 200);
		}

		/// <summary>
		/// Same as attachments, except that outside show-all an empty pay-off list is hidden as
		/// well.
		/// </summary>
		void chkShowAllPayoffs_CheckedChange (object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			rlPayoffsSection.RequestFocus ();

			scenePayoffsListAdapter.ShowingAll = e.IsChecked;
			RefreshSceneCardPayoffs ();
			scenePayoffsListAdapter.NotifyDataSetChanged ();
			if (chkShowAllPayoffs.Checked && (sceneCardPayoffs.Count == 0)) {
				lstPayoffs.Visibility = ViewStates.Gone;
				lblNoPayoffs.Visibility = ViewStates.Visible;
				cmdAddPayoff.Visibility = ViewStates.Invisible;
			} else if (chkShowAllPayoffs.Checked) {
				lstPayoffs.Visibility = ViewStates.Visible;
				lblNoPayoffs.Visibility = ViewStates.Gone;
				cmdAddPayoff.Visibility = ViewStates.Invisible;
			} else if (!chkShowAllPayoffs.Checked) {
				lblNoPayoffs.Visibility = ViewStates.Gone;
				cmdAddPayoff.Visibility = ViewStates.Visible;
				if (sceneCardPayoffs.Count == 0) {
					lstPayoffs.Visibility = ViewStates.Gone;
				} else {
					lstPayoffs.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// Same as pay-offs: outside show-all an empty set-up list is hidden, and adding is offered
		/// only then.
		/// </summary>
		void chkShowAllSetups_CheckedChange (object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			rlSetupsSection.RequestFocus ();

			sceneSetupsListAdapter.ShowingAll = e.IsChecked;
			RefreshSceneCardSetups ();
			sceneSetupsListAdapter.NotifyDataSetChanged ();
			if (chkShowAllSetups.Checked && (sceneCardSetups.Count == 0)) {
				lstSetups.Visibility = ViewStates.Gone;
				lblNoSetups.Visibility = ViewStates.Visible;
				cmdAddSetup.Visibility = ViewStates.Invisible;
			} else if (chkShowAllSetups.Checked) {
				lstSetups.Visibility = ViewStates.Visible;
				lblNoSetups.Visibility = ViewStates.Gone;
				cmdAddSetup.Visibility = ViewStates.Invisible;
			} else if (!chkShowAllSetups.Checked) {
				lblNoSetups.Visibility = ViewStates.Gone;
				cmdAddSetup.Visibility = ViewStates.Visible;
				if (sceneCardSetups.Count == 0) {
					lstSetups.Visibility = ViewStates.Gone;
				} else {
					lstSetups.Visibility = ViewStates.Visible;
				}
			}
		}

		/// <summary>
		/// Same as attachments: outside show-all the list stays visible even when empty.
		/// </summary>
		void chkShowAllCharacters_CheckedChange (object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			rlCharactersSection.RequestFocus ();

			sceneCharactersListAdapter.ShowingAll = e.IsChecked;
			RefreshSceneCardCharacters ();
			sceneCharactersListAdapter.NotifyDataSetChanged ();
			if (chkShowAllCharacters.Checked && (sceneCardCharacters.Count == 0)) {
				lstCharacters.Visibility = ViewStates.Gone;
				lblNoCharacters.Visibility = ViewStates.Visible;
				cmdAddCharacter.Visibility = ViewStates.Invisible;
			} else if (chkShowAllCharacters.Checked) {
				lstCharacters.Visibility = ViewStates.Visible;
				lblNoCharacters.Visibility = ViewStates.Gone;
				cmdAddCharacter.Visibility = ViewStates.Invisible;
			} else if (!chkShowAllCharacters.Checked) {
				lstCharacters.Visibility = ViewStates.Visible;
				lblNoCharacters.Visibility = ViewStates.Gone;
				cmdAddCharacter.Visibility = ViewStates.Visible;
			}
		}

		void tfNotes_TextChanged (object sender, Android.Text.TextChangedEventArgs e)
		{
		}

		/// <summary>
		/// Emptying the date box clears the whole end value to MinValue and empties the time box;
		/// any other text is replaced by the stored date and time, so typed dates are not parsed.
		/// </summary>
		void tfEndDate_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			if (!e.HasFocus) {
				if (tfEndDate.Text.Length == 0) {
					var nullDate = DateTime.MinValue;
					sceneCard.EndDateTime = nullDate;
					sceneCard.Save ();
					tfEndTime.Text = "";
				} else {
					tfEndDate.Text = sceneCard.EndDateTime.ToShortDateString ();
					tfEndTime.Text = sceneCard.EndDateTime.ToShortTimeString ();
				}
			}
		}

		/// <summary>
		/// Start-date version: emptying clears the start value to MinValue, anything else is
		/// overwritten from the stored value.
		/// </summary>
		void tfStartDate_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			if (!e.HasFocus) {
				if (tfStartDate.Text.Length == 0) {
					var nullDate = DateTime.MinValue;
					sceneCard.StartDateTime = nullDate;
					sceneCard.Save ();
					tfStartTime.Text = "";
				} else {
					tfStartDate.Text = sceneCard.StartDateTime.ToShortDateString ();
					tfStartTime.Text = sceneCard.StartDateTime.ToShortTimeString ();
				}
			}
		}

		/// <summary>
		/// Reuses the picker layout with a "Select Location" title and its add-new label hidden.
		/// Locations are reloaded into pickingLocations on each open, sorted by name, and the
		/// adapter gets the current location ID. With no locations the add-new label shows instead
		/// of the list, and Clear unlinks through clearLocation.
		/// </summary>
		void cmdLocation_Click (object sender, EventArgs e)
		{
			try {
				var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
				picker = new PopupWindow (thisContext);
			
				View layout = ((LayoutInflater)(thisContext).GetSystemService (Android.Content.Context.LayoutInflaterService)).Inflate (Resource.Layout.SceneCharacterPicker, null, false); 
				picker.ContentView = layout;

				var pickerTitle = layout.FindViewById<TextView> (Resource.Id.lblPickerTitle);
				pickerTitle.Text = "Select Location";

				var addNewSceneCharacter = layout.FindViewById<TextView> (Resource.Id.lblAddNewSceneCharacter);
				addNewSceneCharacter.Visibility = ViewStates.Gone;
     
				picker.Width = ViewGroup.LayoutParams.WrapContent;
				picker.Height = ViewGroup.LayoutParams.WrapContent;
     
				picker.Focusable = true;

				int[] location = new int[2];
				Point mypoint = new Point();
				tfLocation.GetLocationOnScreen(location);
				mypoint.X = (int)(location[0] + tfLocation.Width / 2);
				mypoint.Y = (int)(location[1] + tfLocation.Height / 2);

				// The list is kept in the field named for color codes; the location handler is
				// attached to this freshly inflated list.
				lstPickerColorCodes = layout.FindViewById<ListView> (Resource.Id.lstItems);
				lstPickerColorCodes.ItemClick += (lstLocationPickerPickedItem);
				pickingLocations.Clear ();
				SqliteCommand cmd = new SqliteCommand ("SELECT SceneLocationID FROM SceneLocation ORDER BY Location", myActionBarActivity.db);
				cmd.CommandType = System.Data.CommandType.Text;
				try {
					SqliteDataReader r = cmd.ExecuteReader ();
					while (r.Read()) {
						var aSceneLocation = new SceneLocation ();
						aSceneLocation.InitWithID (Convert.ToInt32 (r ["SceneLocationID"]), myActionBarActivity.db);
						pickingLocations.Add (aSceneLocation);
					}
					r.Close ();
					r.Dispose ();
				} catch (Exception) {
				} finally {
					cmd.Dispose ();
				}
				var locationsListAdapter = new LocationsListAdapter (Activity, pickingLocations, sceneCard.SceneLocationID);

				lstPickerColorCodes.Adapter = locationsListAdapter;
				if (pickingLocations.Count == 0) {
					addNewSceneCharacter.Visibility = ViewStates.Visible;
					lstPickerColorCodes.Visibility = ViewStates.Gone;
				}

				cmdCancel = layout.FindViewById<Button> (Resource.Id.cmdCancel);
				cmdCancel.Click += cmdCancel_Click;

				cmdClear = layout.FindViewById<Button> (Resource.Id.cmdClear);
				cmdClear.Click += clearLocation;

				picker.ShowAtLocation (thisView, GravityFlags.NoGravity, mypoint.X, mypoint.Y);

			} catch (SystemException) {
			}
		}

		/// <summary>
		/// Exact, parameterised lookup by name; returns the last matching ID, or 0 when nothing
		/// matches or the query fails.
		/// </summary>
		private int LocationIDForLocation (string location)
		{
			SqliteCommand cmd = new SqliteCommand ("SELECT SceneLocationID FROM SceneLocation WHERE Location = @Location", myActionBarActivity.db);
			cmd.CommandType = System.Data.CommandType.Text;
			cmd.Parameters.AddWithValue ("@Location", location);
			var returnID = 0;
			try {
				SqliteDataReader r = cmd.ExecuteReader ();
				while (r.Read()) {
					returnID = Convert.ToInt32 (r ["SceneLocationID"]);
				}
				r.Close ();
				r.Dispose ();
			} catch (Exception) {
			} finally {
				cmd.Dispose ();
			}
			return returnID;
		}

		/// <summary>
		/// On focus loss an empty box unlinks the location. Otherwise the text is upper-cased, kept
		/// when it already names the linked location, linked to an existing location with that
		/// exact name, or else offered for creation. Example: "kitchen" is looked up as "KITCHEN".
		/// </summary>
		void tfLocation_FocusChange (object sender, View.FocusChangeEventArgs e)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			if (!e.HasFocus) {
				if (tfLocation.Text.Length == 0) {
					sceneCard.SceneLocationID = 0;
					sceneCard.Save ();
					return;
				}

				tfLocation.Text = tfLocation.Text.ToUpper ();
				if (sceneCard.SceneLocationID > 0) {
					var aLocation = new SceneLocation ();
					aLocation.InitWithID (sceneCard.SceneLocationID, myActionBarActivity.db);
					if (string.Compare (tfLocation.Text, aLocation.Location) == 0) {
						return;
					}
				}

				var locationID = LocationIDForLocation (tfLocation.Text);
				if (locationID > 0) {
					sceneCard.SceneLocationID = locationID;
					sceneCard.Save ();
				} else {
					AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
					builder.SetTitle ("The location doesn't exist, would you like to add it?");
					// No puts back the name of the location still linked to the card.
					builder.SetNegativeButton ("No", (s, eargs) => {
						var aLocation = new SceneLocation ();
						aLocation.InitWithID (sceneCard.SceneLocationID, myActionBarActivity.db);
						tfLocation.Text = aLocation.Location;
					});
					// Yes inserts the location under the typed name, links it and saves the card.
					builder.SetPositiveButton ("Yes", (s, eargs) => {
						var newLocation = new SceneLocation ();
						newLocation.Location = tfLocation.Text;
						newLocation.ScreenplayID = screenplay.ScreenplayID;
						newLocation.InsertIntoDatabase (myActionBarActivity.db);
						sceneCard.SceneLocationID = newLocation.SceneLocationID;
						sceneCard.Save ();
					});
					builder.Show ();
				}
			}
		}

		void cmdConflictAdvice_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "CONFLICT");
			StartActivity (myIntent);
		}

		void cmdEmotionalChangeAdvice_Click (object sender, EventArgs e)
		{
			Intent myIntent = new Intent (thisContext, typeof(CatAdvice));
			myIntent.PutExtra ("Topic", "EMOTIONALCHANGE");
			StartActivity (myIntent);
		}

		public override void OnPause ()
		{
			base.OnPause ();
		}

		public override void OnStop ()
		{
			base.OnStop ();
		}

		/// <summary>
		/// The picker's month is zero-based, so 1 is added: March arrives as 2 and is stored as
		/// month 3. The stored time of day is kept, which is midnight when no date was set.
		/// </summary>
		public void OnDateSet (DatePicker view, int year, int monthOfYear, int dayOfMonth)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			switch (pickingForDate) {
			case 1:
				var startDate = new DateTime (year, monthOfYear + 1, dayOfMonth, sceneCard.StartDateTime.Hour, sceneCard.StartDateTime.Minute, sceneCard.StartDateTime.Second);
				sceneCard.StartDateTime = startDate;
				sceneCard.Save ();
				tfStartDate.Text = sceneCard.StartDateTime.ToShortDateString ();
				tfStartTime.Text = sceneCard.StartDateTime.ToShortTimeString ();
				break;
			case 2:
				var endDate = new DateTime (year, monthOfYear + 1, dayOfMonth, sceneCard.EndDateTime.Hour, sceneCard.EndDateTime.Minute, sceneCard.EndDateTime.Second);
				sceneCard.EndDateTime = endDate;
				sceneCard.Save ();
				tfEndDate.Text = sceneCard.EndDateTime.ToShortDateString ();
				tfEndTime.Text = sceneCard.EndDateTime.ToShortTimeString ();
				break;
			}
		}

		/// <summary>
		/// Keeps the stored date and sets hour and minute with seconds 0. When the card had no
		/// date, the date part is MinValue's, 1 January of year 1, and only the time box is
		/// updated.
		/// </summary>
		public void OnTimeSet (TimePicker view, int hour, int minute)
		{
			var sceneCard = SceneCardForCurrentlyViewingSceneCardID ();
			switch (pickingForDate) {
			case 1:
				var startTime = new DateTime (sceneCard.StartDateTime.Year, sceneCard.StartDateTime.Month, sceneCard.StartDateTime.Day, hour, minute, 0);
				sceneCard.StartDateTime = startTime;
				sceneCard.Save ();
				tfStartTime.Text = sceneCard.StartDateTime.ToShortTimeString ();
				break;
			case 2:
				var endTime = new DateTime (sceneCard.EndDateTime.Year, sceneCard.EndDateTime.Month, sceneCard.EndDateTime.Day, hour, minute, 0);
				sceneCard.EndDateTime = endTime;
				sceneCard.Save ();
				tfEndTime.Text = sceneCard.EndDateTime.ToShortTimeString ();
				break;
			}
		}

		/// <summary>
		/// Runs the focus-loss save for whichever text box has focus, as if it had lost it, before
		/// the screen is left or the card list replaced. Only the first focused box in this order
		/// is handled.
		/// </summary>
		private void ForceFocusChangeOnEditTextWithFocus ()
		{
			if (tfSceneHeading.HasFocus) { //check for the scene heading
				tfSceneHeading_FocusChange (tfSceneHeading, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfDescription.HasFocus) { //check for the scene description
				tfDescription_FocusChange (tfDescription, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfNotes.HasFocus) { //check for the notes
				tfNotes_FocusChange (tfNotes, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfLocation.HasFocus) { //check for the location
				tfLocation_FocusChange (tfLocation, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfEmotionalChange.HasFocus) { //check for the emotional change
				tfEmotionalChange_FocusChange (tfEmotionalChange, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfConflict.HasFocus) { //check for the conflict
				tfConflict_FocusChange (tfConflict, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfStartDate.HasFocus) { 
				tfStartDate_FocusChange (tfStartDate, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfStartTime.HasFocus) { 
				tfStartTime_FocusChange (tfStartTime, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfEndDate.HasFocus) { 
				tfEndDate_FocusChange (tfEndDate, new View.FocusChangeEventArgs (false));
				return;
			}
			if (tfEndTime.HasFocus) { 
				TfEndTime_FocusChange (tfEndTime, new View.FocusChangeEventArgs (false));
				return;
			}
		}

		/// <summary>
		/// Sets the host activity first because OnViewCreated calls this before assigning
		/// myActionBarActivity. A failed load is swallowed and the card object is still returned.
		/// </summary>
		public SceneCard GetSceneCard (int SceneCardID)
		{
			myActionBarActivity = (ProjectActionBarActivity)Activity;

			var sceneCard = new SceneCard ();
			try {
				sceneCard.InitWithID (SceneCardID, myActionBarActivity.db);
			} catch (Exception) {
			}

			return sceneCard;
		}
	}
}

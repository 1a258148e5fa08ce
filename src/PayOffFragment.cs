/*
 * Shows one screenplay pay-off as an editable card inside a host activity, and lets the user link
 * it to a scene card and to a set-up, and link that set-up to a scene of its own. The host builds
 * the fragment with NewPayOffFragment, which sets the public ScenePayoff field. OnViewCreated then
 * wires every control and calls FillCardForCurrentlyViewingPayoff, which reads the pay-off, its
 * scene and its set-up from the activity's SQLite connection and shows or hides the matching
 * panels. The scene and set-up pickers are full-screen lists that replace the main layout and
 * toolbar until an item or Cancel is tapped. Edits are written back when a field loses focus or a
 * link changes, and the host is told through events and calls such as ResetPayoffs.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Mono.Data.Sqlite;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Text;
using Android.Views;
using Android.Support.V4.View;
using Android.App;
using Android.OS;
using Android.Animation;
using Galdavo;
using Android.Views.InputMethods;

namespace RensaVan
{
	/// <summary>
	/// Handlers share state through fields: ScenePayoff is the record being shown, setupForPayoff
	/// is the set-up linked to it, and selectingSceneForWhich decides which of the two gets the
	/// scene picked in the list.
	/// </summary>
	class PayOffFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Raised after the user confirms deletion. It carries this fragment's view, the parent
		/// captured in OnViewCreated and the deleted pay-off, so the subscriber can drop the page.
		/// </summary>
		public event System.Action<View, ViewGroup, ScenePayoff> PayoffRemoved;
		public event System.Action<View, ViewGroup, ScenePayoff> ColorPickerClicked;
		public event System.Action<View, ViewGroup> ConfigurationChanged;
		public event ListAdapterEventHandler cmdViewClick;
		/// <summary>
		/// Raised with the tapped row position from lstPayoffs, after the inline list has been
		/// closed.
		/// </summary>
		public event System.Action<int> lstPayoffItemClick;
		/// <summary>
		/// Raised by the '+' button after any pending text edit has been saved.
		/// </summary>
		public event System.Action AddNewPayoff;

		private ProjectActionBarActivity myActionBarActivity;

		private Screenplay screenplay;

		private RelativeLayout rlToolbar;
		private RelativeLayout rlMainLayout;

		private RelativeLayout llMainCard;

		private RelativeLayout rlNoPayoffs;
		private TextView lblNoPayoffs;

		private ImageButton cmdDelete;
		private ImageButton cmdAdvice;
		private ImageButton cmdView;
		private ImageButton cmdAdd;

		private TextView lblPayoff;
		private EditText tfPayoff;

		private TextView lblPayoffSceneBeat;
		private TextView lblPayoffSceneHeading;
		private ImageButton cmdDeletePayoffScene;
		private TextView tfPayoffSceneDescription;

		private RelativeLayout rlPayoffScene;
		private Button cmdLinkMainToScene;

		private TextView lblSetup;
		private EditText tfSetup;
		private ImageButton cmdRemoveLinkToSetup;
		private Button cmdLinkToSetup;
		private RelativeLayout rlSetupLinkToScene;
		private Button cmdSetupLinkToScene;

		private RelativeLayout rlSetupScene;

		private TextView lblSetupSceneBeat;
		private TextView lblSetupSceneHeading;
		private ImageButton cmdDeleteSetupScene;
		private TextView tfSetupSceneDescription;

		private ImageButton cmdGoToPayoffScene;
		private ImageButton cmdGoToSetupScene;

		private LinearLayout llPayoffList;
		private ListView lstPayoffs;

		private int mShortAnimationDuration;
		private int mLongAnimationDuration;

		private PayoffsListAdapter payoffsListAdapter;

		/// <summary>
		/// Flat rows for the scene picker, in display order: beat headings, beat section rows and
		/// scene cards. LstSelectSceneCards_ItemClick indexes this list by row position, so it must
		/// stay in step with the adapter built from it.
		/// </summary>
		private List<SceneCardListObject> selectSceneCards = new List<SceneCardListObject>();
		private SceneCardsListAdapter selectSceneCardsListAdapter;

		private RelativeLayout llSceneSelector;
		private ListView lstSelectSceneCards;
		private Button cmdCancelSelectSceneCard;

		/// <summary>
		/// Set-ups offered by the set-up picker. RefreshSetupsForSelection refills it, and a tap is
		/// looked up here by row position.
		/// </summary>
		private List<SceneSetup> selectSceneSetups = new List<SceneSetup>();
		private SelectSetupListAdapter selectSetupsListAdapter;

		private RelativeLayout rlSetupSelector;
		private ListView lstSelectSetup;
		private Button cmdCancelSelectSetup;

		private TextView lblSelectSetup;
		/// <summary>
		/// Copied from ScenePayoff.ScenePayoffID in OnViewCreated. A value of zero or less selects
		/// the empty "no pay-offs" state.
		/// </summary>
		private int viewingPayoffID;
		private bool currentPayoffChanged;
		private GestureDetector _gestureDetector;

		private UtilityFunctions _utilityFunctions;

		/// <summary>
		/// Set-up linked to the pay-off. FillCardForCurrentlyViewingPayoff replaces it with a
		/// freshly loaded record when the pay-off has a set-up ID. Removing the link sets it to
		/// null, which is why TfSetup_FocusChange checks for null.
		/// </summary>
		private SceneSetup setupForPayoff = new SceneSetup();

		/// <summary>
		/// 0 shows the card and 1 the inline pay-off list; cmdView_Click switches on this value.
		/// </summary>
		private int viewMode;

		/// <summary>
		/// Holds an ObjectTypes value, Payoff or Setup, set just before the scene picker opens. It
		/// tells LstSelectSceneCards_ItemClick which record receives the chosen scene.
		/// </summary>
		private int selectingSceneForWhich;

		private View thisView;
		private ViewGroup thisViewGroup;

		private Context thisContext;

		/// <summary>
		/// The pay-off this card shows. PayoffForCurrentlyViewingPayoffID returns this same
		/// reference, so edits made through either one change the same object.
		/// </summary>
		public ScenePayoff ScenePayoff;

		/// <summary>
		/// The pay-off is kept only in the field, not in fragment arguments. After a restore,
		/// OnCreateView therefore reloads it from the ID that OnSaveInstanceState wrote.
		/// </summary>
		public static PayOffFragment NewPayOffFragment(ScenePayoff _attachedObject)
		{
			var fragment = new PayOffFragment()
			{
				ScenePayoff = _attachedObject
			};

			return fragment;
		}

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Nothing is saved when no pay-off is attached. On restore, Bundle.GetInt then returns
            // its default of 0, and GetAttachedObject is asked for ID 0.
            if (ScenePayoff != null)
            {
                outState.PutInt("_PayoffID", ScenePayoff.ScenePayoffID);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

            // After a configuration change or process restore, the pay-off passed to
            // NewPayOffFragment is gone, so it is rebuilt from the saved ID.
            if (savedInstanceState != null)
            {
                int restoredID = savedInstanceState.GetInt("_PayoffID");

                ScenePayoff = GetAttachedObject(restoredID);
            }

			thisView = inflater.Inflate(Resource.Layout.PayOffCardLayout, container, false);

			// Created here because OnViewCreated writes the board settings into it as soon as the
			// screenplay is loaded.
			_utilityFunctions = new UtilityFunctions();

			return thisView;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			// Captured so that PayoffRemoved can hand the host both the card view and its
			// container.
			thisViewGroup = (ViewGroup)thisView.Parent;
			thisContext = thisView.Context;

			rlToolbar = view.FindViewById<RelativeLayout>(Resource.Id.rlToolbar);

			rlMainLayout = view.FindViewById<RelativeLayout>(Resource.Id.rlMainLayout);

			llMainCard = view.FindViewById<RelativeLayout>(Resource.Id.rlMainCard);

			rlNoPayoffs = view.FindViewById<RelativeLayout>(Resource.Id.rlNoPayoffs);
			var rlNoPayoffsDrawable = (GradientDrawable)rlNoPayoffs.Background;
			lblNoPayoffs = view.FindViewById<TextView>(Resource.Id.lblNoPayoffs);
			lblNoPayoffs.Text = "You have no pay-offs.\n\nTap the '+' button to add a pay-off.";

			llSceneSelector = view.FindViewById<RelativeLayout>(Resource.Id.rlSceneSelector);
			// Both pickers and the inline list start hidden. The handlers below swap them in and
			// out with rlMainLayout and the toolbar.
			llSceneSelector.Visibility = ViewStates.Gone;

			lstSelectSceneCards = view.FindViewById<ListView>(Resource.Id.lstSelectSceneCards);
			lstSelectSceneCards.ItemClick += LstSelectSceneCards_ItemClick;

			cmdCancelSelectSceneCard = view.FindViewById<Button>(Resource.Id.cmdCancelSelectSceneCard);
			cmdCancelSelectSceneCard.Click += CmdCancelSelectSceneCard_Click;

			rlSetupSelector = view.FindViewById<RelativeLayout>(Resource.Id.rlSetupSelector);
			rlSetupSelector.Visibility = ViewStates.Gone;

			lblSelectSetup = view.FindViewById<TextView>(Resource.Id.lblSelectSetup);
			lblSelectSetup.Text = "Select Set-up";

			lstSelectSetup = view.FindViewById<ListView>(Resource.Id.lstSelectSetup);
			lstSelectSetup.ItemClick += LstSelectSetup_ItemClick;

			cmdCancelSelectSetup = view.FindViewById<Button>(Resource.Id.cmdCancelSelectSetup);
			cmdCancelSelectSetup.Click += CmdCancelSelectSetup_Click;

			llPayoffList = view.FindViewById<LinearLayout>(Resource.Id.llPayoffList);
			llPayoffList.Visibility = ViewStates.Gone;

			lstPayoffs = view.FindViewById<ListView>(Resource.Id.lstPayoffs);
			lstPayoffs.ItemClick += LstPayoffs_ItemClick;

			cmdDelete = view.FindViewById<ImageButton>(Resource.Id.cmdDelete);
			cmdDelete.Click += cmdDelete_Click;

			cmdAdvice = view.FindViewById<ImageButton>(Resource.Id.cmdAdvice);
			cmdAdvice.Click += CmdAdvice_Click;

			cmdView = view.FindViewById<ImageButton>(Resource.Id.cmdView);
			cmdView.Click += cmdView_Click;

			cmdAdd = view.FindViewById<ImageButton>(Resource.Id.cmdAdd);
			cmdAdd.Click += cmdAdd_Click;

			lblPayoff = view.FindViewById<TextView>(Resource.Id.lblPayoff);
			lblPayoff.Text = "Pay-off";
			tfPayoff = view.FindViewById<EditText>(Resource.Id.tfPayoff);
			// Losing focus saves the description; typing while focused hides the view button until
			// that save happens.
			tfPayoff.FocusChange += TfPayoff_FocusChange;
			tfPayoff.TextChanged += TfPayoff_TextChanged;

			rlPayoffScene = view.FindViewById<RelativeLayout>(Resource.Id.rlPayoffScene);

			lblPayoffSceneBeat = view.FindViewById<TextView>(Resource.Id.lblPayoffSceneBeat);
			lblPayoffSceneHeading = view.FindViewById<TextView>(Resource.Id.lblPayoffSceneHeading);
			cmdDeletePayoffScene = view.FindViewById<ImageButton>(Resource.Id.cmdDeletePayoffScene);
			cmdDeletePayoffScene.Click += CmdDeletePayoffScene_Click;
			tfPayoffSceneDescription = view.FindViewById<TextView>(Resource.Id.tfPayoffSceneDescription);
			tfPayoffSceneDescription.FocusChange += TfPayoffSceneDescription_FocusChange;

			cmdLinkMainToScene = view.FindViewById<Button>(Resource.Id.cmdLinkMainToScene);
			cmdLinkMainToScene.Click += CmdLinkMainToScene_Click;



			cmdGoToPayoffScene = view.FindViewById<ImageButton>(Resource.Id.cmdGoToPayoffScene);
			cmdGoToPayoffScene.Visibility = ViewStates.Gone;
			cmdGoToPayoffScene.Click += CmdGoToPayoffScene_Click;


			cmdRemoveLinkToSetup = view.FindViewById<ImageButton>(Resource.Id.cmdRemoveLinkToSetup);
			cmdRemoveLinkToSetup.Click += CmdRemoveLinkToSetup_Click;
			cmdLinkToSetup = view.FindViewById<Button>(Resource.Id.cmdLinkToSetup);
			cmdLinkToSetup.Text = "Link to Set-up";
			cmdLinkToSetup.Click += CmdLinkToSetup_Click;

			rlSetupLinkToScene = view.FindViewById<RelativeLayout>(Resource.Id.rlSetupLinkToScene);
			cmdSetupLinkToScene = view.FindViewById<Button>(Resource.Id.cmdSetupLinkToScene);
			cmdSetupLinkToScene.Click += CmdSetupLinkToScene_Click;

			rlSetupScene = view.FindViewById<RelativeLayout>(Resource.Id.rlSetupScene);

			lblSetup = view.FindViewById<TextView>(Resource.Id.lblSetup);
			lblSetup.Text = "Set-up";
			tfSetup = view.FindViewById<EditText>(Resource.Id.tfSetup);
			tfSetup.FocusChange += TfSetup_FocusChange;

			lblSetupSceneBeat = view.FindViewById<TextView>(Resource.Id.lblSetupSceneBeat);
			lblSetupSceneHeading = view.FindViewById<TextView>(Resource.Id.lblSetupSceneHeading);
			cmdDeleteSetupScene = view.FindViewById<ImageButton>(Resource.Id.cmdDeleteSetupScene);
			cmdDeleteSetupScene.Click += CmdDeleteSetupScene_Click;
			tfSetupSceneDescription = view.FindViewById<TextView>(Resource.Id.tfSetupSceneDescription);
			tfSetupSceneDescription.FocusChange += TfSetupSceneDescription_FocusChange;

			cmdGoToSetupScene = view.FindViewById<ImageButton>(Resource.Id.cmdGoToSetupScene);
			cmdGoToSetupScene.Visibility = ViewStates.Gone;
			cmdGoToSetupScene.Click += CmdGoToSetupScene_Click;

			// The activity owns the open database connection, and every query in this fragment
			// goes through myActionBarActivity.db.
			myActionBarActivity = (ProjectActionBarActivity)base.Activity;
			screenplay = new Screenplay();
			screenplay.InitWithDatabase(myActionBarActivity.db);

			// UtilityFunctions receives the screenplay's page count, zoom factor and board size
			// before any beat label or colour is requested below.
			_utilityFunctions.PageCount = screenplay.PageCount;
			_utilityFunctions.BoardZoomFactor = screenplay.BoardZoomFactor;
			_utilityFunctions.BoardPanelWidth = screenplay.BoardWidth;
			_utilityFunctions.BoardPanelHeight = screenplay.BoardHeight;

			// ScenePayoff must be non-null at this point. It comes either from NewPayOffFragment
			// or from the restore in OnCreateView.
			viewingPayoffID = ScenePayoff.ScenePayoffID;

			// A positive ID means a stored pay-off: the card is filled and the view and delete
			// buttons are offered. Otherwise the card is hidden and only the hint to tap '+' is
			// shown.
			if (viewingPayoffID > 0)
			{
				FillCardForCurrentlyViewingPayoff();
				rlNoPayoffs.Visibility = ViewStates.Gone;
				cmdView.Visibility = ViewStates.Visible;
				cmdDelete.Visibility = ViewStates.Visible;
			}
			else
			{
				llMainCard.Visibility = ViewStates.Gone;
				rlNoPayoffs.Visibility = ViewStates.Visible;
				cmdView.Visibility = ViewStates.Gone;
				cmdDelete.Visibility = ViewStates.Gone;
			}
		}

		private void CmdGoToSetupScene_Click(object sender, System.EventArgs e)
		{
			var senderObject = (ImageButton)sender;
			// The tag holds the scene card ID that FillCardForCurrentlyViewingPayoff stored when
			// it showed the set-up's scene. The activity navigates to that card.
			myActionBarActivity.GoToSceneCardID(Convert.ToInt32(senderObject.Tag));
		}

		private void CmdGoToPayoffScene_Click(object sender, System.EventArgs e)
		{
			var senderObject = (ImageButton)sender;
			// Works like the set-up button, using the ID of the pay-off's own scene.
			myActionBarActivity.GoToSceneCardID(Convert.ToInt32(senderObject.Tag));
		}

		private void TfPayoff_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			// The view button is hidden while the user types in the pay-off field.
			// TfPayoff_FocusChange shows it again once the changed text has been saved.
			if (tfPayoff.HasFocus)
            {
				cmdView.Visibility = ViewStates.Invisible;
            }
		}


		private void TfSetupSceneDescription_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
		}

		private void CmdDeleteSetupScene_Click(object sender, System.EventArgs e)
		{
			// Asks before clearing the set-up's scene. Only the set-up record changes; the pay-off
			// keeps its link to the set-up.
			var alert = new Android.App.AlertDialog.Builder(thisContext);

			alert.SetTitle("Remove the set-up from the scene?");

			alert.SetNegativeButton("No", CancelClicked);
			alert.SetPositiveButton("Yes", (s, eargs) =>
			{
				// Zero means no scene. FillCardForCurrentlyViewingPayoff turns that into the "link
				// to scene" button for the set-up.
				setupForPayoff.SceneCardID = 0;
				setupForPayoff.Save();

				FillCardForCurrentlyViewingPayoff();
			});

			alert.Show();
		}

		private void TfSetup_FocusChange(object sender, View.FocusChangeEventArgs e)
		{

			if (e.HasFocus)
			{

			}
			else
			{
				// Writes only on focus loss and only when the text differs, so leaving the field
				// unchanged causes no database write. A null set-up, left after its link was
				// removed, is skipped.
				if (setupForPayoff != null && String.Compare(setupForPayoff.Description, tfSetup.Text) != 0)
				{
					setupForPayoff.Description = tfSetup.Text;
					setupForPayoff.Save();
				}
			}
		}

		private void CmdSetupLinkToScene_Click(object sender, System.EventArgs e)
		{
			// Marks the set-up as the record that receives the picked scene, before the picker
			// opens.
			selectingSceneForWhich = (int)ObjectTypes.Setup;

			RefreshScenesForSelection();

			selectSceneCardsListAdapter = new SceneCardsListAdapter(Activity, selectSceneCards, 0);

			lstSelectSceneCards.Adapter = selectSceneCardsListAdapter;

			// The picker takes the whole screen. The main layout and toolbar stay hidden until a
			// scene or Cancel is tapped.
			rlMainLayout.Visibility = ViewStates.Gone;
			llSceneSelector.Visibility = ViewStates.Visible;
			rlToolbar.Visibility = ViewStates.Gone;
		}

		private void CmdLinkToSetup_Click(object sender, System.EventArgs e)
		{
			// Loads only set-ups that have no pay-off. When there are none, an alert explains this
			// and the picker is not shown.
			RefreshSetupsForSelection();
			if (selectSceneSetups.Count == 0)
			{
				Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(thisContext);

				alert.SetTitle("There are no set-ups that are not already linked to a pay-off.");
				alert.SetNegativeButton("OK", CancelClicked);
				alert.Show();

			}
			else
			{
				selectSetupsListAdapter = new SelectSetupListAdapter(Activity, selectSceneSetups, 0);

				lstSelectSetup.Adapter = selectSetupsListAdapter;

				rlMainLayout.Visibility = ViewStates.Gone;
				rlSetupSelector.Visibility = ViewStates.Visible;
				rlToolbar.Visibility = ViewStates.Gone;
			}
		}

		private void RefreshSetupsForSelection()
		{
			// Cleared first so that opening the picker again does not stack duplicate rows.
			selectSceneSetups.Clear();

			var sortByDescription = new SortSceneSetupsBySceneCardID();

			// ScenePayoffID = 0 marks an unlinked set-up. Example: set-up A with pay-off 0 and
			// set-up B with pay-off 5 give a list holding only A, so set-ups already tied to a
			// pay-off are not offered.
			SqliteCommand allSetups_cmd = new SqliteCommand("SELECT SceneSetupID FROM SceneSetup WHERE ScenePayoffID = 0", myActionBarActivity.db);
			allSetups_cmd.CommandType = System.Data.CommandType.Text;
			try
			{
				// Each row is loaded into a full SceneSetup by ID, in query order. On an error the
				// message goes to the console and the list keeps the rows read so far.
				SqliteDataReader reader = allSetups_cmd.ExecuteReader();
				while (reader.Read())
				{
					SceneSetup setUp = new SceneSetup();
					setUp.InitWithID(Convert.ToInt32(reader["SceneSetupID"]), myActionBarActivity.db);
					selectSceneSetups.Add(setUp);
				}

				reader.Close();
				reader.Dispose();

			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
			}
			finally
			{
				allSetups_cmd.Dispose();
			}
		}

		private void CmdRemoveLinkToSetup_Click(object sender, System.EventArgs e)
		{
			var alert = new Android.App.AlertDialog.Builder(thisContext);

			alert.SetTitle("Remove the link to the set-up?");

			alert.SetNegativeButton("No", CancelClicked);
			// On Yes, the pay-off's in-memory set-up ID is cleared. The set-up is saved with
			// pay-off ID zero and the current field text, which makes it appear in the set-up
			// picker again. setupForPayoff then stays null while the pay-off has no set-up.
			alert.SetPositiveButton("Yes", (s, eargs) =>
			{

				ScenePayoff payoff = PayoffForCurrentlyViewingPayoffID();

				payoff.SceneSetupID = 0;

				setupForPayoff.ScenePayoffID = 0;
				setupForPayoff.Description = tfSetup.Text;
				setupForPayoff.Save();
				setupForPayoff = null;

				FillCardForCurrentlyViewingPayoff();
			});

			alert.Show();
		}

		private void CmdLinkMainToScene_Click(object sender, System.EventArgs e)
		{
			// The button is Gone whenever the pay-off already has a scene; a click that still
			// reaches this handler does nothing.
			if (cmdLinkMainToScene.Visibility == ViewStates.Gone)
			{
				return;
			}

			// Marks the pay-off as the record that receives the picked scene.
			selectingSceneForWhich = (int)ObjectTypes.Payoff;

			RefreshScenesForSelection();

			selectSceneCardsListAdapter = new SceneCardsListAdapter(Activity, selectSceneCards, 0);

			lstSelectSceneCards.Adapter = selectSceneCardsListAdapter;

			rlMainLayout.Visibility = ViewStates.Gone;
			llSceneSelector.Visibility = ViewStates.Visible;
			rlToolbar.Visibility = ViewStates.Gone;
		}

		private void TfPayoffSceneDescription_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
		}


		/// <summary>
		/// Builds the scene picker rows. All scenes are read by SortOrder, re-sorted with
		/// SortSceneCardsByCurrentBeat, then walked beat by beat from 0 to 21. A beat matching one
		/// of the five heading cases adds one SectionHeading row. Each other beat adds a
		/// SceneSection row followed by every scene whose CurrentBeatSection equals that beat.
		/// Example: scenes X and Y on non-heading beat 3 give the rows beat 3, X, Y in sorted
		/// order. A scene whose beat is above 21 gets no row.
		/// </summary>
		private void RefreshScenesForSelection()
		{
			selectSceneCards.Clear();

			var sortByBeatSection = new SortSceneCardsByCurrentBeat();

			List<SceneCard> allScenes = new List<SceneCard>();

			SqliteCommand allScenes_cmd = new SqliteCommand("SELECT SceneCardID FROM SceneCard ORDER BY SortOrder", myActionBarActivity.db);
			allScenes_cmd.CommandType = System.Data.CommandType.Text;
			try
			{
				// On a read error the message goes to the console, and the rows below are built
				// from the scenes loaded so far.
				SqliteDataReader reader = allScenes_cmd.ExecuteReader();
				while (reader.Read())
				{
					SceneCard scene = new SceneCard();
					scene.InitWithID(Convert.ToInt32(reader["SceneCardID"]), myActionBarActivity.db);

					allScenes.Add(scene);
				}

				reader.Close();
				reader.Dispose();

			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
			}
			finally
			{
				allScenes_cmd.Dispose();
			}

			allScenes.Sort(sortByBeatSection);

			for (short section = 0; section <= 21; section++)
			{
                switch (section)
                {
                    case (int)BoardBeat.OpeningImage:
                    case (int)BoardBeat.BreakIntoTwo:
                    case (int)BoardBeat.TheBlack:
                    case (int)BoardBeat.BreakIntoThree:
                    case (int)BoardBeat.Finale:
                        var beatListObject = new SceneCardListObject();
                        beatListObject.ObjectType = UtilityFunctions.SceneCardListObjectType.SectionHeading;
                        beatListObject.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(section, thisContext);
                        selectSceneCards.Add(beatListObject);
                        break;
                    default:
                        var sceneListObject = new SceneCardListObject();
                        sceneListObject.ObjectType = UtilityFunctions.SceneCardListObjectType.SceneSection;
						sceneListObject.BoardBeatNumber = section;
						sceneListObject.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat(section, thisContext);
						selectSceneCards.Add(sceneListObject);
                        foreach (SceneCard scene in allScenes)
                        {
                            // A scene whose beat equals a heading beat is never listed, because
                            // heading beats take the other branch.
                            if (scene.CurrentBeatSection == section)
                            {
                                var sceneCardListObject = new SceneCardListObject();
                                sceneCardListObject.ObjectType = UtilityFunctions.SceneCardListObjectType.SceneCard;
                                sceneCardListObject.SceneCard = scene;
                                selectSceneCards.Add(sceneCardListObject);
                            }
                        }
                        break;
                }
            }
		}

		private void CmdDeletePayoffScene_Click(object sender, System.EventArgs e)
		{
			// Asks before unlinking the pay-off from its scene.
			var alert = new Android.App.AlertDialog.Builder(thisContext);

			alert.SetTitle("Remove the link to the scene?");

			alert.SetNegativeButton("No", CancelClicked);
			alert.SetPositiveButton("Yes", (s, eargs) =>
			{

				ScenePayoff payoff = PayoffForCurrentlyViewingPayoffID();

				// Zero means no scene; the refill then shows the link button instead of the scene
				// panel.
				payoff.SceneCardID = 0;
				payoff.Save();

				// With more than one pay-off in the table, the activity rebuilds its pay-off
				// screens when their order changed; this card is refilled either way.
				SqliteCommand count_cmd = new SqliteCommand("SELECT COUNT(ScenePayoffID) FROM ScenePayoff ", myActionBarActivity.db);
				count_cmd.Parameters.Clear();
				if (Convert.ToInt32(count_cmd.ExecuteScalar()) > 1)
				{
					myActionBarActivity.ResetPayoffs();
				}
				FillCardForCurrentlyViewingPayoff();
			});

			alert.Show();
		}

		public void HideKeyboard()
		{
			// Hides the soft keyboard for the window of the pay-off field. Flag 0 requests no
			// special hide behaviour.
			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfPayoff.WindowToken, 0);
		}

		private void TfPayoff_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// Runs on both gaining and losing focus, and on the simulated calls from
			// ForceFocusChangeOnEditTextWithFocus. It saves only when the text differs from the
			// stored description.
			ScenePayoff payoff = PayoffForCurrentlyViewingPayoffID();

			if (String.Compare(payoff.Description, tfPayoff.Text) != 0)
			{
				cmdView.Visibility = ViewStates.Visible;
				payoff.Description = tfPayoff.Text;
				payoff.Save();

				// With a single pay-off, ResetPayoffs is skipped.
				SqliteCommand count_cmd = new SqliteCommand("SELECT COUNT(ScenePayoffID) FROM ScenePayoff ", myActionBarActivity.db);
				count_cmd.Parameters.Clear();
				if (Convert.ToInt32(count_cmd.ExecuteScalar()) > 1)
				{
					myActionBarActivity.ResetPayoffs();
				}
			}
		}

		private void CmdAdvice_Click(object sender, System.EventArgs e)
		{
			// Saves any pending edit first, because the advice screen is a separate activity.
			ForceFocusChangeOnEditTextWithFocus();
			Intent catAdviceIntent = new Intent(thisContext, typeof(CatAdvice));

			// The Topic extra is passed as SETUPPAYOFF for CatAdvice to read.
			catAdviceIntent.PutExtra("Topic", "SETUPPAYOFF");
			StartActivity(catAdviceIntent);
		}

		private void LstPayoffs_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			// Returns from the inline list to the card and drops the list adapter, then tells the
			// host which row was tapped.
			llPayoffList.Visibility = ViewStates.Gone;
			llMainCard.Visibility = ViewStates.Visible;

			cmdView.SetImageResource(Resource.Drawable.icon_view_outline);

			lstPayoffs.Adapter = null;
			payoffsListAdapter = null;

			viewMode = 0;

			if (lstPayoffItemClick != null)
			{
				lstPayoffItemClick(e.Position);
			}
		}

		private void CmdCancelSelectSetup_Click(object sender, System.EventArgs e)
		{
			lstSelectSceneCards.Adapter = null;
			selectSceneCardsListAdapter = null;

			rlSetupSelector.Visibility = ViewStates.Gone;
			rlToolbar.Visibility = ViewStates.Visible;
			rlMainLayout.Visibility = ViewStates.Visible;
		}

		private void LstSelectSetup_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			// Links both ways. The set-up gets this pay-off's ID and is saved, so later set-up
			// pickers no longer offer it. The pay-off's in-memory SceneSetupID points at the
			// set-up, so the refill shows it.
			setupForPayoff = selectSceneSetups[e.Position];
			ScenePayoff payoff = PayoffForCurrentlyViewingPayoffID();
			setupForPayoff.ScenePayoffID = payoff.ScenePayoffID;
			setupForPayoff.Save();

			payoff.SceneSetupID = setupForPayoff.SceneSetupID;

			lstSelectSetup.Adapter = null;
			selectSetupsListAdapter = null;

			rlSetupSelector.Visibility = ViewStates.Gone;

			rlMainLayout.Visibility = ViewStates.Visible;
			rlToolbar.Visibility = ViewStates.Visible;

			FillCardForCurrentlyViewingPayoff();
		}

		private void CmdCancelSelectSceneCard_Click(object sender, System.EventArgs e)
		{
			lstSelectSetup.Adapter = null;
			selectSetupsListAdapter = null;

			llSceneSelector.Visibility = ViewStates.Gone;
			rlToolbar.Visibility = ViewStates.Visible;
			rlMainLayout.Visibility = ViewStates.Visible;
		}

		private void LstSelectSceneCards_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			// Positions map directly to selectSceneCards. Heading and section rows are only
			// labels, so tapping one leaves the picker open.
			SceneCardListObject listObject = selectSceneCards[e.Position];
			if ((listObject.ObjectType == UtilityFunctions.SceneCardListObjectType.SectionHeading) || (listObject.ObjectType == UtilityFunctions.SceneCardListObjectType.SceneSection))
			{
				return;
			}

			// Any other value changes no record, but the picker is still closed below.
			switch (selectingSceneForWhich)
			{
				case (int)ObjectTypes.Payoff:
					{
						ScenePayoff payoff = PayoffForCurrentlyViewingPayoffID();
						payoff.SceneCardID = listObject.SceneCard.SceneCardID;
						payoff.Save();

						// Same rule as in the other handlers: more than one pay-off means the
						// activity resets when the order changed; this card is refilled either way.
						SqliteCommand count_cmd = new SqliteCommand("SELECT COUNT(ScenePayoffID) FROM ScenePayoff ", myActionBarActivity.db);
						count_cmd.Parameters.Clear();
						if (Convert.ToInt32(count_cmd.ExecuteScalar()) > 1)
						{
							myActionBarActivity.ResetPayoffs();
						}
						FillCardForCurrentlyViewingPayoff();
						break;
					}
				case (int)ObjectTypes.Setup:
					{
						// setupForPayoff is the set-up loaded by the last refill. The button that
						// opens the picker for a set-up is shown only when a set-up is linked.
						setupForPayoff.SceneCardID = listObject.SceneCard.SceneCardID;
						setupForPayoff.Save();

						FillCardForCurrentlyViewingPayoff();
						break;
					}
			}

			// Every tap that reaches this point closes the picker and drops its adapter.
			lstSelectSceneCards.Adapter = null;
			selectSceneCardsListAdapter = null;

			llSceneSelector.Visibility = ViewStates.Gone;

			rlMainLayout.Visibility = ViewStates.Visible;
			rlToolbar.Visibility = ViewStates.Visible;

		}

		/// <summary>
		/// Loads a pay-off by ID through the activity's database. Any exception from InitWithID is
		/// discarded and the new ScenePayoff is returned anyway, so callers always receive an
		/// object, even when loading fails.
		/// </summary>
		public ScenePayoff GetAttachedObject(int AttachedObjectID)
		{
			// Set here as well because OnCreateView calls this method before OnViewCreated assigns
			// the field.
			myActionBarActivity = (ProjectActionBarActivity)base.Activity;

			ScenePayoff attachedObject = new ScenePayoff();
			try
			{
				attachedObject.InitWithID(AttachedObjectID, myActionBarActivity.db);
			}
			catch (Exception)
			{
			}

			return attachedObject;
		}

		/// <summary>
		/// Pushes the pay-off's description, its scene panel and its set-up panel into the views.
		/// The view updates are posted to the view's queue and run later, so currentPayoffChanged
		/// is reset before they run, and anything thrown inside the lambda happens outside this
		/// try. For each link, an ID above zero loads the record and shows its panel with a go-to
		/// button; zero hides the panel and offers the link button.
		/// </summary>
		private void FillCardForCurrentlyViewingPayoff()
		{
            try
			{
				ScenePayoff currentPayoff = ScenePayoff;
				if (currentPayoff == null)
                {
					return;
                }

				thisView.Post(() => {
					tfPayoff.Text = currentPayoff.Description;

					// An empty description, as on a freshly added pay-off, puts the cursor in the
					// field.
					if (currentPayoff.Description.Length == 0)
                    {
						tfPayoff.RequestFocus();
                    }

					if (currentPayoff.SceneCardID > 0)
					{
						SceneCard scene = new SceneCard();
						scene.InitWithID(currentPayoff.SceneCardID, myActionBarActivity.db);
						lblPayoffSceneBeat.Text = _utilityFunctions.BeatLabelForBoardBeat(scene.CurrentBeatSection, thisContext);
						lblPayoffSceneBeat.SetBackgroundColor(_utilityFunctions.BackgroundColorForBoardBeat(scene.CurrentBeatSection));
						lblPayoffSceneBeat.SetTextColor(_utilityFunctions.TextColorForBoardBeat(scene.CurrentBeatSection));
						lblPayoffSceneHeading.Text = scene.Heading;
						tfPayoffSceneDescription.Text = scene.Description;

						rlPayoffScene.Visibility = ViewStates.Visible;

						cmdLinkMainToScene.Visibility = ViewStates.Gone;
						cmdGoToPayoffScene.Visibility = ViewStates.Visible;
						// Stored on the button for CmdGoToPayoffScene_Click to read.
						cmdGoToPayoffScene.Tag = scene.SceneCardID;
					}
					else
					{
						rlPayoffScene.Visibility = ViewStates.Gone;
						cmdLinkMainToScene.Visibility = ViewStates.Visible;
						cmdGoToPayoffScene.Visibility = ViewStates.Gone;
					}

					// A new SceneSetup is loaded on each refill, so setupForPayoff reflects the
					// database rather than earlier in-memory edits.
					if (currentPayoff.SceneSetupID > 0)
					{
						setupForPayoff = new SceneSetup();
						setupForPayoff.InitWithID(currentPayoff.SceneSetupID, myActionBarActivity.db);

						tfSetup.Text = setupForPayoff.Description;

						if (setupForPayoff.SceneCardID > 0)
						{
							SceneCard scene = new SceneCard();
							scene.InitWithID(setupForPayoff.SceneCardID, myActionBarActivity.db);
							lblSetupSceneBeat.Text = _utilityFunctions.BeatLabelForBoardBeat(scene.CurrentBeatSection, thisContext);
							lblSetupSceneBeat.SetBackgroundColor(_utilityFunctions.BackgroundColorForBoardBeat(scene.CurrentBeatSection));
							lblSetupSceneBeat.SetTextColor(_utilityFunctions.TextColorForBoardBeat(scene.CurrentBeatSection));
							lblSetupSceneHeading.Text = scene.Heading;
							tfSetupSceneDescription.Text = scene.Description;

							rlSetupScene.Visibility = ViewStates.Visible;

							rlSetupLinkToScene.Visibility = ViewStates.Gone;
							cmdGoToSetupScene.Visibility = ViewStates.Visible;
							cmdGoToSetupScene.Tag = scene.SceneCardID;
						}
						else
						{
							rlSetupScene.Visibility = ViewStates.Gone;
							rlSetupLinkToScene.Visibility = ViewStates.Visible;
							cmdGoToSetupScene.Visibility = ViewStates.Gone;
						}

						tfSetup.Visibility = ViewStates.Visible;
						cmdLinkToSetup.Visibility = ViewStates.Gone;
						cmdRemoveLinkToSetup.Visibility = ViewStates.Visible;
					}
					else
					{
						// With no set-up, every set-up view except the link button is hidden,
						// including the set-up's own scene link.
						tfSetup.Visibility = ViewStates.Gone;
						rlSetupScene.Visibility = ViewStates.Gone;
						cmdLinkToSetup.Visibility = ViewStates.Visible;
						cmdRemoveLinkToSetup.Visibility = ViewStates.Gone;
						rlSetupLinkToScene.Visibility = ViewStates.Gone;
						cmdGoToSetupScene.Visibility = ViewStates.Gone;
					}

				});
				currentPayoffChanged = false;
			}
			catch (SystemException)
			{

			}
		}

		/// <summary>
		/// Returns the ScenePayoff field itself rather than reloading it, so callers change the
		/// very object the card shows.
		/// </summary>
		private ScenePayoff PayoffForCurrentlyViewingPayoffID()
		{
			return ScenePayoff;
		}
		private void cmdAdd_Click(object sender, EventArgs e)
		{
			ForceFocusChangeOnEditTextWithFocus();
			if (AddNewPayoff != null)
			{
				AddNewPayoff();
			}
		}

		private void cmdDelete_Click(object sender, EventArgs e)
		{
			var alert = new Android.App.AlertDialog.Builder(thisContext);
			alert.SetTitle("Delete this pay-off?");
			alert.SetNegativeButton("No", CancelClicked);
			alert.SetPositiveButton("Yes", (s, eargs) =>
			{
				// The record is deleted before the event fires, so subscribers receive a pay-off
				// that is no longer in the database.
				ScenePayoff.Delete();

				if (PayoffRemoved != null)
				{
					PayoffRemoved(thisView, thisViewGroup, ScenePayoff);
				}
			});
			alert.Show();
		}

		private void CancelClicked(object sender, DialogClickEventArgs e)
		{
			// Negative-button handler shared by every dialog in this fragment; it only dismisses
			// the dialog.
			var localsender = (Dialog)sender;
			localsender.Dismiss();
		}

		/// <summary>
		/// Simulates losing focus on whichever text field has focus, so its save logic runs before
		/// the screen changes. The pay-off field is checked first, and at most one field is
		/// handled.
		/// </summary>
		private void ForceFocusChangeOnEditTextWithFocus()
		{
			if (tfPayoff.HasFocus)
			{
				TfPayoff_FocusChange(tfPayoff, new View.FocusChangeEventArgs(false));
				return;
			}
			if (tfSetup.HasFocus)
			{
				TfSetup_FocusChange(tfSetup, new View.FocusChangeEventArgs(false));
				return;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		private void cmdView_Click(object sender, EventArgs e)
		{

			ForceFocusChangeOnEditTextWithFocus();

			switch (viewMode)
			{
				case 0:
					{
						// Mode 0 opens the full pay-off list as a separate activity. It passes
						// this pay-off's ID and the database connection string, and closes the
						// screenplay's connection before starting the activity.
						Intent itemsListIntent = new Intent(thisContext, typeof(ItemsListActivity));
						itemsListIntent.PutExtra("Section", "ScenePayoffs");
						itemsListIntent.PutExtra("ItemID", ScenePayoff.ScenePayoffID);
						itemsListIntent.PutExtra("DatabasePath", screenplay.database.ConnectionString);
						screenplay.database.Close();
						StartActivity(itemsListIntent);
						break;
					}

				case 1:
					{
						// Mode 1 closes the inline list, returns to the card and resets viewMode
						// to 0.
						llPayoffList.Visibility = ViewStates.Gone;
						llMainCard.Visibility = ViewStates.Visible;

						cmdView.SetImageResource(Resource.Drawable.icon_view_outline);

						ScenePayoff payoff = PayoffForCurrentlyViewingPayoffID();

						lstPayoffs.Adapter = null;
						payoffsListAdapter = null;

						viewMode = 0;

						break;
					}
			}
		}

		/// <summary>
		/// Signature of the cmdViewClick event: the handler receives the pay-off and returns a
		/// PayoffsListAdapter.
		/// </summary>
		public delegate PayoffsListAdapter ListAdapterEventHandler(ScenePayoff attachedObject);
	}
}

/*
 * Shows a pickable list of one kind of screenplay item, chosen by the "Section" extra, and returns
 * the choice to ProjectActionBarActivity. OnCreate opens the SQLite database named in the intent,
 * loads that section's items through the shared Screenplay object and binds a matching adapter.
 * For scene-card sections it first builds a flat list of beat header rows and card rows. A row tap
 * sends the picked ID back; in the "SelectPositionForSceneCard" mode it instead moves the card
 * named by "ItemID" to the tapped spot, renumbers every listed card's SortOrder and respaces the
 * cards of its new beat on the board. The connection opened in OnCreate is closed just before a
 * result intent is started.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Provider;

namespace RensaVan
{
	[Activity (Label = "List View", Icon = "@drawable/icon72")]
	public class ItemsListActivity : Activity
	{
		/// <summary>
		/// Section key from the launching intent. It picks the list in OnCreate and the row
		/// handling in LstItems_ItemClick, and it is sent back in every result intent.
		/// </summary>
		private string section = "";
		/// <summary>
		/// Passed to SceneCardsListAdapter.Use for the scene-card sections; defaults to 1 when the
		/// extra is absent.
		/// </summary>
		private int use = 1;
		private string databasePath = "";
		private Button cmdDone;
		/// <summary>
		/// ID of the currently selected item, handed to each adapter and used to scroll to the
		/// matching card. In "SelectPositionForSceneCard" it names the card being moved and is
		/// returned unchanged. Defaults to 0.
		/// </summary>
		private int itemID;
		/// <summary>
		/// Opened in OnCreate and closed just before a result intent is started; screenplay is
		/// initialised with this same connection.
		/// </summary>
		private SqliteConnection db;
		private ListView lstItems;
		private CharactersListAdapter charactersListAdapter;
		private LocationsListAdapter locationsListAdapter;
		private SetupsListAdapter setupsListAdapter;
		private PayoffsListAdapter payoffsListAdapter;
		private AttachmentsListAdapter attachmentsListAdapter;
		private NotesListAdapter notesListAdapter;
		private SceneCardsListAdapter sceneCardsListAdapter;
		/// <summary>
		/// Shared model that owns the loaded item lists. The simple sections read their tapped item
		/// straight from these lists by row position, so the list given to the adapter must keep
		/// the order it was sorted into.
		/// </summary>
		private Screenplay screenplay = new Screenplay();
		/// <summary>
		/// Rows behind the scene-card adapter: ObjectType 1 is a beat header with no cards under
		/// it, 2 is a beat header followed by its cards, and 3 is a single card. Tap positions
		/// index into this list.
		/// </summary>
		private List<SceneCardListObject> sceneCardListObjects = new List<SceneCardListObject>();
		/// <summary>
		/// Scene cards for the list, in the order the rows were built. The move logic reorders it,
		/// and ResetPositionForSceneCard writes that order back as SortOrder.
		/// </summary>
		private List<SceneCard> sceneCards;
		/// <summary>
		/// Card being repositioned. It is set only when the "SelectPositionForSceneCard" list
		/// contains a card row whose ID equals itemID; otherwise taps do nothing.
		/// </summary>
		private SceneCard movingSceneCard;
		private TextView lblSubHeading;
		/// <summary>
		/// Holds board metrics copied from screenplay in OnCreate. Its beat page and position
		/// helpers in ResetPositionForSceneCard depend on those values being set first.
		/// </summary>
		private UtilityFunctions _utilityFunctions = new UtilityFunctions();

		/// <summary>
		/// Reads the intent extras, opens the database and binds the adapter for the requested
		/// section. A section that matches no branch leaves the list without an adapter.
		/// </summary>
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.ItemsListActivity);

			TextView lblSectionHeading = FindViewById<TextView> (Resource.Id.lblSectionHeading);
			lblSubHeading = FindViewById<TextView> (Resource.Id.lblSubHeading);
			lblSubHeading.Visibility = ViewStates.Gone;
			cmdDone = FindViewById<Button> (Resource.Id.cmdDone);
			cmdDone.Click += CmdDone_Click;
			lstItems = FindViewById<ListView> (Resource.Id.lstItems);
			lstItems.ItemClick += LstItems_ItemClick;

			section = Intent.GetStringExtra ("Section");
			// ItemID and Use fall back to 0 and 1 when missing.
			itemID = Intent.GetIntExtra ("ItemID", 0);
			use = Intent.GetIntExtra ("Use", 1);
			databasePath = Intent.GetStringExtra ("DatabasePath");
			db = new SqliteConnection (databasePath);
			db.Open ();

			screenplay.InitWithDatabase (db);

			// Now determine the section and populate the list
			if (section.Equals ("Characters")) {
				lblSectionHeading.Text = "Select a Character";
				screenplay.LoadCharacters ();

				// Each simple section sorts its list before building the adapter, and
				// LstItems_ItemClick indexes that same sorted list by row position.
				SortCharactersByName sortByName = new SortCharactersByName ();
				screenplay.Characters.Sort (sortByName);
				charactersListAdapter = new CharactersListAdapter (this, screenplay.Characters,itemID);
				lstItems.Adapter = charactersListAdapter;
			} else if (section.Equals ("SceneLocations")) {
				lblSectionHeading.Text = "Select a Location";
				screenplay.LoadSceneLocations ();

				SortSceneLocationsByLocation sortByLocation = new SortSceneLocationsByLocation ();
				screenplay.SceneLocations.Sort (sortByLocation);
				locationsListAdapter = new LocationsListAdapter (this, screenplay.SceneLocations,itemID);
				lstItems.Adapter = locationsListAdapter;
			} else if (section.Equals ("SceneSetups")) {
				lblSectionHeading.Text = "Select a Set-up";
				screenplay.LoadSceneSetups ();

				SortSceneSetupsBySceneCardID sortBySceneCardID = new SortSceneSetupsBySceneCardID ();
				screenplay.SceneSetups.Sort (sortBySceneCardID);
				setupsListAdapter = new SetupsListAdapter (this, screenplay.SceneSetups,itemID);
				lstItems.Adapter = setupsListAdapter;
			} else if (section.Equals ("ScenePayoffs")) {
				lblSectionHeading.Text = "Select a Pay-off";
				screenplay.LoadScenePayoffs ();

				SortScenePayoffsBySceneCardID sortBySceneCardID = new SortScenePayoffsBySceneCardID ();
				screenplay.ScenePayoffs.Sort (sortBySceneCardID);
				payoffsListAdapter = new PayoffsListAdapter (this, screenplay.ScenePayoffs,itemID);
				lstItems.Adapter = payoffsListAdapter;
			} else if (section.Equals ("AttachedObjects")) {
				lblSectionHeading.Text = "Select Attached Object";
				screenplay.LoadAttachedObjects ();

				SortAttachmentsByColor sortByColor = new SortAttachmentsByColor ();
				screenplay.AttachedObjects.Sort (sortByColor);
				attachmentsListAdapter = new AttachmentsListAdapter (this, screenplay.AttachedObjects,itemID);
				lstItems.Adapter = attachmentsListAdapter;
			} else if (section.Equals ("Notes")) {
				lblSectionHeading.Text = "Select Note";
				screenplay.LoadStickyNotes ();

				SortStickyNotesByColor sortByColor = new SortStickyNotesByColor ();
				screenplay.StickyNotes.Sort (sortByColor);
				notesListAdapter = new NotesListAdapter (this, screenplay.StickyNotes,itemID);
				lstItems.Adapter = notesListAdapter;
			} else if (section.Equals ("SceneCardsOnBoard") || section.Equals("SelectPositionForSceneCard")) {

				if (section.Equals("SelectPositionForSceneCard")) {
					lblSectionHeading.Text = "Select New Location";
					lblSubHeading.Visibility = ViewStates.Visible;
				} else {
					lblSectionHeading.Text = "Select a Scene Card";
				}

				// The board dimensions are copied into _utilityFunctions so that later
				// beat-position math works from this screenplay's board.
				_utilityFunctions.PageCount = screenplay.PageCount;
				_utilityFunctions.BoardZoomFactor = screenplay.BoardZoomFactor;
				_utilityFunctions.BoardPanelWidth = screenplay.BoardWidth;
				_utilityFunctions.BoardPanelHeight = screenplay.BoardHeight;

				// GetSceneCards must run before RefreshScenesForSelection, which reads sceneCards
				// to build sceneCardListObjects.
				sceneCards = GetSceneCards ();
				RefreshScenesForSelection ();

				sceneCardsListAdapter = new SceneCardsListAdapter (this, sceneCardListObjects,itemID);
				sceneCardsListAdapter.Use = use;
				lstItems.Adapter = sceneCardsListAdapter;

				// Finds the card row for itemID, scrolls it to the top and selects it. In the move
				// mode that card becomes movingSceneCard; if no row matches, movingSceneCard stays
				// null and taps are ignored.
				foreach (SceneCardListObject sco in sceneCardListObjects) {
					if (sco.ObjectType == 3 && sco.SceneCard.SceneCardID == itemID) {
						lstItems.SmoothScrollToPositionFromTop (sceneCardListObjects.IndexOf (sco), 0);
						lstItems.SetSelection (sceneCardListObjects.IndexOf (sco));
						if (section.Equals ("SelectPositionForSceneCard")) {
							movingSceneCard = sco.SceneCard;
							return;
						} else {
							break;
						}
					}
				}
			} else if (section.Equals ("LitterBoxSceneCards")) {
				lblSectionHeading.Text = "Select a Scene Card";

				_utilityFunctions.PageCount = screenplay.PageCount;
				_utilityFunctions.BoardZoomFactor = screenplay.BoardZoomFactor;
				_utilityFunctions.BoardPanelWidth = screenplay.BoardWidth;
				_utilityFunctions.BoardPanelHeight = screenplay.BoardHeight;

				// Cards with OnBoard = 2 are grouped by beat regardless of the board sort method.
				sceneCards = GetLitterBoxSceneCards ();
				RefreshLitterBoxSceneCardsForSelection ();

				sceneCardsListAdapter = new SceneCardsListAdapter (this, sceneCardListObjects,itemID);
				sceneCardsListAdapter.Use = use;
				lstItems.Adapter = sceneCardsListAdapter;

				foreach (SceneCardListObject sco in sceneCardListObjects) {
					if (sco.ObjectType == 3 && sco.SceneCard.SceneCardID == itemID) {
						lstItems.SmoothScrollToPositionFromTop (sceneCardListObjects.IndexOf (sco), 0);
						lstItems.SetSelection (sceneCardListObjects.IndexOf (sco));
						break;
					}
				}
			}

		}

		/// <summary>
		/// Loads on-board cards (OnBoard = 1), keeps those that pass the screenplay's board list
		/// filters and sorts them by the board sort method. A filter value of 0 turns that filter
		/// off. Any exception is swallowed, and the cards gathered so far are returned.
		/// </summary>
		private List<SceneCard> GetSceneCards ()
		{
			List<SceneCard> returnSceneCards = new List<SceneCard> ();
			List<SceneCard> filteredSceneCards = new List<SceneCard> ();

			SqliteCommand command = new SqliteCommand ("SELECT SceneCardID FROM SceneCard WHERE OnBoard = 1", screenplay.database);
			command.CommandType = System.Data.CommandType.Text;
			try {
				SqliteDataReader reader = command.ExecuteReader ();
				while (reader.Read ()) {
					SceneCard sceneCard = new SceneCard ();
					sceneCard.InitWithID (Convert.ToInt32 (reader ["SceneCardID"]), screenplay.database);
					filteredSceneCards.Add (sceneCard);
				}
				reader.Close ();
				reader.Dispose ();

				// Now apply the filters
				foreach (SceneCard sceneCard in filteredSceneCards) {
					bool meetsCriteria = true;

					// Color filter: a card passes if any of its six color legend IDs equals the
					// filter ID.
					if (screenplay.BoardListFilterColorID != 0 && sceneCard.ColorLegend1ID != screenplay.BoardListFilterColorID &&
					    sceneCard.ColorLegend2ID != screenplay.BoardListFilterColorID &&
					    sceneCard.ColorLegend3ID != screenplay.BoardListFilterColorID &&
					    sceneCard.ColorLegend4ID != screenplay.BoardListFilterColorID &&
					    sceneCard.ColorLegend5ID != screenplay.BoardListFilterColorID &&
					    sceneCard.ColorLegend6ID != screenplay.BoardListFilterColorID) {
						meetsCriteria = false;
					}

					// Character filter: counts the SceneCardCharacter rows linking this card to
					// the filter character; zero links excludes the card.
					if (meetsCriteria && screenplay.BoardListFilterCharacterID != 0) {
						SqliteCommand characterFilterCommand = new SqliteCommand ("SELECT COUNT(SceneCardCharacterID) FROM SceneCardCharacter WHERE SceneCardID = @SceneCardID AND CharacterID = @CharacterID", screenplay.database);
						characterFilterCommand.Parameters.Add ("@SceneCardID", System.Data.DbType.Int32);
						characterFilterCommand.Parameters ["@SceneCardID"].Value = sceneCard.SceneCardID;
						characterFilterCommand.Parameters.Add ("@CharacterID", System.Data.DbType.Int32);
						characterFilterCommand.Parameters ["@CharacterID"].Value = screenplay.BoardListFilterCharacterID;

						int numberOfMatches = Convert.ToInt32 (characterFilterCommand.ExecuteScalar ());
						characterFilterCommand.Dispose ();

						if (numberOfMatches > 0) {
							meetsCriteria = true;
						} else {
							meetsCriteria = false;
						}
					}

					// Location filter: the card's location must equal the filter location.
					if (meetsCriteria && screenplay.BoardListFilterLocationID != 0 && screenplay.BoardListFilterLocationID != sceneCard.SceneLocationID) {
						meetsCriteria = false;
					}

					if (meetsCriteria == true) {
						returnSceneCards.Add (sceneCard);
					}
				}

				// Sort method 1 orders by beat and 2 by story start time; any other value keeps
				// query order.
				switch (screenplay.BoardListSortMethod) {
				case 1:
					SortSceneCardsByCurrentBeat sortByCurrentBeat = new SortSceneCardsByCurrentBeat ();
					returnSceneCards.Sort (sortByCurrentBeat);
					break;

				case 2:
					SortSceneCardsByStartTime sortByStartTime = new SortSceneCardsByStartTime ();
					returnSceneCards.Sort (sortByStartTime);
					break;
				}

				// If no Scene Cards were found, create a placeholder
				if (returnSceneCards.Count == 0) {
					SceneCard sceneCard = new SceneCard ();
					sceneCard.SceneCardID = 0;
					returnSceneCards.Add (sceneCard);
				}

			} catch (Exception) {
			} finally {
				command.Dispose ();
			}

			return returnSceneCards;
		}

		/// <summary>
		/// Loads every card with OnBoard = 2, with no filters and no sort; the caller sorts them.
		/// Errors are swallowed, and whatever was read is returned.
		/// </summary>
		private List<SceneCard> GetLitterBoxSceneCards ()
		{
			List<SceneCard> returnSceneCards = new List<SceneCard> ();

			SqliteCommand command = new SqliteCommand ("SELECT SceneCardID FROM SceneCard WHERE OnBoard = 2", screenplay.database);
			command.CommandType = System.Data.CommandType.Text;
			try {
				SqliteDataReader reader = command.ExecuteReader ();
				while (reader.Read ()) {
					SceneCard sceneCard = new SceneCard ();
					sceneCard.InitWithID (Convert.ToInt32 (reader ["SceneCardID"]), screenplay.database);
					returnSceneCards.Add (sceneCard);
				}
				reader.Close ();
				reader.Dispose ();
			} catch {
			} finally {
				command.Dispose ();
			}

			return returnSceneCards;
		}

		/// <summary>
		/// Rebuilds sceneCardListObjects as 22 beat headers, 0 to 21, with each non-label beat
		/// followed by its cards in beat order. Cards whose CurrentBeatSection is 0, 8, 13, 18, 21
		/// or outside 0 to 21 get no row.
		/// </summary>
		private void RefreshLitterBoxSceneCardsForSelection ()
		{
			sceneCardListObjects.Clear ();

			SortSceneCardsByCurrentBeat sortByCurrentBeat = new SortSceneCardsByCurrentBeat ();
			sceneCards.Sort (sortByCurrentBeat);

			// Beats 0, 8, 13, 18 and 21 become type 1 headers with no cards. Every other beat
			// becomes a type 2 header followed by type 3 rows for its cards.
			for (Int16 i = 0; i <= 21; i++) {
				switch (i) {
				case 0:
				case 8:
				case 13:
				case 18:
				case 21:
					// Set-up, Catalyst, Pre-Finale beats, Finale, Epilog
					SceneCardListObject boardLabel1 = new SceneCardListObject ();
					boardLabel1.ObjectType = 1;
					boardLabel1.BoardBeatNumber = i;
					boardLabel1.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat (i, this);
					sceneCardListObjects.Add (boardLabel1);
					break;
				default:
					SceneCardListObject boardLabel2 = new SceneCardListObject ();
					boardLabel2.ObjectType = 2;
					boardLabel2.BoardBeatNumber = i;
					boardLabel2.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat (i, this);
					sceneCardListObjects.Add (boardLabel2);

					// Scans the whole sorted list once per beat, so cards keep their sorted order
					// within a beat.
					foreach (SceneCard sceneCard in sceneCards) {
						if (sceneCard.CurrentBeatSection == i) {
							SceneCardListObject currentSceneCard = new SceneCardListObject ();
							currentSceneCard.ObjectType = 3;
							currentSceneCard.SceneCard = sceneCard;
							sceneCardListObjects.Add (currentSceneCard);
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Rebuilds sceneCardListObjects for the on-board sections from sceneCards according to the
		/// board sort method. Method 1 gives the same grouped layout as the litter-box list, method
		/// 2 gives a flat list of card rows in start-time order, and any other value leaves the
		/// list empty.
		/// </summary>
		private void RefreshScenesForSelection ()
		{
			// Build data structure for List View
			sceneCardListObjects.Clear ();

			switch (screenplay.BoardListSortMethod) {
			// By Current Beat Section
			case 1:
				{
					SortSceneCardsByCurrentBeat sortByCurrentBeat = new SortSceneCardsByCurrentBeat ();
					sceneCards.Sort (sortByCurrentBeat);

					for (Int16 i = 0; i <= 21; i++) {
						switch (i) {
						case 0:
						case 8:
						case 13:
						case 18:
						case 21:
							// Set-up, Catalyst, Pre-Finale beats, Finale, Epilog
							SceneCardListObject boardLabel1 = new SceneCardListObject ();
							boardLabel1.ObjectType = 1;
							boardLabel1.BoardBeatNumber = i;
							boardLabel1.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat (i, this);
							sceneCardListObjects.Add (boardLabel1);
							break;
						default:
							SceneCardListObject boardLabel2 = new SceneCardListObject ();
							boardLabel2.ObjectType = 2;
							boardLabel2.BoardBeatNumber = i;
							boardLabel2.ObjectTitle = _utilityFunctions.LocalizedBeatLabelForBoardBeat (i, this);
							sceneCardListObjects.Add (boardLabel2);

							foreach (SceneCard sceneCard in sceneCards) {
								if (sceneCard.CurrentBeatSection == i) {
									SceneCardListObject currentSceneCard = new SceneCardListObject ();
									currentSceneCard.ObjectType = 3;
									currentSceneCard.SceneCard = sceneCard;
									sceneCardListObjects.Add (currentSceneCard);
								}
							}
							break;
						}
					}
					break;
				}
			// By Story Time
			case 2:
				{
					SortSceneCardsByStartTime sortByStartTime = new SortSceneCardsByStartTime ();
					sceneCards.Sort (sortByStartTime);

					foreach (SceneCard sceneCard in sceneCards) {
						SceneCardListObject currentSceneCard = new SceneCardListObject();
						currentSceneCard.ObjectType = 3;
						currentSceneCard.SceneCard = sceneCard;
						sceneCardListObjects.Add (currentSceneCard);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Handles a row tap by building a ClearTop result intent for ProjectActionBarActivity,
		/// adding the chosen ID, closing the database and finishing. Paths that return early leave
		/// this activity open with its connection still open.
		/// </summary>
		private void LstItems_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			Intent _intent = new Intent (this, typeof(ProjectActionBarActivity)).SetFlags (ActivityFlags.ClearTop);
			_intent.PutExtra ("Section", section);
			if (section.Equals ("Characters")) {
				// The row position maps straight onto the sorted screenplay list the adapter was
				// built from.
				Character selectedItem = screenplay.Characters [e.Position];
				_intent.PutExtra ("ItemID", selectedItem.CharacterID);
			} else if (section.Equals ("SceneLocations")) {
				SceneLocation selectedItem = screenplay.SceneLocations [e.Position];
				_intent.PutExtra ("ItemID", selectedItem.SceneLocationID);
			} else if (section.Equals ("SceneSetups")) {
				SceneSetup selectedItem = screenplay.SceneSetups [e.Position];
				_intent.PutExtra ("ItemID", selectedItem.SceneSetupID);
			} else if (section.Equals ("ScenePayoffs")) {
				ScenePayoff selectedItem = screenplay.ScenePayoffs [e.Position];
				_intent.PutExtra ("ItemID", selectedItem.ScenePayoffID);
			} else if (section.Equals ("AttachedObjects")) {
				AttachedObject selectedItem = screenplay.AttachedObjects [e.Position];
				_intent.PutExtra ("ItemID", selectedItem.AttachedObjectID);
			} else if (section.Equals ("Notes")) {
				StickyNote selectedItem = screenplay.StickyNotes [e.Position];
				_intent.PutExtra ("ItemID", selectedItem.StickyNoteID);
			} else if ((section.Equals ("SceneCardsOnBoard")) || section.Equals ("LitterBoxSceneCards")) {
				SceneCardListObject selectedItem = sceneCardListObjects [e.Position];
				// Header rows (types 1 and 2) are ignored; only a card row returns an ID.
				if (selectedItem.ObjectType == 3) {
					_intent.PutExtra ("ItemID", selectedItem.SceneCard.SceneCardID);
				} else {
					return;
				}
			} else if (section.Equals("SelectPositionForSceneCard")) {
				// Rows 0 and 1 are not accepted as drop targets.
				if (e.Position <= 1) {
					return;
				}
				if (movingSceneCard == null) {
					return;
				}
				SceneCardListObject selectedItem = sceneCardListObjects [e.Position];
				if (selectedItem.ObjectType == 2) {
					
					SceneCardListObject prevSceneCardListObject = sceneCardListObjects [e.Position - 1];
					if (prevSceneCardListObject.ObjectType == 1) {
						// Do not allow the selection, since there would be an issue with empty beats mixing up the button positions
						return;
					}
				}

				switch (selectedItem.ObjectType) {
					case 1:
					case 2:
						// Tapping a beat header puts the card in the beat before it, at the end of
						// the group shown above the header. For example, tapping the header for
						// beat 5 sets CurrentBeatSection to 4.
						movingSceneCard.CurrentBeatSection = Convert.ToInt16 (selectedItem.BoardBeatNumber - 1);
						movingSceneCard.Save ();

						// Now set the sceneCards index to the top of the new beat
						Int32 currentListPosition = sceneCardListObjects.IndexOf (selectedItem);
						bool didFindSceneCardInNewBeat = false;

						// Walks upward from the row above the header, stopping at row 2, to the
						// nearest card row, which is the last card shown above the header. The
						// moving card is then inserted just after that card in sceneCards.
						for (int i = currentListPosition - 1; i > 1; i--) {
							SceneCardListObject checkItem = sceneCardListObjects [i];
							if (checkItem.ObjectType == 3) {
								// It should be located at one index higher than this
								int positionInSceneCardsList = sceneCards.IndexOf (checkItem.SceneCard) + 1;
								// Remove shifts later entries left by one, so a target past the
								// moving card's old index is lowered. For example, with sceneCards
								// [A, B, M, C] and C last above the header, the target is 3 + 1 =
								// 4 and M is at 2, so the target becomes 3. Removing M gives [A,
								// B, C], and inserting at 3 gives [A, B, C, M].
								if (positionInSceneCardsList > sceneCards.IndexOf(movingSceneCard)) {
									// We have to adjust for the fact that the movingSceneCard is in the least at a current position
									positionInSceneCardsList--;
								}
								sceneCards.Remove (movingSceneCard);
								sceneCards.Insert (positionInSceneCardsList, movingSceneCard);
								didFindSceneCardInNewBeat = true;
								break;
							}
						}
						// When no card lies above the header, the card goes to the front of
						// sceneCards.
						if (!didFindSceneCardInNewBeat) {
							sceneCards.Remove (movingSceneCard);
							sceneCards.Insert (0, movingSceneCard);
						}
						break;
					case 3:
						// Tapping a card row puts the moving card in that card's beat, just in
						// front of it.
						movingSceneCard.CurrentBeatSection = selectedItem.SceneCard.CurrentBeatSection;
						movingSceneCard.Save ();

						// Now set the sceneCards index to above the selected one
						int myPositionInSceneCardsList = sceneCards.IndexOf (selectedItem.SceneCard);
						// Same shift as above. With [A, M, B], tapping B gives index 2 > 1, so it
						// becomes 1; removing M gives [A, B] and inserting at 1 gives [A, M, B].
						// Tapping A gives index 0 with no shift, so the result is [M, A, B].
						if (myPositionInSceneCardsList > sceneCards.IndexOf(movingSceneCard)) {
							// We have to adjust for the fact that the movingSceneCard is in the least at a current position
							myPositionInSceneCardsList--;
						}
						sceneCards.Remove (movingSceneCard);
						sceneCards.Insert (myPositionInSceneCardsList, movingSceneCard);
						break;
				}

				// Sort Order
				ResetPositionForSceneCard (movingSceneCard);

				// The move mode returns the moved card's own ID rather than the tapped row's.
				_intent.PutExtra ("ItemID", itemID);
			}

			// The connection is closed only here, after every early return has been passed.
			db.Close ();
			StartActivity (_intent);

			Finish ();
		}

		/// <summary>
		/// Writes sceneCards' order back to the database and spaces the cards in theSceneCard's
		/// beat evenly across that beat's page range and board width. It needs _utilityFunctions to
		/// hold the board metrics set in OnCreate.
		/// </summary>
		private void ResetPositionForSceneCard (SceneCard theSceneCard)
		{
			Int16 i = 0;

			// Determine the new page number for this beat
			foreach (SceneCard sceneCard in sceneCards) {
				i++;
				sceneCard.SortOrder = i;
				sceneCard.Save ();
			}

			float cardCount = 0;
			// Counts the cards in the target beat. The moved card is among them, so the count is
			// at least 1.
			foreach (SceneCard sceneCard in sceneCards) {
				if (sceneCard.CurrentBeatSection == theSceneCard.CurrentBeatSection) {
					cardCount++;
				}
			}

			// The page range is split evenly. For example, a beat spanning pages 10 to 20 with 3
			// cards gives a step of 3.33.
			float pageDistanceBetweenCards = (_utilityFunctions.EndingPageNumberForBoardBeat (theSceneCard.CurrentBeatSection) - _utilityFunctions.BeginningPageNumberForBoardBeat (theSceneCard.CurrentBeatSection)) / cardCount;
			// The screen span is the section width times (ending minus beginning percentage),
			// divided by the same card count.
			float screenDistanceBetweenCards = ((float)((_utilityFunctions.BoardWidthForBoardBeatSection (theSceneCard.CurrentBeatSection) * _utilityFunctions.EndingPercentageForBoardBeat (theSceneCard.CurrentBeatSection)) - (_utilityFunctions.BoardWidthForBoardBeatSection (theSceneCard.CurrentBeatSection) * _utilityFunctions.BeginningPercentageForBoardBeat (theSceneCard.CurrentBeatSection)))) / cardCount;
			Int16 j = 0;
			foreach (SceneCard sceneCard in sceneCards) {
				if (sceneCard.CurrentBeatSection == theSceneCard.CurrentBeatSection) {
					j++;
					// Convert.ToInt16 rounds to the nearest whole number, so with a start of 10
					// and a step of 3.33 the three cards get pages 10, 13 and 17.
					sceneCard.PageNumber = Convert.ToInt16 (_utilityFunctions.BeginningPageNumberForBoardBeat (theSceneCard.CurrentBeatSection) + (pageDistanceBetweenCards * (j - 1)));
					// Each card in the beat is placed one spacing step further right than the one
					// before, in step with PageNumber.
					sceneCard.PositionLeft = Convert.ToInt16 (_utilityFunctions.LeftForBoardBeatSection (theSceneCard.CurrentBeatSection) + (screenDistanceBetweenCards * (j - 1)));
					// The horizontal percentage is relative to the beat section's width, not the
					// whole board.
					sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / _utilityFunctions.BoardWidthForBoardBeatSection (theSceneCard.CurrentBeatSection);
					// All cards in a beat share the section's top, and the vertical percentage is
					// taken against the full board height.
					sceneCard.PositionTop = _utilityFunctions.TopForBoardBeatSection (theSceneCard.CurrentBeatSection);
					sceneCard.PercentageVertical = (float)sceneCard.PositionTop / (float)screenplay.BoardHeight;
					sceneCard.Save ();
				}
			}
		}

		/// <summary>
		/// Returns to ProjectActionBarActivity with ItemID 0 instead of a picked ID, closing the
		/// database first.
		/// </summary>
		private void CmdDone_Click (object sender, EventArgs e)
		{
			Intent _intent = new Intent (this, typeof(ProjectActionBarActivity)).SetFlags (ActivityFlags.ClearTop);
			_intent.PutExtra ("Section", section);
			_intent.PutExtra ("ItemID", 0);
			db.Close ();
			StartActivity (_intent);
			Finish ();
		}
	}
}

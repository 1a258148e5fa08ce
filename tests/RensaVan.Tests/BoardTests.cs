/*
 * Drives the board and litter-box screens through a simulated phone and checks the results both on
 * screen and in the project's SQLite file. Each test opens a board, acts through taps, typing,
 * pickers and dialogs, then asserts on visible text, pager state and tab index. It also queries
 * rows directly with Scalar or loads a SceneCard afresh. InProject and Card open their own
 * connections, so rows can be seeded or read beside the app's connection. The counts in the
 * assertions follow from a seeded board of one card per beat, 15 cards in all.
 */
using System;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Widget;
using Device;
using Mono.Data.Sqlite;
using Xunit;
using ViewPager = Android.Support.V4.View.ViewPager;

namespace RensaVan.Tests
{
	/// <summary>The board and the litter box (tabs 2 and 3, behind the purchase).</summary>
	public class BoardTests : PhoneTest
	{
		/// <summary>
		/// The pager shows one card per page, so its adapter count is the number of cards on view
		/// and CurrentItem is the zero-based index of the shown card.
		/// </summary>
		static ViewPager Cards (Phone phone) { return phone.Find<ViewPager> (Pager); }

		/// <summary>
		/// Opens a separate connection on the project file for each call and disposes it once the
		/// action returns. Seeded rows are therefore committed before the UI is touched again.
		/// </summary>
		static void InProject (Action<SqliteConnection> action)
		{
			using (var db = new SqliteConnection ("Data Source=" + ProjectFile ())) {
				db.Open ();
				action (db);
			}
		}

		/// <summary>
		/// Reads the card back through InitWithID on its own connection, so assertions see what was
		/// written to the file rather than the card object the screen holds. The lambda assigns the
		/// captured local because InProject returns nothing.
		/// </summary>
		static SceneCard Card (int id)
		{
			SceneCard card = null;
			InProject (db => { card = new SceneCard (); card.InitWithID (id, db); });
			return card;
		}

		/// <summary>The row of an items list or picker whose texts hold the given text.</summary>
		static int RowWith (Phone phone, string list, string text)
		{
			// Scans the list's child views in order and returns the first row holding the text
			// anywhere among its nested TextViews. Throwing instead of returning -1 makes a
			// missing row fail the test at this point.
			var l = phone.Find<ListView> (list);
			for (int i = 0; i < l.ChildCount; i++)
				if (Texts (l.GetChildAt (i)).Any (t => t.Contains (text))) return i;
			throw new InvalidOperationException ("No row with " + text);
		}

		/// <summary>
		/// Depth-first walk that yields a view's own text before the texts of its descendants, so
		/// every TextView in a row is matched.
		/// </summary>
		static System.Collections.Generic.IEnumerable<string> Texts (Android.Views.View v)
		{
			if (v is TextView t) yield return t.Text;
			if (v is Android.Views.ViewGroup g)
				foreach (var c in g.Children)
					foreach (var s in Texts (c)) yield return s;
		}

		[Fact]
		public void SeedingMakesACardPerBeatPlusTheTickedSetAndTheLastCardIsRemembered ()
		{
			// A board whose beats are filled in first offers the optional scene-card panel;
			// ticking the set-up option and proceeding seeds the cards.
			var phone = OpenReadyBoard ();
			Assert.True (phone.Shows ("rlOptionalSceneCards"));
			phone.Check ("chkOptionalSetup");
			phone.Tap ("cmdOptionalProceed");
			// Of the 18 cards, 3 are the ticked Set-Up cards with BeatCardNumber 0 asserted below,
			// which leaves 15 beat cards; ScriptPart also gets 18 rows.
			Assert.Equal (18, Cards (phone).Adapter.Count);
			Assert.Equal ("Opening Image\nBeat text 1", phone.Text ("tfDescription"));
			Assert.Equal (3L, Scalar ("SELECT COUNT(*) FROM SceneCard WHERE BeatCardNumber = 0 AND Description LIKE 'Set-Up%'"));
			Assert.Equal (18L, Scalar ("SELECT COUNT(*) FROM ScriptPart"));
			phone.Page (Pager, 4);
			Assert.Equal ("Set-Up\nWORK", phone.Text ("tfDescription"));
			// Leaving tab 2 and coming back must reopen index 4. The setting stores the card's ID
			// as text ("5"), not its pager index.
			phone.Tab (1);
			phone.Tab (2);
			Assert.Equal (4, Cards (phone).CurrentItem);
			Assert.Equal ("Set-Up\nWORK", phone.Text ("tfDescription"));
			Assert.Equal ("5", Scalar ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleSceneCardID'"));
		}

		[Fact]
		public void UntilTheBeatsAreFilledInTheBoardShowsTheMethodologyAndTheEmptyLitterBoxSaysSo ()
		{
			// Before the beats are written the board shows only the methodology panel and neither
			// the card nor the seeding panel.
			var phone = OpenNewProject (owned: true);
			phone.Tab (2);
			Assert.True (phone.Shows ("rlMethodology"));
			Assert.False (phone.Shows ("llMainCard"));
			Assert.False (phone.Shows ("rlOptionalSceneCards"));
			phone = OpenReadyBoard ();
			phone.Tab (3);
			// An empty litter box shows its own panel and hides the button that sends a card back
			// to the board.
			Assert.True (phone.Shows ("rlNoSceneCards"));
			Assert.False (phone.Shows ("cmdToTheBoard"));
		}

		[Fact]
		public void EditingACardSavesItsFieldsAndColoursAndCopiesTheDescriptionToItsBeat ()
		{
			var phone = OpenBoard ();
			phone.Type ("tfSceneHeading", "INT. KITCHEN - DAY");
			phone.Type ("tfDescription", "Opening Image\nA kettle boils");
			phone.Tap ("cmdEmotionalChange");
			phone.Type ("tfEmotionalChange", "+ to -");
			phone.Type ("tfConflict", "Him vs her");
			phone.Type ("tfNotes", "Shoot at dawn");
			// The colour label opens a picker listing "Major Turns". Row 0 becomes legend 2, and
			// legend 1 is then cleared, which is why the IDs read back as 0 and 1.
			phone.Tap ("lblColor2");
			Assert.Contains ("Major Turns", phone.Screen ());
			phone.Item ("lstItems", 0);
			phone.Tap ("lblColor1");
			phone.Tap ("cmdClear");

			// Choosing an emotional change type turns its button green and stores type 1 on the
			// card.
			Assert.Equal (Color.Green, phone.Find<Button> ("cmdEmotionalChange").CurrentTextColor);
			Assert.Contains ("lblColor2 \"\" bg=#FFFF0000", phone.Screen ());
			var card = Card (1);
			Assert.Equal ("INT. KITCHEN - DAY", card.Heading);
			Assert.Equal ((short)1, card.EmotionalChangeType);
			Assert.Equal ("+ to -", card.EmotionalChange);
			Assert.Equal ("Him vs her", card.Conflict);
			Assert.Equal ("Shoot at dawn", card.Notes);
			Assert.Equal (new [] { 0, 1 }, new [] { card.ColorLegend1ID, card.ColorLegend2ID });
			// The first line of the description is the beat title, and the whole text is also
			// written to beat 1.
			Assert.Equal ("Opening Image\nA kettle boils", Scalar ("SELECT Description FROM Beat WHERE BeatNumber = 1"));
		}

		[Fact]
		public void ATypedUnknownLocationAsksToAddItAndThePickerSetsAKnownOne ()
		{
			var phone = OpenBoard ();
			// Typing a name that is not in SceneLocation asks first. Yes stores it upper-cased and
			// links it; No leaves the previous location in the field and adds no row, so
			// group_concat yields only KITCHEN.
			phone.Type ("tfLocation", "kitchen");
			Assert.Equal ("The location doesn't exist, would you like to add it?", phone.Dialog.Title);
			phone.PressDialog ("Yes");
			phone.Type ("tfLocation", "garden");
			phone.PressDialog ("No");
			Assert.Equal ("KITCHEN", phone.Text ("tfLocation"));
			Assert.Equal ("KITCHEN", Scalar ("SELECT group_concat(Location) FROM SceneLocation"));
			var kitchen = Convert.ToInt32 (Scalar ("SELECT SceneLocationID FROM SceneLocation"));
			Assert.Equal (kitchen, Card (1).SceneLocationID);

			// Card 2 on page 1 gets the same location through the picker instead of by typing.
			phone.Page (Pager, 1);
			phone.Tap ("cmdLocation");
			phone.Item ("lstItems", RowWith (phone, "lstItems", "KITCHEN"));
			Assert.Equal ("KITCHEN", phone.Text ("tfLocation"));
			Assert.Equal (kitchen, Card (2).SceneLocationID);
		}

		[Fact]
		public void DatesAndTimesComeFromThePickersAndClearingTheEndDateEmptiesItsTime ()
		{
			var phone = OpenBoard ();
			phone.Tap ("cmdStartDate");
			phone.Date (2024, 2, 3);
			phone.Tap ("cmdStartTime");
			phone.Time (14, 30);
			phone.Tap ("cmdEndDate");
			phone.Date (2024, 2, 4);
			phone.Tap ("cmdEndTime");
			phone.Time (9, 5);
			Assert.Equal (new DateTime (2024, 2, 3, 14, 30, 0), Card (1).StartDateTime);
			Assert.Equal (new DateTime (2024, 2, 4, 9, 5, 0), Card (1).EndDateTime);
			Assert.Equal (new DateTime (2024, 2, 4).ToShortDateString (), phone.Text ("tfEndDate"));

			// Clearing the end date also clears its time, and the card stores DateTime.MinValue.
			// Clearing only the start time keeps the date at midnight.
			phone.Type ("tfEndDate", "");
			Assert.Equal ("", phone.Text ("tfEndTime"));
			Assert.Equal (DateTime.MinValue, Card (1).EndDateTime);
			phone.Type ("tfStartTime", "");
			Assert.Equal (new DateTime (2024, 2, 3), Card (1).StartDateTime);
		}

		[Fact]
		public void ShowAllLinksCharactersSetupsAndPayoffsAndALinksDescriptionIsEdited ()
		{
			var phone = OpenBoard ();
			// Each box is ticked twice, on and then off, so the list is visible with only the
			// card's own links.
			foreach (var section in new [] { "Attachments", "Characters" }) {
				phone.Check ("chkShowAll" + section);
				phone.Check ("chkShowAll" + section);
				Assert.True (phone.Shows ("lst" + section));
			}
			// Rows are inserted behind the app's back; ticking show-all afterwards must list them.
			InProject (db => {
				new Character { CharacterName = "ANNA" }.InsertIntoDatabase (db);
				new Character { CharacterName = "BOB" }.InsertIntoDatabase (db);
				new SceneSetup { Description = "The gun in the drawer" }.InsertIntoDatabase (db);
				new ScenePayoff { Description = "The gun fires" }.InsertIntoDatabase (db);
			});
			foreach (var section in new [] { "Characters", "Setups", "Payoffs" }) {
				phone.Check ("chkShowAll" + section);
				// With show-all on, the characters list holds ANNA at row 0 and BOB at row 1, so
				// row 1 links BOB. Setups and payoffs each have a single row.
				phone.Item ("lst" + section, section == "Characters" ? 1 : 0);
				phone.Check ("chkShowAll" + section);
			}
			Assert.Equal ("BOB", Scalar ("SELECT CharacterName FROM Character JOIN SceneCardCharacter USING (CharacterID) WHERE SceneCardID = 1"));
			Assert.Equal (1L, Scalar ("SELECT SceneCardID FROM SceneSetup"));
			Assert.Equal (1L, Scalar ("SELECT SceneCardID FROM ScenePayoff"));
			Assert.Contains ("The gun fires", phone.Screen ());

			// After show-all is unticked, row 0 is the one linked character. Its go-to button
			// opens the link's description editor, and Done returns to the board.
			phone.Tap ("lstCharacters", 0, "_BoardCardAttachmentCellSubTextGoToButton");
			Assert.IsType<ObjectAttachmentActivity> (phone.Activity);
			Assert.Equal ("BOB", phone.Text ("tfAttachmentTitle"));
			phone.Type ("tfAttachmentDescription", "He hides");
			phone.Tap ("cmdAttachmentDone");
			Assert.IsType<ProjectActionBarActivity> (phone.Activity);
			Assert.Contains ("He hides", phone.Screen ());
			Assert.Equal ("He hides", Scalar ("SELECT Description FROM SceneCardCharacter"));

			// A long press jumps to tab 4 and remembers character 2 (BOB) as the last one shown.
			phone.LongItem ("lstCharacters", 0);
			Assert.Equal (4, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal ("2", Scalar ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleCharacterID'"));
		}

		[Fact]
		public void APhotoFromTheCameraOrGalleryIsAttachedToTheCardAndItsLinkDescribed ()
		{
			var phone = OpenBoard ();
			var jpeg = Picture ("shot.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("cmdTakePhoto");	// nothing chosen: the pick is cancelled
			// With no photo queued, taking a picture adds no link.
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM SceneCardObject"));
			// The queued JPEG is handed to the next pick, so choosing from the gallery attaches it
			// as an AttachedObject linked to card 1.
			phone.Photo (jpeg);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("cmdChooseFromExisting");
			Assert.Equal ("Attachments (1)", phone.Text ("lblSceneAttachments"));
			Assert.Contains ("[image 40x30]", phone.Screen ());
			Assert.Equal ("shot.jpg", Scalar ("SELECT FileName FROM AttachedObject JOIN SceneCardObject USING (AttachedObjectID) WHERE SceneCardID = 1"));

			// The link editor edits both the attachment's title, stored on AttachedObject, and
			// this card's description of it.
			phone.Tap ("lstAttachments", 0, "_BoardCardAttachmentCellSubTextGoToButton");
			Assert.Equal ("How does this attachment apply to this scene?", phone.Text ("lblDescriptionTitle"));
			phone.Type ("tfAttachmentTitle", "Kettle");
			phone.Type ("tfAttachmentDescription", "The kettle boils");
			phone.Tap ("cmdAttachmentDone");
			Assert.Equal ("The kettle boils", phone.Text ("_BoardCardAttachmentCellDescriptionLabel"));
			Assert.Equal ("Kettle", Scalar ("SELECT Title FROM AttachedObject"));
		}

		[Fact]
		public void AddingASetupFromTheCardOpensItOnTheSetupsTab ()
		{
			var phone = OpenBoard ();
			// Page 2 is card 3. Adding a setup links it to card 3 and switches to tab 6; a payoff
			// does the same on tab 7.
			phone.Page (Pager, 2);
			phone.Tap ("cmdAddSetup");
			Assert.Equal (6, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal (3L, Scalar ("SELECT SceneCardID FROM SceneSetup"));
			phone.Tab (2);
			phone.Tap ("cmdAddPayoff");
			Assert.Equal (7, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal (3L, Scalar ("SELECT SceneCardID FROM ScenePayoff"));
		}

		[Fact]
		public void EditingALinkOnALitterBoxCardRefreshesTheLitterBox ()
		{
			var phone = OpenBoard ();
			// The character link is made on card 1, and the card is then moved out, so the link is
			// edited from inside the litter box.
			InProject (db => new Character { CharacterName = "BOB" }.InsertIntoDatabase (db));
			phone.Check ("chkShowAllCharacters");
			phone.Item ("lstCharacters", 0);
			phone.Check ("chkShowAllCharacters");
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Move to Litter Box");
			phone.Tab (3);
			phone.Tap ("lstCharacters", 0, "_BoardCardAttachmentCellSubTextGoToButton");
			phone.Type ("tfAttachmentDescription", "In the box");
			phone.Tap ("cmdAttachmentDone");
			// After Done, the app must return to the litter box (tab 3), not the board, and show
			// the new text.
			Assert.Equal (3, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal ("In the box", phone.Text ("_BoardCardAttachmentCellDescriptionLabel"));
		}

		[Fact]
		public void CardsAreAddedBeforeOrAfterAndDeleted ()
		{
			var phone = OpenBoard ();
			// Page 1 is card 2 in beat section 3. "Before It" inserts new card 16 at index 1, and
			// "After It" inserts card 17 after it at index 2, giving the section order 16, 17, 2.
			phone.Page (Pager, 1);
			phone.Tap ("cmdAdd");
			phone.PressDialog ("Before It");
			Assert.Equal (16, Cards (phone).Adapter.Count);
			Assert.Equal (1, Cards (phone).CurrentItem);
			Assert.Equal ("", phone.Text ("tfDescription"));
			phone.Tap ("cmdAdd");
			phone.PressDialog ("After It");
			Assert.Equal (2, Cards (phone).CurrentItem);
			Assert.Equal ("16,17,2", Scalar ("SELECT group_concat(SceneCardID) FROM (SELECT SceneCardID FROM SceneCard WHERE CurrentBeatSection = 3 ORDER BY SortOrder)"));

			// Deleting card 17 at index 2 brings the count back to 16, and card 2 slides into
			// index 2.
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Delete Scene Card");
			Assert.Equal (16, Cards (phone).Adapter.Count);
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM SceneCard WHERE SceneCardID = 17"));
			Assert.Equal ("Theme Stated\nBeat text 2", phone.Text ("tfDescription"));
		}

		[Fact]
		public void ACardMovesToTheLitterBoxAndBackToTheBoard ()
		{
			var phone = OpenBoard ();
			phone.Page (Pager, 2);
			// Card 3 leaves the board: the pager drops from 15 to 14, and OnBoard becomes 2 for
			// the litter box and 1 again once it is back.
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Move to Litter Box");
			Assert.Equal (14, Cards (phone).Adapter.Count);
			Assert.Equal (2L, Scalar ("SELECT OnBoard FROM SceneCard WHERE SceneCardID = 3"));
			phone.Tab (3);
			Assert.Equal (1, Cards (phone).Adapter.Count);
			Assert.Equal ("Set-Up\nBeat text 3", phone.Text ("tfDescription"));
			phone.Tap ("cmdToTheBoard");
			phone.PressDialog ("Yes");
			Assert.True (phone.Shows ("rlNoSceneCards"));
			Assert.Equal (1L, Scalar ("SELECT OnBoard FROM SceneCard WHERE SceneCardID = 3"));
			phone.Tab (2);
			Assert.Equal (15, Cards (phone).Adapter.Count);
			phone.Page (Pager, 2);
			Assert.Equal ("Set-Up\nBeat text 3", phone.Text ("tfDescription"));
		}

		[Fact]
		public void TheCardListsGoToTheTappedCardOnTheBoardAndInTheLitterBox ()
		{
			var phone = OpenBoard ();
			phone.Tap ("cmdView");
			Assert.IsType<ItemsListActivity> (phone.Activity);
			Assert.Equal ("Select a Scene Card", phone.Text ("lblSectionHeading"));
			// Row 0 is a section heading; tapping it stays in the list.
			phone.Item ("lstItems", 0);	// a heading row leads nowhere
			Assert.IsType<ItemsListActivity> (phone.Activity);
			phone.Item ("lstItems", RowWith (phone, "lstItems", "Midpoint"));
			Assert.IsType<ProjectActionBarActivity> (phone.Activity);
			Assert.Equal ("Midpoint\nBeat text 9", phone.Text ("tfDescription"));

			// Midpoint (card 9) and then the card at index 0 go to the litter box. Selecting
			// Midpoint from the litter-box list must stay on tab 3 and record card 9.
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Move to Litter Box");
			phone.Page (Pager, 0);
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Move to Litter Box");
			phone.Tab (3);
			phone.Tap ("cmdView");
			phone.Item ("lstItems", RowWith (phone, "lstItems", "Midpoint"));
			Assert.Equal (3, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal ("Midpoint\nBeat text 9", phone.Text ("tfDescription"));
			Assert.Equal ("9", Scalar ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleLitterBoxCardID'"));
		}

		[Fact]
		public void RearrangingPutsTheCardBeforeTheTappedOneInItsBeat ()
		{
			var phone = OpenBoard ();
			// Catalyst (card 4) is moved before Break into Two (card 6) in section 7. Removing it
			// from index 3 leaves it at index 4, just ahead of card 6 at index 5.
			phone.Page (Pager, 3);	// Catalyst
			phone.Tap ("cmdRearrange");
			Assert.Equal ("Select New Location", phone.Text ("lblSectionHeading"));
			phone.Item ("lstItems", RowWith (phone, "lstItems", "Break into Two"));
			Assert.IsType<ProjectActionBarActivity> (phone.Activity);
			Assert.Equal (4, Cards (phone).CurrentItem);
			Assert.Equal ("Catalyst\nBeat text 4", phone.Text ("tfDescription"));
			phone.Page (Pager, 5);
			Assert.Equal ("Break into Two\nBeat text 6", phone.Text ("tfDescription"));
			var moved = Card (4);
			Assert.Equal (7, moved.CurrentBeatSection);
			// The moved card takes the sort order and horizontal position just before card 6's.
			Assert.Equal (Card (6).SortOrder - 1, moved.SortOrder);
			Assert.True (moved.PercentageHorizontal > 0);
			Assert.True (moved.PercentageHorizontal < Card (6).PercentageHorizontal);
		}

		[Fact]
		public void FilteringByColourThenCharacterNarrowsTheBoard ()
		{
			var phone = OpenBoard ();
			InProject (db => new Character { CharacterName = "ANNA" }.InsertIntoDatabase (db));
			// Card 1's first colour is cleared and ANNA is linked to card 6 (page 5), so the
			// colour filter keeps 14 of the 15 cards and the character filter keeps card 6 alone.
			phone.Tap ("lblColor1");
			phone.Tap ("cmdClear");
			phone.Page (Pager, 5);
			phone.Check ("chkShowAllCharacters");
			phone.Item ("lstCharacters", 0);

			phone.Tap ("cmdFilter");
			Assert.IsType<FilterBoardActivity> (phone.Activity);
			phone.Tap ("cmdSelectColor");
			phone.Item ("lstPickerColorCodes", 0);
			Assert.Equal ("Major Turns", phone.Text ("lblSelectedColor"));
			phone.Tap ("cmdProceedFiltering");
			Assert.Equal (14, Cards (phone).Adapter.Count);
			// An active filter turns the filter button red and is saved on the Screenplay row.
			Assert.Contains ("cmdFilter bg=#FFFF0000", phone.Screen ());
			Assert.Equal (1L, Scalar ("SELECT BoardListFilterColorID FROM Screenplay"));

			phone.Tap ("cmdFilter");
			phone.Tap ("cmdSelectColor");
			phone.Tap ("cmdClear");
			phone.Tap ("cmdSelectCharacter");
			phone.Item ("lstPickerColorCodes", 0);
			phone.Tap ("cmdProceedFiltering");
			Assert.Equal (1, Cards (phone).Adapter.Count);
			Assert.Equal ("Break into Two\nBeat text 6", phone.Text ("tfDescription"));
		}

		[Fact]
		public void SortingByTimePutsTheDatedCardLastAndAFilterMatchingNothingSaysSo ()
		{
			var phone = OpenBoard ();
			// Only card 1 gets a date, and sorting chronologically (method 2) puts it last at
			// index 14, with Theme Stated first.
			phone.Tap ("cmdStartDate");
			phone.Date (2024, 1, 1);
			phone.Tap ("cmdFilter");
			phone.Check ("radSortChronologically");
			phone.Tap ("cmdProceedFiltering");
			Assert.Equal (2L, Scalar ("SELECT BoardListSortMethod FROM Screenplay"));
			Assert.Equal ("Theme Stated\nBeat text 2", phone.Text ("tfDescription"));
			phone.Page (Pager, 14);
			Assert.Equal ("Opening Image\nBeat text 1", phone.Text ("tfDescription"));

			// A location that no card uses makes the filter match nothing, so the no-match panel
			// replaces the card.
			InProject (db => new SceneLocation { Location = "NOWHERE" }.InsertIntoDatabase (db));
			phone.Tap ("cmdFilter");
			phone.Check ("radSortScene");
			phone.Tap ("cmdSelectLocation");
			phone.Item ("lstPickerColorCodes", 0);
			phone.Tap ("cmdProceedFiltering");
			Assert.True (phone.Shows ("rlNoSceneCardsMatchFiltering"));
			Assert.False (phone.Shows ("llMainCard"));
		}
	}
}

/*
 * Exercises the set-up and pay-off tabs of an owned project: adding and editing cards, paging,
 * picking from the items list, opening advice, deleting, and linking set-ups, pay-offs and board
 * scene cards both ways. Each step checks the screen through the phone and the stored rows through
 * Scalar or Rows, whose pipe-joined strings test several rows in one assertion.
 */
using System.Linq;
using Android.Widget;
using Device;
using Xunit;

namespace RensaVan.Tests
{
	/// <summary>Set-ups and pay-offs (tabs 6 and 7), behind the gate.</summary>
	public class SetupsTests : PhoneTest
	{
		/// <summary>
		/// Joins the rows of a query whose one column is named x with '|', so two set-up rows give
		/// "A letter|The gun in the drawer"; with no rows group_concat yields NULL and this returns
		/// null.
		/// </summary>
		static string Rows (string sql) { return (string)Scalar ("SELECT group_concat(x, '|') FROM (" + sql + ")"); }

		[Fact]
		public void SetupsAreAddedEditedPagedListedAdvisedAndDeleted ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (6);
			Assert.Equal ("You have no set-ups.\n\nTap the '+' button to add a set-up.", phone.Text ("lblnosetup"));
			phone.Tap ("cmdAddSetup");
			phone.Type ("cardSetup", "The gun in the drawer");
			phone.Tap ("cmdAddSetup");
			phone.Type ("cardSetup", "A letter");
			// Descending IDs put the newer set-up first; page 1 below holds the older one.
			Assert.Equal ("A letter|The gun in the drawer", Rows ("SELECT SceneSetup AS x FROM SceneSetup ORDER BY SceneSetupID DESC"));

			phone.Page (Pager, 1);
			Assert.Equal ("The gun in the drawer", phone.Text ("cardSetup"));
			phone.Tab (0);
			phone.Tab (6);
			// Leaving the tab and coming back keeps the page that was showing.
			Assert.Equal ("The gun in the drawer", phone.Text ("cardSetup"));

			phone.Tap ("cmdViewSetup");
			Assert.Equal ("Select a Set-up", phone.Text ("lblSectionHeading"));
			Assert.Equal (2, phone.Find<ListView> ("lstItems").ChildCount);
			// Row 0 is the newer set-up; choosing it returns to the project on that card.
			phone.Item ("lstItems", 0);
			Assert.IsType<ProjectActionBarActivity> (phone.Activity);
			Assert.Equal ("A letter", phone.Text ("cardSetup"));

			phone.Tap ("cmdAdviceSetup");
			Assert.Equal ("SETUPPAYOFF", phone.Activity.Intent.GetStringExtra ("Topic"));
			phone.Back ();

			// Both set-ups have no pay-off: the page removed must be the deleted one's.
			phone.Page (Pager, 1);
			phone.Tap ("cmdDeleteSetup");
			Assert.Equal ("Delete this set-up?", phone.Dialog.Title);
			phone.PressDialog ("Yes");
			Assert.Equal ("A letter", phone.Text ("cardSetup"));
			Assert.Equal ("A letter", Rows ("SELECT SceneSetup AS x FROM SceneSetup"));
		}

		[Fact]
		public void PayoffsAreAddedEditedPagedListedAdvisedAndDeleted ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (7);
			Assert.Equal ("You have no pay-offs.\n\nTap the '+' button to add a pay-off.", phone.Text ("lblNoPayoffs"));
			phone.Tap ("cmdAdd");
			phone.Type ("tfPayoff", "She fires it");
			phone.Tap ("cmdAdd");
			phone.Type ("tfPayoff", "A reply");
			// Here the rows come in ID order, so the first pay-off added is first, while the
			// newest is the one on screen.
			Assert.Equal ("She fires it|A reply", Rows ("SELECT ScenePayoff AS x FROM ScenePayoff ORDER BY ScenePayoffID"));
			Assert.Equal ("A reply", phone.Text ("tfPayoff"));

			phone.Page (Pager, 1);
			Assert.Equal ("She fires it", phone.Text ("tfPayoff"));
			phone.Tap ("cmdView");
			Assert.Equal ("Select a Pay-off", phone.Text ("lblSectionHeading"));
			phone.Item ("lstItems", 0);
			Assert.Equal ("A reply", phone.Text ("tfPayoff"));

			phone.Tap ("cmdAdvice");
			Assert.Equal ("SETUPPAYOFF", phone.Activity.Intent.GetStringExtra ("Topic"));
			phone.Back ();

			phone.Tap ("cmdDelete");
			Assert.Equal ("Delete this pay-off?", phone.Dialog.Title);
			phone.PressDialog ("No");
			Assert.Equal (2L, Scalar ("SELECT COUNT(*) FROM ScenePayoff"));
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Yes");
			// The pay-off on screen, "A reply", was deleted, and the other one takes its place.
			Assert.Equal ("She fires it", phone.Text ("tfPayoff"));
			Assert.Equal ("She fires it", Rows ("SELECT ScenePayoff AS x FROM ScenePayoff"));
		}

		[Fact]
		public void SetupAndPayoffAreLinkedToEachOtherAndToScenesThenUnlinked ()
		{
			// Two of each, so each link and removal goes through the activity's reset of the pages.
			var phone = OpenBoard ();
			phone.Tab (7);
			phone.Tap ("cmdAdd");
			phone.Type ("tfPayoff", "A reply");
			phone.Tap ("cmdAdd");
			phone.Type ("tfPayoff", "She fires it");
			phone.Tab (6);
			phone.Tap ("cmdAddSetup");
			phone.Type ("cardSetup", "A letter");
			phone.Tap ("cmdAddSetup");
			phone.Type ("cardSetup", "The gun");
			phone.Tap ("cmdLinkMainToScene");
			phone.Item ("lstSelectSceneCard", 0); // a heading row links nothing
			Assert.True (phone.Shows ("lstSelectSceneCard"));
			// Row 5 is the card for beat 2, whose description is the beat name over its text.
			phone.Item ("lstSelectSceneCard", 5);
			Assert.Equal ("Theme Stated\nBeat text 2", phone.Text ("tfSetupSceneDescription"));
			// Once linked, the set-up no longer offers a link to a scene.
			Assert.False (phone.Shows ("cmdLinkMainToScene"));

			phone.Tab (7);
			Assert.Equal ("She fires it", phone.Text ("tfPayoff"));
			phone.Tap ("cmdLinkToSetup");
			// Row 1 of the set-up selector is "The gun", which the newer pay-off on screen is
			// linked to.
			phone.Item ("lstSelectSetup", 1);
			Assert.Equal ("The gun", phone.Text ("tfSetup"));
			phone.Tap ("cmdLinkMainToScene");
			phone.Item ("lstSelectSceneCards", 35);
			Assert.Equal ("Final Image\nBeat text 15", phone.Text ("tfPayoffSceneDescription"));
			// Set-up 1 has neither scene nor pay-off; set-up 2 holds card 2 and pay-off 2, and
			// pay-off 2 holds card 15, the last beat.
			Assert.Equal ("0:0|2:2", Rows ("SELECT SceneCardID || ':' || ScenePayoffID AS x FROM SceneSetup"));
			Assert.Equal (15L, Scalar ("SELECT SceneCardID FROM ScenePayoff WHERE ScenePayoffID = 2"));
			phone.Tap ("cmdDeletePayoffScene");
			phone.PressDialog ("Yes");
			// Removing the pay-off's scene hides its description; the scene is then linked again
			// for the checks on tab 6.
			Assert.False (phone.Shows ("tfPayoffSceneDescription"));
			phone.Tap ("cmdLinkMainToScene");
			phone.Item ("lstSelectSceneCards", 35);

			phone.Tab (6);
			Assert.Equal ("She fires it", phone.Text ("cardPayoff"));
			Assert.Equal ("Final Image\nBeat text 15", phone.Text ("tfPayoffSceneDescription"));
			phone.Tap ("cmdGotoPayoffScene");
			// Going to the pay-off's scene switches to tab 2, the board, on that card.
			Assert.Equal (2, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal ("Final Image\nBeat text 15", phone.Text ("tfDescription"));

			phone.Tab (6);
			phone.Tap ("cmdDeletePayoffScene");
			phone.PressDialog ("Yes");
			Assert.True (phone.Shows ("cmdPayoffLinkToScene"));
			phone.Tap ("cmdRemoveLinkToPayoff");
			phone.PressDialog ("Yes");
			phone.Tap ("cmdDeleteSetupScene");
			phone.PressDialog ("Yes");
			Assert.True (phone.Shows ("cmdLinkToPayoff"));
			Assert.True (phone.Shows ("cmdLinkMainToScene"));
			Assert.False (phone.Shows ("tfSetupSceneDescription"));
			// Every link is gone: both set-ups read 0:0 and no pay-off keeps a scene card.
			Assert.Equal ("0:0|0:0", Rows ("SELECT SceneCardID || ':' || ScenePayoffID AS x FROM SceneSetup"));
			Assert.Equal (0L, Scalar ("SELECT SUM(SceneCardID) FROM ScenePayoff"));

			// Link to Pay-off with a pay-off that has no scene offers its link to a scene.
			phone.Tap ("cmdLinkToPayoff");
			phone.Item ("lstSelectPayoff", 0);
			Assert.Equal ("A reply", phone.Text ("cardPayoff"));
			Assert.True (phone.Shows ("cmdPayoffLinkToScene"));
		}

		[Fact]
		public void LinkSelectorsOfferOnlyUnlinkedItemsAndSayWhenThereAreNone ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (6);
			phone.Tap ("cmdAddSetup");
			phone.Type ("cardSetup", "The gun");
			phone.Tap ("cmdLinkToPayoff");
			// With no pay-offs at all, the selector gives only this message instead of a list.
			Assert.Equal ("There are no pay-offs that are not already linked to a set-up.", phone.Dialog.Title);
			phone.PressDialog ("OK");

			phone.Tab (7);
			phone.Tap ("cmdAdd");
			phone.Type ("tfPayoff", "A");
			phone.Tap ("cmdLinkToSetup");
			phone.Item ("lstSelectSetup", 0);
			phone.Tap ("cmdAdd");
			phone.Type ("tfPayoff", "B");
			phone.Tap ("cmdLinkToSetup");
			// The only set-up is already linked to A, so B gets the message.
			Assert.Equal ("There are no set-ups that are not already linked to a pay-off.", phone.Dialog.Title);
			phone.PressDialog ("OK");

			phone.Page (Pager, 0);
			phone.Tap ("cmdRemoveLinkToSetup");
			phone.PressDialog ("Yes");
			phone.Page (Pager, 1);
			phone.Tap ("cmdLinkToSetup");
			// Removing the link on page 0 freed the set-up, so the selector now lists exactly one.
			Assert.Equal (1, phone.Find<ListView> ("lstSelectSetup").ChildCount);
			phone.Item ("lstSelectSetup", 0);
			// The join keeps only linked pairs, so it returns the pay-off that now holds the
			// set-up.
			Assert.Equal ("B", Scalar ("SELECT ScenePayoff FROM ScenePayoff JOIN SceneSetup USING (ScenePayoffID)"));
		}

		[Fact]
		public void DeletingTheOnlySetupOrPayoffLeavesTheEmptyCard ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (6);
			phone.Tap ("cmdAddSetup");
			phone.Tap ("cmdDeleteSetup");
			phone.PressDialog ("Yes");
			// Deleting the last set-up brings back the empty card and hides its delete button; the
			// pay-off tab below must do the same.
			Assert.True (phone.Shows ("lblnosetup"));
			Assert.False (phone.Shows ("cmdDeleteSetup"));
			phone.Tab (7);
			phone.Tap ("cmdAdd");
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Yes");
			Assert.True (phone.Shows ("lblNoPayoffs"));
			Assert.False (phone.Shows ("cmdDelete"));
			// Adding both counts checks in one query that neither table keeps a row.
			Assert.Equal (0L, Scalar ("SELECT (SELECT COUNT(*) FROM SceneSetup) + (SELECT COUNT(*) FROM ScenePayoff)"));
		}
	}
}

/*
 * Tests for the beat sheet on tab 1 and for the advice pages that its buttons open. Each test
 * opens a new project on a simulated phone, sets or clears the fields the beat sheet depends on,
 * pages through the beat pager, and checks the labels, the pager's page count and the Beat and
 * SceneCard rows in the database.
 */
using System;
using Android.Webkit;
using Device;
using Xunit;
using ViewPager = Android.Support.V4.View.ViewPager;

namespace RensaVan.Tests
{
	/// <summary>The beat sheet (tab 1); the advice pages.</summary>
	public class BeatsTests : PhoneTest
	{

		/// <summary>
		/// Setting the logline is enough here: the methodology test below shows that a new project
		/// needs only a logline before its fifteen beat cards appear.
		/// </summary>
		static Phone BeatSheet (bool owned = false)
		{
			var phone = OpenNewProject (owned: owned);
			phone.Type ("tfLogline", "A clerk must win a race to save the shop.");
			phone.Tab (1);
			return phone;
		}

		[Fact]
		public void TheMethodologyPanelShowsUntilTitleLoglineAndGenreAreSet ()
		{
			var phone = OpenNewProject ();
			phone.Tab (1);
			Assert.True (phone.Shows ("rlBeatsMethodology"));
			Assert.False (phone.Shows ("llMainCard"));
			// While the panel is shown, the pager holds a single page in place of the fifteen beat
			// cards.
			Assert.Equal (1, phone.Find<ViewPager> (Pager).Adapter.Count);
			phone.Tab (0);
			phone.Type ("tfLogline", "A clerk must win a race to save the shop.");
			phone.Tab (1);
			Assert.False (phone.Shows ("rlBeatsMethodology"));
			Assert.Equal (15, phone.Find<ViewPager> (Pager).Adapter.Count);
			phone.Tab (0);
			phone.Type ("tfTitle", "");
			phone.Tab (1);
			Assert.True (phone.Shows ("rlBeatsMethodology"));
			Assert.Equal (1, phone.Find<ViewPager> (Pager).Adapter.Count);
		}

		[Fact]
		public void FifteenBeatCardsAndAnEditedBeatIsStillThereAfterReopening ()
		{
			var phone = BeatSheet ();
			Assert.Equal ("Page 1", phone.Text ("lblPages"));
			for (int i = 0; i < 15; i++) {
				phone.Page (Pager, i);
				Assert.Equal ("Beat " + (i + 1), phone.Text ("lblBeat"));
				Assert.Equal ("A clerk must win a race to save the shop.", phone.Text ("tfLogline"));
			}
			// The page label follows the current beat: the last beat shows page 110, and beat 4
			// (pager index 3) shows page 12.
			Assert.Equal ("Page 110", phone.Text ("lblPages"));
			phone.Page (Pager, 3);
			Assert.Equal ("Page 12", phone.Text ("lblPages"));
			phone.Type ("tfBeat", "The clerk hears of the race.");
			phone.Page (Pager, 9);
			// Going up to the project list and opening the project again must bring back both the
			// pager position and the edited text.
			phone.Up ();
			phone.Item ("lstProjects", 0);
			Assert.Equal (9, phone.Find<ViewPager> (Pager).CurrentItem);
			Assert.Equal ("Beat 10", phone.Text ("lblBeat"));
			phone.Page (Pager, 3);
			Assert.Equal ("The clerk hears of the race.", phone.Text ("tfBeat"));
			Assert.Equal ("The clerk hears of the race.", Scalar ("SELECT Description FROM Beat WHERE BeatNumber = 4"));
		}

		[Fact]
		public void EditingABeatCopiesItsTextToTheBoardCardForThatBeat ()
		{
			var phone = OpenBoard ();
			phone.Tab (1);
			phone.Page (Pager, 4);
			phone.Type ("tfBeat", "The clerk trains.");
			Assert.Equal ("The clerk trains.", Scalar ("SELECT Description FROM SceneCard WHERE BeatCardNumber = 5"));
			// Only the board card whose BeatCardNumber matches the edited beat gets the text;
			// index 4 is beat 5.
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM SceneCard WHERE Description = 'The clerk trains.' AND BeatCardNumber <> 5"));
		}

		[Fact]
		public void ABeatsAdviceButtonShowsItsPageAndDoneReturns ()
		{
			var phone = BeatSheet ();
			phone.Page (Pager, 6);
			phone.Tap ("cmdAdvice");
			Assert.IsType<CatAdvice> (phone.Activity);
			var page = phone.Find<WebView> ("wvAdvice");
			// Pager indices start at 0, so page 6 is beat 7 and opens BEAT7.
			Assert.Equal ("file:///android_asset/Content/BEAT7.htm", page.Url);
			Assert.Contains ("BEAT7", page.PageText);
			phone.Tap ("cmdDone");
			Assert.IsType<ProjectActionBarActivity> (phone.Activity);
			Assert.Equal ("Beat 7", phone.Text ("lblBeat"));
		}

		[Fact]
		public void EachGenreAndTheTitleAndLoglineButtonsOpenAPageOfTheirOwn ()
		{
			var phone = OpenNewProject ();
			foreach (var button in new [] { "cmdTitleAdvice", "cmdLoglineAdvice" }) {
				phone.Tap (button);
				Assert.DoesNotContain ("not available", phone.Find<WebView> ("wvAdvice").PageText);
				phone.Tap ("cmdDone");
			}
			// The genre names are listed in the spinner's order, so index i in cmbGenre must open
			// the page named by genres[i].
			var genres = new [] { "UNKNOWNPOPUP", "BUDDYLOVE", "DUDEWITHAPROBLEM", "FOOLTRIUMPHANT", "GOLDENFLEECE", "INSTITUTIONALIZED",
				"MONSTERINTHEHOUSE", "OUTOFTHEBOTTLE", "RITESOFPASSAGE", "SUPERHERO", "WHYDUNIT" };
			for (int i = 0; i < genres.Length; i++) {
				phone.Select ("cmbGenre", i);
				phone.Tap ("cmdGenreAdvice");
				var page = phone.Find<WebView> ("wvAdvice");
				Assert.Equal ("file:///android_asset/Content/GENRE" + genres [i] + ".htm", page.Url);
				Assert.DoesNotContain ("not available", page.PageText);
				phone.Tap ("cmdDone");
			}
		}
	}
}

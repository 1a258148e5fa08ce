/*
 * Checks the Title tab's fields and loglines, each against the Screenplay and Logline rows of the
 * project file.
 */
using System.Linq;
using Xunit;

namespace RensaVan.Tests
{
	/// <summary>The title and logline tab.</summary>
	public class TitleLoglineTests : PhoneTest
	{
		[Fact]
		public void TitlePagesAndGenreAreSavedAndABadPageCountIsRefused ()
		{
			var phone = OpenNewProject ();
			phone.Type ("tfTitle", "The Long Night");
			phone.Type ("tfPages", "3");
			// 3 is below the allowed range, so it is refused and the field shows 110 again.
			Assert.Equal ("Page count must be from 4 to 1000 pages.", phone.Toasts.Last ());
			Assert.Equal ("110", phone.Text ("tfPages"));
			phone.Type ("tfPages", "95");
			phone.Select ("cmbGenre", 2);
			Assert.Equal ("The Long Night", Scalar ("SELECT ScreenplayTitle FROM Screenplay"));
			Assert.Equal (95L, Scalar ("SELECT PageCount FROM Screenplay"));
			// Genre index 2 is stored by its name.
			Assert.Equal ("Dude with a Problem", Scalar ("SELECT Genre FROM Screenplay"));
		}

		[Fact]
		public void LoglinesAreAddedSwitchedAndDeleted ()
		{
			var phone = OpenNewProject ();
			phone.Type ("tfLogline", "A cat learns to fly.");
			phone.Tap ("cmdAddLogline");
			// The dialog's item 1 adds a new logline, which becomes the one shown.
			phone.DialogItem (1);
			Assert.Equal ("Requestor Logline", phone.Text ("tfLogline"));
			Assert.Equal (2L, Scalar ("SELECT COUNT(*) FROM Logline"));

			phone.Tap ("cmdLoglines");
			phone.Item ("lstLoglines", 0);
			Assert.Equal ("A cat learns to fly.", phone.Text ("tfLogline"));
			// Picking a logline from the list makes it the current one, flagged in the table.
			Assert.Equal ("A cat learns to fly.", Scalar ("SELECT LogLine FROM Logline WHERE CurrentLoglineFlag = 1"));

			phone.Up ();
			phone.Item ("lstProjects", 0);
			Assert.Equal ("A cat learns to fly.", phone.Text ("tfLogline"));
			phone.Tap ("cmdDeleteLogline");
			phone.PressDialog ("Yes");
			Assert.Equal (1L, Scalar ("SELECT COUNT(*) FROM Logline"));
			Assert.Equal ("Requestor Logline", phone.Text ("tfLogline"));
			// With one logline left, the delete button is hidden.
			Assert.False (phone.Shows ("cmdDeleteLogline"));
		}
	}
}

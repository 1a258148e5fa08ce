/*
 * Drives the projects list and a project's basic menu actions: adding, opening, deleting and
 * sharing a project, the purchase gate on tab 2, and coming back from the items list. Each test
 * starts from an emptied Home, then checks both the screens and the project's .stcsf database
 * through Scalar.
 */
using System;
using System.IO;
using System.Linq;
using Android.Widget;
using Xunit;

namespace RensaVan.Tests
{
	/// <summary>The start, projects, the gate.</summary>
	public class ProjectsTests : PhoneTest
	{
		[Fact]
		public void StartListsEachProjectWithItsTitleAndCopiesTheMasterFile ()
		{
			var phone = StartPhone ();
			// StartPhone has just emptied Home, so the master file found here was put back by the
			// app's start.
			Assert.True (File.Exists (Path.Combine (Home, "STCMasterFile.stcmf")));
			Assert.Equal (0, phone.Find<ListView> ("lstProjects").ChildCount);
			foreach (var name in new [] { "Alpha", "Beta" }) {
				phone.Tap ("cmdAddProject");
				phone.Type ("ProjectNameTextBox", name);
				phone.Tap ("SaveButton");
			}
			var list = phone.Find<ListView> ("lstProjects");
			Assert.Equal (2, list.ChildCount);
			Assert.Contains ("Beta", phone.Screen ());
			// Position 0 holds Alpha, the first one added; each row's title uses the beat
			// thumbnail cell's text view.
			Assert.Equal ("Alpha", ((TextView)list.GetChildAt (0).FindViewById (Resource.Id._SplitBeatThumbNailCellTitleText)).Text);
		}

		[Fact]
		public void AddRefusesAnEmptyOrExistingNameAndCancelReturns ()
		{
			var phone = StartPhone ();
			phone.Tap ("cmdAddProject");
			phone.Tap ("SaveButton");
			// Saving with no name leaves the add screen open with a toast, so the name can be
			// typed next.
			Assert.Equal ("Please enter a name for the file.", phone.Toasts.Last ());
			phone.Type ("ProjectNameTextBox", "Draft");
			phone.Tap ("SaveButton");
			// Scalar hands back SQLite integers as long, hence 15L; a new project file comes
			// seeded with its beats, checklist questions and colour codes.
			Assert.Equal (15L, Scalar ("SELECT COUNT(*) FROM Beat", "Draft"));
			Assert.Equal (55L, Scalar ("SELECT COUNT(*) FROM GreenlightChecklistQuestion", "Draft"));
			Assert.Equal ("Major Turns", Scalar ("SELECT Description FROM ColorCode WHERE ColorCodeID = 1", "Draft"));
			phone.Tap ("cmdAddProject");
			// Giving the existing name with the .stcsf extension still counts as the same file.
			phone.Type ("ProjectNameTextBox", "Draft.stcsf");
			phone.Tap ("SaveButton");
			Assert.Equal ("A file with this name already exists.", phone.Toasts.Last ());
			phone.Tap ("CancelButton");
			Assert.IsType<ProjectsListActivity> (phone.Activity);
			Assert.Equal (1, phone.Find<ListView> ("lstProjects").ChildCount);
		}

		[Fact]
		public void OpenShowsTwelveTabsAndTheTitleAndRestoresTheLastTab ()
		{
			var phone = OpenNewProject ();
			var activity = Assert.IsType<ProjectActionBarActivity> (phone.Activity);
			Assert.Equal (12, activity.ActionBar.TabCount);
			Assert.Equal ("My Script", activity.ActionBar.Title);
			Assert.Equal ("My Script", phone.Text ("tfTitle"));
			phone.Tab (1);
			phone.Up ();
			Assert.IsType<ProjectsListActivity> (phone.Activity);
			phone.Item ("lstProjects", 0);
			// Reopening the project returns to tab 1, the last tab shown before leaving.
			Assert.Equal (1, phone.Activity.ActionBar.SelectedNavigationIndex);
		}

		[Fact]
		public void DeleteRemovesTheFileAndTheListNoLongerShowsIt ()
		{
			var phone = OpenNewProject ();
			phone.Tap ("cmdDeleteProject");
			phone.PressDialog ("Yes");
			Assert.IsType<ProjectsListActivity> (phone.Activity);
			Assert.False (File.Exists (ProjectFile ()));
			Assert.Equal (0, phone.Find<ListView> ("lstProjects").ChildCount);
			// Going back afterwards must not write the deleted file again.
			phone.Back ();
			Assert.False (File.Exists (ProjectFile ()));
		}

		[Fact]
		public void ShareFileCopiesItToExternalStorageAndSendsIt ()
		{
			var phone = OpenNewProject ();
			phone.Tap ("cmdShareFile");
			var sent = phone.SentIntents.Last ().Target;
			Assert.Equal ("android.intent.action.SEND", sent.Action);
			var copy = Path.Combine (Home, "sdcard", "My Script.stcsf");
			Assert.True (File.Exists (copy));
			// The path is escaped and its %20 turned back into spaces, so it can match the
			// unescaped intent text around "My Script.stcsf".
			Assert.Contains (Uri.EscapeUriString (copy).Replace ("%20", " "), Uri.UnescapeDataString (sent.ToString ()));
		}

		[Fact]
		public void WithoutThePurchaseTabTwoShowsTheUpgradeScreen ()
		{
			var phone = OpenNewProject ();
			phone.Tab (2);
			Assert.NotNull (((ProjectActionBarActivity)phone.Activity).SupportFragmentManager.FindFragmentByTag ("UPGRADE"));
			// OpenNewProject restarts on a wiped Home, this time with the product owned.
			phone = OpenNewProject (owned: true);
			phone.Tab (2);
			var activity = (ProjectActionBarActivity)phone.Activity;
			Assert.Null (activity.SupportFragmentManager.FindFragmentByTag ("UPGRADE"));
			Assert.NotNull (activity.SupportFragmentManager.FindFragmentByTag ("THEBOARD"));
		}

		[Fact]
		public void BackFromTheItemsListLeavesTheProjectUsable ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (6);
			phone.Tap ("cmdAddSetup");
			phone.Tap ("cmdViewSetup");
			phone.Back ();
			// Typing after Back must still reach the database, so the set-up page survives the
			// trip to the items list.
			phone.Type ("cardSetup", "The gun in the drawer");
			Assert.Equal ("The gun in the drawer", Scalar ("SELECT SceneSetup FROM SceneSetup"));
		}
	}
}

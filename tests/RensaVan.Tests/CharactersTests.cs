/*
 * Exercises the characters and locations tabs of a newly created, purchased project through the
 * simulated phone. Tests add items by name, fill in their fields, page through them, delete them
 * and attach photos. Results are checked on screen and in the Character, SceneLocation and
 * attachment link tables. Photos come from NextPhoto, which queues a 64x48 JPEG that the next
 * camera or album pick receives; a pick with nothing queued attaches nothing.
 */
using System.IO;
using System.Linq;
using Android.Widget;
using Device;
using Xunit;

namespace RensaVan.Tests
{
	/// <summary>Characters (tab 4) and locations (tab 5), behind the purchase gate.</summary>
	public class CharactersTests : PhoneTest
	{
		static Phone OpenTab (int tab)
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (tab);
			return phone;
		}

		/// <summary>
		/// Adding creates an empty item first and then types its name, so the duplicate check runs
		/// when the name is typed.
		/// </summary>
		static void Add (Phone phone, string nameField, string name)
		{
			phone.Tap ("cmdAdd");
			phone.Type (nameField, name);
		}

		/// <summary>A small real JPEG for the camera or the gallery to hand over next.</summary>
		static void NextPhoto (Phone phone)
		{
			phone.Photo (Picture ("shot.jpg", System.Drawing.Imaging.ImageFormat.Jpeg, 64, 48));
		}

		/// <summary>
		/// Reads a TextView found by ID inside one list row; the cast fails if the ID names another
		/// kind of view.
		/// </summary>
		static string Row (Phone phone, string list, int row, string id)
		{
			return ((TextView)phone.Find (phone.Find<ListView> (list).GetChildAt (row), id)).Text;
		}

		[Fact]
		public void CharactersAreAddedEditedAndPagedThrough ()
		{
			var phone = OpenTab (4);
			Assert.True (phone.Shows ("llNoCharacters"));
			Add (phone, "tfName", "bob");
			// Ticked twice, on and then off, so the list shows only this character's links.
			phone.Check ("chkShowAllAttachments");
			phone.Check ("chkShowAllAttachments");
			Assert.True (phone.Shows ("lstAttachments"));
			var fields = new [] { "tfAge", "tfDescription", "tfNotes", "tfWants", "tfNeeds", "tfFirstFix", "tfFirstFixNotes", "tfSecondFix", "tfSecondFixNotes",
				"tfThirdFix", "tfThirdFixNotes", "tfFourthFix", "tfFourthFixNotes", "tfFifthFix", "tfFifthFixNotes", "tfSixthFix", "tfSixthFixNotes" };
			foreach (var f in fields) phone.Type (f, f + " text");
			// Spinner index 2 reads back as "Male" and is stored as "M" in Gender.
			phone.Select ("spGender", 2);
			Add (phone, "tfName", "alice");
			// Right after adding, a tab round trip shows ALICE at index 0 and BOB at index 1, so
			// the pager is ordered by name. After paging to BOB, the same round trip reopens BOB.
			phone.Tab (0);
			phone.Tab (4);
			Assert.Equal ("ALICE", phone.Text ("tfName"));
			phone.Page (Pager, 1);
			Assert.Equal ("BOB", phone.Text ("tfName"));
			Assert.Equal ("Male", phone.Find<Spinner> ("spGender").SelectedItem.ToString ());
			foreach (var f in fields) Assert.Equal (f + " text", phone.Text (f));
			Assert.Equal ("M|tfSixthFixNotes text", Scalar ("SELECT Gender || '|' || NeedsFixing6Notes FROM Character WHERE CharacterName = 'BOB'"));
			phone.Tab (0);
			phone.Tab (4);
			Assert.Equal ("BOB", phone.Text ("tfName"));
		}

		[Fact]
		public void ACharacterNameIsUpperCasedAndARepeatIsRefused ()
		{
			var phone = OpenTab (4);
			Add (phone, "tfName", "Bob");
			// Names are upper-cased before comparing, so "bOB" clashes with BOB. The refused name
			// is wiped from the field, and only one BOB row exists.
			Add (phone, "tfName", "bOB");
			Assert.Equal ("BOB has already been used.", phone.Dialog.Title);
			phone.PressDialog ("OK");
			Assert.Equal ("", phone.Text ("tfName"));
			Assert.Equal (1L, Scalar ("SELECT COUNT(*) FROM Character WHERE UPPER(CharacterName) = 'BOB'"));
			Assert.Equal ("BOB", Scalar ("SELECT CharacterName FROM Character WHERE CharacterName <> ''"));
		}

		[Fact]
		public void DeletingACharacterAsksFirstAndTheListGoesToOne ()
		{
			var phone = OpenTab (4);
			Add (phone, "tfName", "bob");
			Add (phone, "tfName", "alice");
			Add (phone, "tfName", "carl");
			phone.Tap ("cmdDelete");
			// "No" deletes nothing. "Yes" removes the shown character, CARL, and BOB is then
			// shown.
			phone.PressDialog ("No");
			Assert.Equal (3L, Scalar ("SELECT COUNT(*) FROM Character"));
			phone.Tap ("cmdDelete");
			Assert.Equal ("Delete this character?", phone.Dialog.Title);
			phone.PressDialog ("Yes");
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM Character WHERE CharacterName = 'CARL'"));
			Assert.Equal ("BOB", phone.Text ("tfName"));
			phone.Tap ("cmdView");
			Assert.IsType<ItemsListActivity> (phone.Activity);
			// The items list puts ALICE in row 0, and choosing it opens that character.
			Assert.Equal ("ALICE", Row (phone, "lstItems", 0, "charListTitle"));
			phone.Item ("lstItems", 0);
			Assert.Equal ("ALICE", phone.Text ("tfName"));
			phone.Tap ("cmdAdvice");
			Assert.Contains ("Content/CHARACTERS.htm", phone.Screen ());
			phone.Tap ("cmdDone");
			// Deleting the last two characters brings back the empty panel and leaves the table
			// empty.
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Yes");
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Yes");
			Assert.True (phone.Shows ("llNoCharacters"));
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM Character"));
		}

		[Fact]
		public void CharacterPhotosComeFromCameraAndAlbumWithPrimaryImageAndDescription ()
		{
			var phone = OpenTab (4);
			Add (phone, "tfName", "bob");
			phone.Tap ("cmdAddAttachment");
			// No photo is queued, so this camera tap adds no AttachedObject.
			phone.Tap ("btnFromCamera");
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM AttachedObject"));
			NextPhoto (phone);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("btnFromCamera");
			// The first photo becomes the character's primary image.
			Assert.Contains ("imgCharacter [image 64x48]", phone.Screen ());
			NextPhoto (phone);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("btnFromAlbum");
			Assert.Equal ("Attachments (2)", phone.Text ("lblCharacterAttachments"));
			// Both photos are stored with a thumbnail and the full image. Attachment 1 stays
			// primary until the preview of row 1 is tapped.
			Assert.Equal (2L, Scalar ("SELECT COUNT(*) FROM AttachedObject WHERE length(Thumbnail) > 0 AND length(AttachedObject) > 0"));
			Assert.Equal (1L, Scalar ("SELECT AttachedObjectID FROM CharacterObject WHERE PrimaryDisplayFlag = 1"));
			phone.Tap ("lstAttachments", 1, "imgPreview");
			Assert.Equal (2L, Scalar ("SELECT AttachedObjectID FROM CharacterObject WHERE PrimaryDisplayFlag = 1"));
			phone.Tap ("lstAttachments", 1, "cmdGoToDescription");
			Assert.IsType<ObjectAttachmentActivity> (phone.Activity);
			phone.Type ("tfAttachmentDescription", "his car");
			phone.Tap ("cmdAttachmentDone");
			Assert.Equal ("his car", Row (phone, "lstAttachments", 1, "txtAttachmentDescription"));
			Assert.Equal ("his car", Scalar ("SELECT Description FROM CharacterObject WHERE AttachedObjectID = 2"));
			phone.Tap ("lstAttachments", 1, "cmdGoToAttachment");
			// Going to the attachment switches to tab 8 and remembers attachment 2.
			Assert.Equal (8, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal ("2", Scalar ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleAttachmentID'"));
		}

		[Fact]
		public void ShowAllLinksAnotherCharactersPhotoAsPrimaryAndATapUnlinksIt ()
		{
			var phone = OpenTab (4);
			Add (phone, "tfName", "bob");
			NextPhoto (phone);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("btnFromAlbum");
			Add (phone, "tfName", "alice");
			phone.Check ("chkShowAllAttachments");
			// With show-all on, BOB's photo is listed for ALICE. Tapping it links it as her
			// primary image; tapping again unlinks it, and the generic picture returns.
			phone.Item ("lstAttachments", 0);
			Assert.Equal (1L, Scalar ("SELECT PrimaryDisplayFlag FROM CharacterObject WHERE CharacterID = 2"));
			Assert.Contains ("imgCharacter [image 64x48]", phone.Screen ());
			phone.Item ("lstAttachments", 0);
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM CharacterObject WHERE CharacterID = 2"));
			Assert.Contains ("imgCharacter [GenericCharacter]", phone.Screen ());
			phone.Check ("chkShowAllAttachments");
			// With show-all off, no rows remain because ALICE has no links left.
			Assert.Equal (0, phone.Find<ListView> ("lstAttachments").ChildCount);
		}

		[Fact]
		public void LocationsAreAddedEditedAndPagedThrough ()
		{
			var phone = OpenTab (5);
			Assert.True (phone.Shows ("rlNoLocations"));
			Add (phone, "tfLocation", "kitchen");
			phone.Check ("chkShowAllAttachments");
			phone.Check ("chkShowAllAttachments");
			Assert.True (phone.Shows ("lstLocationAttachments"));
			phone.Type ("tfDescription", "small");
			phone.Type ("tfNotes", "smells of coffee");
			// ATTIC is shown first after a tab round trip and KITCHEN on page 1, so locations are
			// also ordered by name.
			Add (phone, "tfLocation", "attic");
			phone.Tab (0);
			phone.Tab (5);
			Assert.Equal ("ATTIC", phone.Text ("tfLocation"));
			phone.Page (Pager, 1);
			Assert.Equal ("KITCHEN", phone.Text ("tfLocation"));
			Assert.Equal ("small", phone.Text ("tfDescription"));
			Assert.Equal ("smells of coffee", Scalar ("SELECT Notes FROM SceneLocation WHERE Location = 'KITCHEN'"));
			phone.Tab (0);
			phone.Tab (5);
			Assert.Equal ("KITCHEN", phone.Text ("tfLocation"));
		}

		[Fact]
		public void ALocationNameRepeatIsRefused ()
		{
			var phone = OpenTab (5);
			Add (phone, "tfLocation", "kitchen");
			// The duplicate check ignores case here too; a later new name saves its description
			// normally.
			Add (phone, "tfLocation", "Kitchen");
			Assert.Equal ("KITCHEN has already been used.", phone.Dialog.Title);
			phone.PressDialog ("OK");
			Assert.Equal ("", phone.Text ("tfLocation"));
			Assert.Equal (1L, Scalar ("SELECT COUNT(*) FROM SceneLocation WHERE UPPER(Location) = 'KITCHEN'"));
			phone.Type ("tfLocation", "pantry");
			phone.Type ("tfDescription", "cold");
			Assert.Equal ("cold", Scalar ("SELECT Description FROM SceneLocation WHERE Location = 'PANTRY'"));
		}

		[Fact]
		public void DeletingALocationAsksFirstAndTheListGoesToOne ()
		{
			var phone = OpenTab (5);
			Add (phone, "tfLocation", "kitchen");
			Add (phone, "tfLocation", "attic");
			Add (phone, "tfLocation", "barn");
			phone.Tap ("cmdDelete");
			phone.PressDialog ("No");
			Assert.Equal (3L, Scalar ("SELECT COUNT(*) FROM SceneLocation"));
			phone.Tap ("cmdDelete");
			Assert.Equal ("Delete this location?", phone.Dialog.Title);
			phone.PressDialog ("Yes");
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM SceneLocation WHERE Location = 'BARN'"));
			phone.Tap ("cmdView");
			// After BARN is deleted, KITCHEN is row 1 of the items list.
			Assert.Equal ("KITCHEN", Row (phone, "lstItems", 1, "ItemText"));
			phone.Item ("lstItems", 1);
			Assert.Equal ("KITCHEN", phone.Text ("tfLocation"));
			phone.Tap ("cmdAdvice");
			Assert.Contains ("Content/LOCATIONS.htm", phone.Screen ());
			phone.Tap ("cmdDone");
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Yes");
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Yes");
			Assert.True (phone.Shows ("rlNoLocations"));
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM SceneLocation"));
		}

		[Fact]
		public void LocationPhotosComeFromCameraAndLibraryAndShowAllLinksOthers ()
		{
			// BOB's camera photo becomes attachment 1, and the two location photos become 2 and 3.
			// The camera one (2) is the location's primary image.
			var phone = OpenTab (4);
			Add (phone, "tfName", "bob");
			NextPhoto (phone);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("btnFromCamera");
			phone.Tab (5);
			Add (phone, "tfLocation", "kitchen");
			NextPhoto (phone);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("btnPicture");
			Assert.Contains ("imgSceneLocation [image 64x48]", phone.Screen ());
			NextPhoto (phone);
			phone.Tap ("cmdAddAttachment");
			phone.Tap ("btnLibrary");
			// Show-all lists all three photos. Row 2 is BOB's photo (attachment 1), and tapping it
			// links that photo to the location.
			phone.Check ("chkShowAllAttachments");
			Assert.Equal (3, phone.Find<ListView> ("lstLocationAttachments").ChildCount);
			phone.Item ("lstLocationAttachments", 2);
			phone.Check ("chkShowAllAttachments");
			Assert.Equal ("Attachments (3)", phone.Text ("lblLocationAttachments"));
			Assert.Equal (2L, Scalar ("SELECT AttachedObjectID FROM SceneLocationObject WHERE PrimaryDisplayFlag = 1"));
			// Tapping that row's image makes attachment 1 the primary image instead of 2.
			phone.Tap ("lstLocationAttachments", 2, "imgLocationAttachment");
			Assert.Equal (1L, Scalar ("SELECT AttachedObjectID FROM SceneLocationObject WHERE PrimaryDisplayFlag = 1"));
			phone.Tap ("lstLocationAttachments", 2, "cmdLocationGoToDescription");
			phone.Type ("tfAttachmentDescription", "the door");
			phone.Tap ("cmdAttachmentDone");
			Assert.Equal ("the door", Row (phone, "lstLocationAttachments", 2, "txtLocationAttachmentDescription"));
			Assert.Equal ("the door", Scalar ("SELECT Description FROM SceneLocationObject WHERE AttachedObjectID = 1"));
			phone.Tap ("lstLocationAttachments", 2, "cmdLocationGoTo");
			Assert.Equal (8, phone.Activity.ActionBar.SelectedNavigationIndex);
			Assert.Equal ("1", Scalar ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleAttachmentID'"));
		}
	}
}

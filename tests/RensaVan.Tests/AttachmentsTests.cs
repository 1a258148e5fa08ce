/*
 * Tests for the attachments and notes tabs and for files shared into an open project, run end to
 * end on a simulated phone. Each test opens a fresh project through the shared PhoneTest helpers,
 * drives the screen by view names, and then checks both what is shown and what was written to the
 * AttachedObject, StickyNote and DefaultSetting tables through Scalar queries. Pictures come from
 * the camera or gallery pickers, which hand over the file queued with phone.Photo, or from files
 * sent into the app with phone.Send.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Android.Widget;
using Xunit;

namespace RensaVan.Tests
{
	/// <summary>Attachments and notes (tabs 8 and 9, behind the gate), and files shared into the app.</summary>
	public class AttachmentsTests : PhoneTest
	{
		/// <summary>
		/// The photo has to be queued before the gallery button is tapped, because the picker takes
		/// the queued file once, at the moment of the pick, and clears it.
		/// </summary>
		static void AddFromGallery (Device.Phone phone, string picture)
		{
			phone.Photo (picture);
			phone.Tap ("cmdAdd");
			Assert.Equal ("Pick Image From", phone.Text ("txtHeader"));
			phone.Tap ("btnGallery");
		}

		[Fact]
		public void AddAPhotoFromTheGalleryEditItColourShareAndDeleteIt ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (8);
			Assert.True (phone.Shows ("rlNoAttachments"));
			AddFromGallery (phone, Picture ("shot.jpg", ImageFormat.Jpeg));
			// ImageView.Describe gives a loaded bitmap as width by height, so this checks that the
			// picked picture was actually decoded into the view.
			Assert.Contains ("imgAttachment [image 40x30]", phone.Screen ());
			phone.Type ("tfTitle", "Red square");
			phone.Type ("tfDescription", "The first frame");
			phone.Tap ("cmdColorCode");
			phone.Tap ("cmdColor3");
			Assert.Contains ("llMainCard bg=#FFADD8E6", phone.Screen ());
			// The columns are joined with '|' so that one query checks them all: an image is
			// stored with ObjectType 1, and Color 3 comes from tapping cmdColor3.
			Assert.Equal ("Red square|The first frame|shot.jpg|1|3", Scalar ("SELECT Title||'|'||Description||'|'||FileName||'|'||ObjectType||'|'||Color FROM AttachedObject"));
			Assert.True ((long)Scalar ("SELECT length(AttachedObject) FROM AttachedObject") > 0);

			phone.Tap ("cmdShare");
			var sent = phone.SentIntents.Last ().Target;
			Assert.Equal ("android.intent.action.SEND", sent.Action);
			Assert.Equal ("image/*", sent.Type);
			Assert.True (File.Exists (Path.Combine (Home, "sdcard", "shot.jpg")));

			phone.Tap ("cmdDelete");
			Assert.Equal ("Delete this attachment?", phone.Dialog.Title);
			phone.PressDialog ("Yes");
			Assert.True (phone.Shows ("rlNoAttachments"));
			Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM AttachedObject"));
		}

		[Fact]
		public void TheCameraStoresItsShotAndTheListGoesToAnAttachment ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (8);
			AddFromGallery (phone, Picture ("a.png", ImageFormat.Png));
			phone.Type ("tfTitle", "Gallery one");
			phone.Photo (Picture ("b.jpg", ImageFormat.Jpeg));
			phone.Tap ("cmdAdd");
			phone.Tap ("btnCamera");
			// The camera picker copies the shot to the external Pictures folder under the
			// directory and name the app asks for, so this path shows the app asked for
			// MediaPickerSample and test.jpg.
			Assert.True (File.Exists (Path.Combine (Home, "sdcard", "Pictures", "MediaPickerSample", "test.jpg")));
			Assert.Equal ("test.jpg", Scalar ("SELECT FileName FROM AttachedObject WHERE AttachedObjectID = 2"));
			phone.Type ("tfTitle", "Camera one");

			phone.Tap ("cmdView");
			Assert.IsType<ItemsListActivity> (phone.Activity);
			var list = phone.Find<ListView> ("lstItems");
			Assert.Equal (2, list.ChildCount);
			// Row 0 of the list is the attachment added last, so the camera shot comes first and
			// row 1, tapped next, is the gallery picture.
			Assert.Equal ("Camera one", ((TextView)list.GetChildAt (0).FindViewById (Resource.Id.nameTextView)).Text);
			phone.Item ("lstItems", 1);
			Assert.IsType<ProjectActionBarActivity> (phone.Activity);
			Assert.Equal ("Gallery one", phone.Text ("tfTitle"));
			// Opening an item from the list records its ID, here 1 for the first attachment, as
			// the one last shown.
			Assert.Equal ("1", Scalar ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleAttachmentID'"));
		}

		[Fact]
		public void AddANoteEditItColourListGoToAndDeleteIt ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (9);
			Assert.True (phone.Shows ("rlNoNotes"));
			phone.Tap ("cmdAdd");
			phone.Type ("tvAttachmentTitle", "Idea");
			phone.Type ("tvAttachmentNote", "Open on rain");
			phone.Tap ("cmdColorCode");
			phone.Tap ("cmdColor4");
			Assert.Contains ("llMainCardNote bg=#FFFFC0CB", phone.Screen ());
			Assert.Equal ("Idea|Open on rain|4", Scalar ("SELECT Title||'|'||TextNote||'|'||Color FROM StickyNote"));
			phone.Tap ("cmdAdd");
			phone.Type ("tvAttachmentTitle", "Second");

			phone.Tap ("cmdView");
			Assert.Equal ("Select Note", phone.Text ("lblSectionHeading"));
			phone.Item ("lstItems", 1);
			Assert.Equal ("Open on rain", phone.Text ("tvAttachmentNote"));

			phone.Tap ("cmdDelete");
			Assert.Equal ("Delete this Note?", phone.Dialog.Title);
			phone.PressDialog ("Yes");
			Assert.Equal ("Second", phone.Text ("tvAttachmentTitle"));
			Assert.Equal ("Second", Scalar ("SELECT group_concat(Title) FROM StickyNote"));
		}

		[Fact]
		public void AJpegPngOrPdfSharedIntoTheOpenProjectIsSavedAsAnAttachment ()
		{
			var phone = OpenNewProject ();
			phone.Send (Picture ("in.jpg", ImageFormat.Jpeg), "image/jpeg");
			Assert.Contains ("toast: Attachment saved to My Script", phone.Screen ());
			phone.Send (Picture ("in.png", ImageFormat.Png), "image/png");
			phone.Send (Pdf (), "application/pdf");
			Assert.Equal (3, phone.Toasts.Count (t => t == "Attachment saved to My Script"));
			// The first two bytes of each stored blob are the well-known JPEG, PNG and PDF
			// signatures, which shows that each file's bytes were stored unchanged, in the order
			// they were sent.
			Assert.Equal ("1 image/jpeg FFD8,2 image/png 8950,3 application/pdf 2550",
				Scalar ("SELECT group_concat(AttachedObjectID||' '||MimeType||' '||hex(substr(AttachedObject, 1, 2)), ',') FROM AttachedObject"));
			// ObjectType 2 marks the PDF, and its title is taken from the shared file's name.
			Assert.Equal ("notes.pdf", Scalar ("SELECT Title FROM AttachedObject WHERE ObjectType = 2"));
		}

		[Fact]
		public void AFileSharedWhileOnTheAttachmentsTabShowsThereOrBehindTheUpgradeScreenIsStillSaved ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (8);
			AddFromGallery (phone, Picture ("a.png", ImageFormat.Png));
			AddFromGallery (phone, Picture ("b.png", ImageFormat.Png));
			phone.Send (Pdf (), "application/pdf");
			Assert.Contains ("page 2 of 3", phone.Screen ());
			Assert.Equal ("notes.pdf", phone.Text ("lblFileName"));

			phone = OpenNewProject (owned: true);
			phone.Tab (8);
			AddFromGallery (phone, Picture ("a.png", ImageFormat.Png));
			phone.Send (Pdf (), "application/pdf");
			Assert.Equal ("notes.pdf", phone.Text ("lblFileName"));

			// Without the purchase, tab 8 stays behind the upgrade screen, yet the shared PDF is
			// still saved and announced with a toast.
			phone = OpenNewProject ();
			phone.Tab (8);
			phone.Send (Pdf (), "application/pdf");
			Assert.Equal ("Attachment saved to My Script", phone.Toasts.Last ());
			Assert.Equal (1L, Scalar ("SELECT COUNT(*) FROM AttachedObject"));
		}
	}
}

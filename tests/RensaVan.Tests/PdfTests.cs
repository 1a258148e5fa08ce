/*
 * Checks the PDF report that the Title tab's share button writes to Home's sdcard folder and sends
 * in a SEND intent. The report is read back as text with pdftotext, and its pictures are listed
 * with pdfimages. The unpaid test checks the basic sections and the ones left out. The owned test
 * fills each section from the seeded board, then checks their text, where the Litter Box falls,
 * and the pictures.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace RensaVan.Tests
{
	/// <summary>The PDF report from the Title tab's share-report button, read back with pdftotext.</summary>
	public class PdfTests : PhoneTest
	{
		/// <summary>
		/// The report is named after the screenplay title, so "Night Train" gives Home/sdcard/Night
		/// Train.pdf.
		/// </summary>
		static string Report (string title) { return Path.Combine (Home, "sdcard", title + ".pdf"); }

		/// <summary>Runs a poppler tool (pdftotext, pdfimages) on the file and returns what it prints; it must find no error.</summary>
		static string Poppler (string tool, string file, string args)
		{
			// FILE in args is replaced by the quoted path, so a title with spaces stays one
			// argument; both streams are redirected so their text can be read and checked.
			var info = new ProcessStartInfo (tool, args.Replace ("FILE", "\"" + file + "\"")) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
			using (var p = Process.Start (info)) {
				var text = p.StandardOutput.ReadToEnd ();
				var errors = p.StandardError.ReadToEnd ();
				p.WaitForExit ();
				Assert.Equal (0, p.ExitCode);
				Assert.Equal ("", errors);
				return text;
			}
		}

		[Fact]
		public void UnpaidReportHoldsTitleLoglineAndBeatsAndIsSent ()
		{
			var phone = OpenNewProject ();
			phone.Type ("tfTitle", "Night Train");
			phone.Type ("tfLogline", "A porter must stop a heist before dawn.");
			phone.Tab (1);
			phone.Type ("tfBeat", "The train leaves at dusk.");
			phone.Tab (0);
			phone.Tap ("cmdSharePdf");
			Assert.Null (phone.Dialog);
			var sent = phone.SentIntents.Last ().Target;
			Assert.Equal ("android.intent.action.SEND", sent.Action);
			Assert.Equal ("application/pdf", sent.Type);
			// The intent's text holds the path escaped, so the space in the title reads as %20
			// until it is unescaped.
			Assert.Contains ("sdcard/Night Train.pdf", Uri.UnescapeDataString (sent.ToString ()));
			var text = Poppler ("pdftotext", Report ("Night Train"), "FILE -");
			// Only beat 1 was given text, yet beat 15 still appears under its numbered name; 110
			// is the page count a new project starts with.
			foreach (var words in new [] { "Night Train", "Pages: 110", "Genre: Unknown", "Log Line", "A porter must stop a heist before dawn.",
				"1: Beat 1", "The train leaves at dusk.", "15: Beat 15", "Page 1 of 1" })
				Assert.Contains (words, text);
			// These sections are left out of the report when the project is not owned.
			Assert.DoesNotContain ("Characters", text);
			Assert.DoesNotContain ("Greenlight Checklist", text);
		}

		[Fact]
		public void OwnedReportAddsCardsLitterBoxCharactersAttachmentsNotesAndChecklist ()
		{
			var phone = OpenBoard ();
			// The character row goes straight into the open activity's database rather than
			// through the screens, tied to the Screenplay loaded from that same database.
			var db = ((ProjectActionBarActivity)phone.Activity).db;
			var screenplay = new Screenplay ();
			screenplay.InitWithDatabase (db);
			new Character { ScreenplayID = screenplay.ScreenplayID, CharacterName = "SAM", Description = "The night porter" }.InsertIntoDatabase (db);
			phone.Type ("tfSceneHeading", "INT. DINING CAR - NIGHT");
			// The heading goes on the card the board shows first, and that card is then deleted
			// into the Litter Box.
			phone.Tap ("cmdDelete");
			phone.PressDialog ("Move to Litter Box");
			phone.Tab (8);
			phone.Photo (Picture ("ticket.png", ImageFormat.Png, 40, 20));
			phone.Tap ("cmdAdd");
			phone.Tap ("btnGallery");
			phone.Type ("tfTitle", "Ticket stub");
			phone.Type ("tfDescription", "Found under seat twelve");
			phone.Send (Pdf (), "application/pdf");
			phone.Tab (9);
			phone.Tap ("cmdAdd");
			phone.Type ("tvAttachmentTitle", "Idea");
			phone.Type ("tvAttachmentNote", "Open on rain at the station");
			phone.Tab (10);
			phone.Item ("lvChecklist", 1);
			phone.Tab (0);
			phone.Tap ("cmdSharePdf");

			var text = Poppler ("pdftotext", Report ("My Script"), "FILE -");
			foreach (var words in new [] { "Genre: Dude with a Problem", "Log Lines", "Beat text 15", "Characters", "SAM", "The night porter",
				"Scene Cards", "SCENE HEADING", "Theme Stated", "Attachments", "Ticket stub", "Found under seat twelve", "notes.pdf",
				"Notes", "Idea", "Open on rain at the station", "Greenlight Checklist" })
				Assert.Contains (words, text);
			// The Attachments search starts at the Litter Box heading, so it finds the section
			// that follows it, and the substring between them is the Litter Box section alone.
			int litter = text.IndexOf ("Litter Box"), attachments = text.IndexOf ("Attachments", litter);
			Assert.True (litter > text.IndexOf ("Scene Cards") && attachments > litter);
			var litterBox = text.Substring (litter, attachments - litter);
			Assert.Contains ("INT. DINING CAR - NIGHT", litterBox);
			Assert.DoesNotContain ("Theme Stated", litterBox);
			// One match in the whole text shows the deleted card is listed in the Litter Box only,
			// not again among the scene cards.
			Assert.Equal (1, Regex.Matches (text, "INT. DINING CAR").Count);
			// The attachment's image and the checked question's Checkmark.png (pdfimages -list: page num type width height ...).
			var images = Poppler ("pdfimages", Report ("My Script"), "-list FILE").Split ('\n').Skip (2)
				.Select (l => l.Split (new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).Where (c => c.Length > 4 && c [2] == "image");
			// A row such as "1 0 image 40 20 ..." gives "40x20"; the Where drops the header lines,
			// the trailing empty line and rows whose type is not image.
			Assert.Equal (new [] { "40x20", "1x1" }, images.Select (c => c [3] + "x" + c [4]));
		}
	}
}

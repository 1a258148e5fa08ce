/*
 * Builds a PDF report of one screenplay project from the activity's SQLite database using
 * iTextSharp. The constructor loads a Screenplay from that database, copies its board metrics into
 * a helper, and fixes the output path on external storage. WritePDF opens a PdfWriter on the
 * shared document, writes every section in a fixed order, calls AddSceneCard once per scene card,
 * and then closes the document. Sections other than beats and the header appear only when
 * OwnsComplete is true. WriteAttachments fills its lists through getBeats and GetAttachmentObjects
 * and adds to the same document, but it neither opens nor closes that document. Dispose closes the
 * document if it is still open.
 */
using Android.App;
using Android.OS;
using iTextSharp.text;
using System.IO;
using iTextSharp.text.pdf;
using Android.Content;
using System.Threading.Tasks;
using Android.Net;
using System.Linq;
using Mono.Data.Sqlite;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using iTextSharp.text.pdf.draw;

namespace RensaVan
{
	/// <summary>
	/// Owns one iTextSharp Document for its whole lifetime, so the document can be opened and
	/// closed only once per instance.
	/// </summary>
	public class PdfGenerator : IDisposable
	{
		/// <summary>
		/// Supplies the open database connection (db) and the OwnsComplete flag that decides which
		/// sections are written.
		/// </summary>
		private ProjectActionBarActivity myActionBarActivity;
		/// <summary>
		/// Used for beat titles, while _utilityFunctions below holds the board metrics and the
		/// checklist lookups; the two are separate instances.
		/// </summary>
		private UtilityFunctions utilityFunctions;
		private Context thisContext;
		private Document document;
		private Screenplay screenplay;
		/// <summary>
		/// Set once in the constructor and read through PdfFile by WritePDF when it creates the
		/// output stream.
		/// </summary>
		private string _PdfFile {get;set;}
		public string PdfFile
		{
			get {return _PdfFile;}
		}

		/// <summary>
		/// Heading sizes step down from 12pt section titles to 11pt object names and 8pt labels and
		/// body text, all Helvetica in black.
		/// </summary>
		private iTextSharp.text.Font fontSectionTitle = iTextSharp.text.FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
		private iTextSharp.text.Font fontSectionObject = iTextSharp.text.FontFactory.GetFont("Helvetica", 11, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
		private iTextSharp.text.Font fontItemTitle = iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
		private iTextSharp.text.Font fontText = iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
		/// <summary>
		/// A rule 1pt thick spanning 100% of the text width, placed 2pt above the baseline, that
		/// closes most blocks and sections.
		/// </summary>
		private LineSeparator UNDERLINE = new LineSeparator(1.0f, 100f, iTextSharp.text.BaseColor.Black, Element.ALIGN_CENTER, 2);

		/// <summary>
		/// Filled by getBeats and read by WriteAttachments; getBeats appends without clearing, so
		/// each call adds another copy of every beat.
		/// </summary>
		private List<Beat>Beats = new List<Beat>();
		/// <summary>
		/// Filled by GetAttachmentObjects, which also appends without clearing.
		/// </summary>
		private List<AttachedObject>Attachements = new List<AttachedObject>();
		private TableHeader tableHeaderEvent = new TableHeader();
		private UtilityFunctions _utilityFunctions = new UtilityFunctions();
		/// <summary>
		/// DateTime.MinValue marks a scene date that was never set, and AddSceneCard compares
		/// against it to skip empty dates.
		/// </summary>
		private DateTime blankDate = DateTime.MinValue;

		/// <summary>
		/// The activity's db must be open here, because the Screenplay is loaded at once and later
		/// queries reuse the same connection.
		/// </summary>
		public PdfGenerator(ProjectActionBarActivity _myActionBarActivity, Context _context)
		{
			myActionBarActivity = _myActionBarActivity;
			thisContext = _context;
			utilityFunctions = new UtilityFunctions();
			// Letter page with 36pt margins on the left, right and top and 34pt at the bottom, in
			// iText's (left, right, top, bottom) argument order.
			document = new iTextSharp.text.Document(PageSize.Letter, 36, 36, 36, 34);
			screenplay = new Screenplay();
			screenplay.InitWithDatabase(myActionBarActivity.db);
			// The helper needs these board values before it can turn a card's beat section into a
			// label in AddSceneCard.
			_utilityFunctions.PageCount = screenplay.PageCount;
			_utilityFunctions.BoardZoomFactor = screenplay.BoardZoomFactor;
			_utilityFunctions.BoardPanelWidth = screenplay.BoardWidth;
			_utilityFunctions.BoardPanelHeight = screenplay.BoardHeight;
			String sdCardPath = global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
			// The file sits at the root of external storage and is named from the title, so a
			// title of "Pilot" gives ".../Pilot.pdf"; a later export with the same title
			// overwrites it.
			_PdfFile = System.IO.Path.Combine(sdCardPath, screenplay.ScreenplayTitle + ".pdf");
		}
		/// <summary>
		/// Appends one scene card's block in this order: heading, beat label, description,
		/// location, dates, emotional change, conflict, notes, characters, set-ups, pay-offs and
		/// attachments. Each related list is loaded into the card, printed, and then cleared so the
		/// card does not keep those rows once printed. Characters and attachments are skipped
		/// entirely unless OwnsComplete is true.
		/// </summary>
		private void AddSceneCard(SceneCard sc)
		{
			iTextSharp.text.Paragraph p = null;
			document.Add(new Paragraph(sc.Heading, fontSectionObject));
			// Maps the card's current beat section to a localized label through the helper that
			// the constructor seeded with board metrics.
			document.Add(new Paragraph(_utilityFunctions.LocalizedBeatLabelForBoardBeat(sc.CurrentBeatSection, thisContext), fontText));
			document.Add(new Paragraph(sc.Description, fontText));
			// A location ID of 0 or less means no location is linked, so nothing is printed, not
			// even the label.
			if (sc.SceneLocationID > 0)
			{
				SceneLocation sl = new SceneLocation();
				sl.InitWithID(sc.SceneLocationID, myActionBarActivity.db);
				p = new Paragraph();
				p.Add(new Chunk("Location: ", fontItemTitle));
				p.Add(new Chunk(sl.Location, fontText));
				document.Add(p);
			}
			// The date pair is written only if at least one date differs from blankDate; a card
			// with only a start date still gets an empty "End Date/Time:" label.
			if ((DateTime.Compare(sc.StartDateTime,blankDate) != 0) || (DateTime.Compare(sc.EndDateTime,blankDate) != 0))
			{
				p = new Paragraph();
				p.Add(new Chunk("Start Date/Time: ", fontItemTitle));
				if (DateTime.Compare(sc.StartDateTime,blankDate) != 0)
				{
					p.Add(new Chunk(sc.StartDateTime.ToString(), fontText));
				}
				p.Alignment = Element.ALIGN_LEFT;
				document.Add(p);
				p = new Paragraph();
				p.Add(new Chunk("End Date/Time: ", fontItemTitle));
				if (DateTime.Compare(sc.EndDateTime,blankDate) != 0)
				{
					p.Add(new Chunk(sc.EndDateTime.ToString(), fontText));
				}
				// The negative spacing pulls the right-aligned end date up 12pt onto the same line
				// as the left-aligned start date.
				p.SpacingBefore = -12;
				p.Alignment = Element.ALIGN_RIGHT;
				document.Add(p);
			}
			p = new Paragraph();
			p.Add(new Chunk("Emotional Change: ", fontItemTitle));
			p.Add(new Chunk(sc.EmotionalChange, fontText));
			document.Add(p);
			p = new Paragraph();
			p.Add(new Chunk("Conflict: ", fontItemTitle));
			p.Add(new Chunk(sc.Conflict, fontText));
			document.Add(p);
			// Notes are optional and printed only when non-empty, unlike emotional change and
			// conflict, whose labels always print.
			if (sc.Notes.Length > 0)
			{
				document.Add(new Paragraph("Notes", fontItemTitle));
				document.Add(new Paragraph(sc.Notes, fontText));
			}
			if (myActionBarActivity.OwnsComplete)
			{
				screenplay.LoadSceneCardCharactersForSceneCard(sc);
				if (sc.SceneCardCharacters.Count > 0)
				{
					document.Add(new Paragraph("Characters", fontItemTitle));
					foreach (SceneCardCharacter scc in sc.SceneCardCharacters)
					{
						Character character = new Character();
						character.InitWithID(scc.CharacterID, myActionBarActivity.db);
						CharacterObject co = character.CharacterImageObject;

						document.Add(new Paragraph(character.CharacterName, fontItemTitle));
						if (co != null)
						{
							AttachedObject ao = new AttachedObject();
							ao.InitWithID(co.AttachedObjectID, myActionBarActivity.db);
							// ScaleToFit keeps the aspect ratio inside a 1000 by 40 box, so the
							// 40pt height usually governs; for example, a 200x100 thumbnail scales
							// by min(1000/200, 40/100) = 0.4 to 80x40.
							Image image = Image.GetInstance(ao.GetThumbNailImageBytes());
							image.Alignment = Image.ALIGN_LEFT;
							image.ScaleToFit(1000, 40);
							document.Add(image);
						}
						document.Add(new Paragraph(scc.Description, fontText));
						document.Add(Chunk.Newline);
					}

				}
				// Sits outside the count check, so the list is emptied whether or not any
				// characters were printed.
				sc.SceneCardCharacters.Clear();
			}
			screenplay.LoadSceneCardSetupsForSceneCard(sc);
			SortSceneSetupsBySceneCardID sort = new SortSceneSetupsBySceneCardID();
			// The sort orders set-ups by their scene card ID before printing.
			sc.SceneCardSetups.Sort(sort);
			if (sc.SceneCardSetups.Count > 0)
			{
				document.Add(new Paragraph("Set-ups", fontItemTitle));
				foreach (SceneSetup ss in sc.SceneCardSetups)
				{
					document.Add(new Paragraph("Set-up", fontItemTitle));
					document.Add(new Paragraph(ss.Description, fontText));
					// Each set-up follows its link to a pay-off and then to the pay-off's own
					// card, so a reader sees both ends of the pair; an ID of 0 or less ends the
					// chain.
					if (ss.ScenePayoffID > 0)
					{
						ScenePayoff ssp = new ScenePayoff();
						ssp.InitWithID(ss.ScenePayoffID, myActionBarActivity.db);
						document.Add(new Paragraph("Pay-off", fontItemTitle));
						document.Add(new Paragraph(ssp.Description, fontText));
						if (ssp.SceneCardID > 0)
						{
							SceneCard sss = new SceneCard();
							sss.InitWithID(ssp.SceneCardID, myActionBarActivity.db);
							document.Add(new Paragraph(sss.Heading, fontItemTitle));
							if (sss.Description.Length > 0)
							{
								document.Add(new Paragraph(sss.Description, fontText));
							}
						}
					}
					document.Add(Chunk.Newline);
					document.Add(UNDERLINE);
				}
			}
			sc.SceneCardSetups.Clear();
			screenplay.LoadSceneCardPayoffsForSceneCard(sc);
			SortScenePayoffsBySceneCardID sorts = new SortScenePayoffsBySceneCardID();
			sc.SceneCardPayoffs.Sort(sorts);
			if (sc.SceneCardPayoffs.Count > 0)
			{
				document.Add(new Paragraph("Pay-offs", fontItemTitle));
				// Mirrors the set-up loop from the other side: for each pay-off it shows the
				// linked set-up and that set-up's card.
				foreach (ScenePayoff sp in sc.SceneCardPayoffs)
				{
					document.Add(new Paragraph("Pay-off", fontItemTitle));
					document.Add(new Paragraph(sp.Description, fontText));
					if (sp.SceneSetupID > 0)
					{
						SceneSetup ps = new SceneSetup();
						ps.InitWithID(sp.SceneSetupID, myActionBarActivity.db);
						document.Add(new Paragraph("Set-up", fontItemTitle));
						document.Add(new Paragraph(ps.Description, fontText));
						if (ps.SceneCardID > 0)
						{
							SceneCard scps = new SceneCard();
							scps.InitWithID(ps.SceneCardID, myActionBarActivity.db);
							document.Add(new Paragraph(scps.Heading, fontItemTitle));
							if (scps.Description.Length > 0)
							{
								document.Add(new Paragraph(scps.Description, fontText));
							}
						}
					}
					document.Add(Chunk.Newline);
					document.Add(UNDERLINE);
				}
			}
			sc.SceneCardPayoffs.Clear();

			if (myActionBarActivity.OwnsComplete)
			{
				screenplay.LoadSceneCardObjectsForSceneCard(sc);
				if (sc.SceneCardObjects.Count > 0)
				{
					document.Add(new Paragraph("Attachments", fontItemTitle));
					foreach (SceneCardObject sco in sc.SceneCardObjects)
					{
						AttachedObject ao = new AttachedObject();
						ao.InitWithID(sco.AttachedObjectID, myActionBarActivity.db);
						Paragraph p1 = new Paragraph();
						Image image = Image.GetInstance(ao.GetThumbNailImageBytes());
						image.ScaleToFit(1000, 30);
						// A 10pt white border on all four sides adds blank padding around the
						// thumbnail without a visible frame.
						image.Border = Rectangle.LEFT_BORDER|Rectangle.RIGHT_BORDER|Rectangle.TOP_BORDER|Rectangle.BOTTOM_BORDER;
						image.BorderWidth = 10;
						image.BorderColor = iTextSharp.text.BaseColor.White;
						image.Alignment = Image.ALIGN_LEFT;
						document.Add(new Paragraph(ao.Title, fontItemTitle));
						document.Add(image);
						if (sco.Description.Length > 0)
						{
							document.Add(new Paragraph(sco.Description, fontText));
						}
					}
					// The newline and rule come after the whole attachment list, not after each
					// item as in the set-up and pay-off lists.
					document.Add(Chunk.Newline);
					document.Add(UNDERLINE);
				}
				sc.SceneCardObjects.Clear();
			}
		}

		/// <summary>
		/// Writes the full report to PdfFile and returns true, or false if any exception is thrown.
		/// Every step runs synchronously; the TaskCompletionSource is already completed when it is
		/// awaited, so the method finishes on the caller's thread. Because the document is closed
		/// at the end, one instance can produce only one report.
		/// </summary>
		public async Task<bool> WritePDF()
		{
			var task = new TaskCompletionSource<bool>();

			FileStream fs = null;
			PdfWriter writer = null;
			try
			{
                // FileMode.Create truncates any existing file with the same name before writing.
                fs = new FileStream(PdfFile, FileMode.Create);
                writer = PdfWriter.GetInstance(document, fs);
				// Makes images keep their place among text in the order added, instead of letting
				// later text move ahead of an image that does not fit on the current page.
				writer.StrictImageSequence = true;
				// Hands the title to the page event handler, which gets called as pages are
				// written.
				writer.PageEvent = new ITextEvents(screenplay.ScreenplayTitle);
				document.Open();
				int beatIndex = 0;
				// Title
				Paragraph p = new Paragraph();
				// The same paragraph object is added twice: first holding only an empty chunk, and
				// then again below after the Genre chunks are appended to it.
				p.Add(new Chunk("", fontText));
				document.Add(p);

				// Genre
				p.Add(new Chunk("Genre: ", fontItemTitle));
				p.Add(new Chunk(screenplay.Genre, fontText));
				p.SpacingBefore = -5f;
				p.Alignment = Element.ALIGN_LEFT;
				document.Add(p);
				p = null;
				// Pages
				p = new Paragraph();
				p.Add(new Chunk("Pages: ", fontItemTitle));
				p.Add(new Chunk(screenplay.PageCount.ToString(), fontText));
				// The negative spacing lifts the right-aligned page count 17pt onto the Genre
				// line, and the 8pt after leaves room before the rule.
				p.SpacingBefore = -17f;
				p.SpacingAfter = 8f;
				p.Alignment = Element.ALIGN_RIGHT;
				document.Add(p);
				p = null;

				document.Add(UNDERLINE);
				// LogLine
					if (myActionBarActivity.OwnsComplete)
					{
						document.Add(new Paragraph("Log Lines", fontSectionTitle));
						screenplay.LoadLoglines();
						foreach (Logline l in screenplay.Loglines)
						{
							Paragraph p1 = new Paragraph(l.LogLine, fontText);
							p1.SpacingAfter = 9f;
							document.Add(p1);
						}
						screenplay.Loglines.Clear();
					}
					else
					{
						document.Add(new Paragraph("Log Line", fontSectionTitle));
						Paragraph p1 = new Paragraph(screenplay.CurrentLogline.LogLine, fontText);
						p1.SpacingAfter = 9f;
						document.Add(p1);
					}
				document.Add(UNDERLINE);
				// Beats
				document.Add(new Paragraph("Beats", fontSectionTitle));
				// Beats print for every owner and are numbered from beatIndex + 1, so the third
				// beat reads "3: " followed by its title.
				screenplay.LoadBeats();
				foreach (Beat beat in screenplay.Beats)
				{
					String BeatTitle = utilityFunctions.BeatTitleForBeat(beat.BeatNumber, thisContext);
					Paragraph p1 = new Paragraph((beatIndex + 1) + ": " + BeatTitle, fontSectionObject);
					document.Add(p1);
					Paragraph p2 = new Paragraph(beat.Description, fontText);
					p2.SpacingAfter = 9;
					document.Add(p2);
					beatIndex++;

				}
				screenplay.Beats.Clear();
				document.Add(UNDERLINE);
				// Characters
				if (myActionBarActivity.OwnsComplete)
				{
					document.Add(new Paragraph("Characters", fontSectionTitle));
					screenplay.LoadCharacters();
					SortCharactersByName sortc = new SortCharactersByName();
					screenplay.Characters.Sort(sortc);
					foreach (Character cc in screenplay.Characters)
					{
						Paragraph p1 = new Paragraph(cc.CharacterName, fontSectionObject);
						document.Add(p1);
						// Gender and age each use -12pt spacing to return to the name's line, at
						// 250pt and 350pt left indents, forming three columns.
						p1 = new Paragraph(new Chunk("Gender: ", fontItemTitle));
						p1.Add(new Chunk(cc.Gender, fontText));
						p1.SpacingBefore = -12;
						p1.IndentationLeft = 250;
						document.Add(p1);
						p1 = new Paragraph(new Chunk("Age: ", fontItemTitle));
						p1.Add(new Chunk(cc.Age, fontText));
						p1.SpacingBefore = -12;
						p1.IndentationLeft = 350;
						document.Add(p1);
						if (cc.Description.Length > 0)
						{
							document.Add(new Paragraph(cc.Description, fontText));
						}
						if (cc.Notes.Length > 0)
						{
							document.Add(new Paragraph("Notes", fontItemTitle));
							document.Add(new Paragraph(cc.Notes, fontText));
						}
						if (cc.Wants.Length > 0)
						{
							document.Add(new Paragraph("Wants", fontItemTitle));
							document.Add(new Paragraph(cc.Wants, fontText));
						}
						if (cc.Needs.Length > 0)
						{
							document.Add(new Paragraph("Needs", fontItemTitle));
							document.Add(new Paragraph(cc.Needs, fontText));
						}
						// Each of the six fixing pairs gets its heading if either the item text or
						// its notes are non-empty; each part then prints only if it has text.
						if ((cc.NeedsFixing1.Length > 0) || (cc.NeedsFixing1Notes.Length > 0))
						{
							document.Add(new Paragraph("1st Thing that Needs Fixing", fontItemTitle));
							if (cc.NeedsFixing1.Length > 0)
							{
								document.Add(new Paragraph(cc.NeedsFixing1, fontText));
							}
							if (cc.NeedsFixing1Notes.Length > 0)
							{
								document.Add(new Paragraph("1st Thing that Needs Fixing - Notes", fontItemTitle));
								document.Add(new Paragraph(cc.NeedsFixing1Notes, fontText));
							}
						}
						if ((cc.NeedsFixing2.Length > 0) || (cc.NeedsFixing2Notes.Length > 0))
						{
							document.Add(new Paragraph("2nd Thing that Needs Fixing", fontItemTitle));
							if (cc.NeedsFixing2.Length > 0)
							{
								document.Add(new Paragraph(cc.NeedsFixing2, fontText));
							}
							if (cc.NeedsFixing2Notes.Length > 0)
							{
								document.Add(new Paragraph("2nd Thing that Needs Fixing - Notes", fontItemTitle));
								document.Add(new Paragraph(cc.NeedsFixing2Notes, fontText));
							}
						}
						if ((cc.NeedsFixing3.Length > 0) || (cc.NeedsFixing3Notes.Length > 0))
						{
							document.Add(new Paragraph("3rd Thing that Needs Fixing", fontItemTitle));
							if (cc.NeedsFixing3.Length > 0)
							{
								document.Add(new Paragraph(cc.NeedsFixing3, fontText));
							}
							if (cc.NeedsFixing3Notes.Length > 0)
							{
								document.Add(new Paragraph("3rd Thing that Needs Fixing - Notes", fontItemTitle));
								document.Add(new Paragraph(cc.NeedsFixing3Notes, fontText));
							}
						}
						if ((cc.NeedsFixing4.Length > 0) || (cc.NeedsFixing4Notes.Length > 0))
						{
							document.Add(new Paragraph("4th Thing that Needs Fixing", fontItemTitle));
							if (cc.NeedsFixing4.Length > 0)
							{
								document.Add(new Paragraph(cc.NeedsFixing4, fontText));
							}
							if (cc.NeedsFixing4Notes.Length > 0)
							{
								document.Add(new Paragraph("4th Thing that Needs Fixing - Notes", fontItemTitle));
								document.Add(new Paragraph(cc.NeedsFixing4Notes, fontText));
							}
						}
						if ((cc.NeedsFixing5.Length > 0) || (cc.NeedsFixing5Notes.Length > 0))
						{
							document.Add(new Paragraph("5th Thing that Needs Fixing", fontItemTitle));
							if (cc.NeedsFixing5.Length > 0)
							{
								document.Add(new Paragraph(cc.NeedsFixing5, fontText));
							}
							if (cc.NeedsFixing5Notes.Length > 0)
							{
								document.Add(new Paragraph("5th Thing that Needs Fixing - Notes", fontItemTitle));
								document.Add(new Paragraph(cc.NeedsFixing5Notes, fontText));
							}
						}
						if ((cc.NeedsFixing6.Length > 0) || (cc.NeedsFixing6Notes.Length > 0))
						{
							document.Add(new Paragraph("6th Thing that Needs Fixing", fontItemTitle));
							if (cc.NeedsFixing6.Length > 0)
							{
								document.Add(new Paragraph(cc.NeedsFixing6, fontText));
							}
							if (cc.NeedsFixing6Notes.Length > 0)
							{
								document.Add(new Paragraph("6th Thing that Needs Fixing - Notes", fontItemTitle));
								document.Add(new Paragraph(cc.NeedsFixing6Notes, fontText));
							}
						}
						// Each character's attachments are loaded, printed in the same padded
						// thumbnail style as scene card attachments, and then cleared.
						cc.LoadCharacterObjects();
						if (cc.CharacterObjects.Count > 0)
						{
							document.Add(new Paragraph("Attachments", fontItemTitle));
							foreach (CharacterObject co in cc.CharacterObjects)
							{
								AttachedObject ao = new AttachedObject();
								ao.InitWithID(co.AttachedObjectID, myActionBarActivity.db);
								Paragraph p3 = new Paragraph();
								Image image = Image.GetInstance(ao.GetThumbNailImageBytes());
								image.ScaleToFit(1000, 30);
								image.Border = Rectangle.LEFT_BORDER|Rectangle.RIGHT_BORDER|Rectangle.TOP_BORDER|Rectangle.BOTTOM_BORDER;
								image.BorderWidth = 10;
								image.BorderColor = iTextSharp.text.BaseColor.White;
								image.Alignment = Image.ALIGN_LEFT;
								document.Add(new Paragraph(ao.Title, fontItemTitle));
								document.Add(image);
								if (co.Description.Length > 0)
								{
									document.Add(new Paragraph(co.Description, fontText));
								}
							}
						}
						cc.CharacterObjects.Clear();
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					screenplay.Characters.Clear();
					document.Add(Chunk.Newline);
					document.Add(UNDERLINE);
					// Locations
					document.Add(new Paragraph("Locations", fontSectionTitle));
					screenplay.LoadSceneLocations();
					SortSceneLocationsByLocation sortSceneLocation = new SortSceneLocationsByLocation();
					screenplay.SceneLocations.Sort(sortSceneLocation);
					// Locations are sorted by location before printing.
					foreach (SceneLocation sl in screenplay.SceneLocations)
					{
						Paragraph p1 = new Paragraph(sl.Location, fontSectionObject);
						document.Add(p1);
						if (sl.Description.Length > 0)
						{
							document.Add(new Paragraph("Description", fontItemTitle));
							document.Add(new Paragraph(sl.Description, fontText));
						}
						if (sl.Notes.Length > 0)
						{
							document.Add(new Paragraph("Notes", fontItemTitle));
							document.Add(new Paragraph(sl.Notes, fontText));
						}
						sl.LoadSceneLocationObjects();
						if (sl.SceneLocationObjects.Count > 0)
						{
							document.Add(new Paragraph("Attachments", fontItemTitle));
							foreach (SceneLocationObject so in sl.SceneLocationObjects)
							{
								AttachedObject ao = new AttachedObject();
								ao.InitWithID(so.AttachedObjectID, myActionBarActivity.db);
								Paragraph p2 = new Paragraph();
								Image image = Image.GetInstance(ao.GetThumbNailImageBytes());
								image.ScaleToFit(1000, 30);
								image.Border = Rectangle.LEFT_BORDER|Rectangle.RIGHT_BORDER|Rectangle.TOP_BORDER|Rectangle.BOTTOM_BORDER;
								image.BorderWidth = 10;
								image.BorderColor = iTextSharp.text.BaseColor.White;
								image.Alignment = Image.ALIGN_LEFT;
								document.Add(new Paragraph(ao.Title, fontItemTitle));
								document.Add(image);
								if (so.Description.Length > 0)
								{
									document.Add(new Paragraph(so.Description, fontText));
								}
							}
						}
						sl.SceneLocationObjects.Clear();
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					// Set ups
					document.Add(new Paragraph("Set-ups", fontSectionTitle));
					screenplay.LoadSceneSetups();
					SortSceneSetupsBySceneCardID ss = new SortSceneSetupsBySceneCardID();
					screenplay.SceneSetups.Sort(ss);
					Boolean olss = false;
					// Only set-ups with a non-empty description are printed; olss records whether
					// any was printed.
					foreach (SceneSetup sss in screenplay.SceneSetups)
					{
						if (sss.Description.Length > 0)
						{
							olss = true;
							document.Add(new Paragraph("Set-up", fontSectionObject));
							document.Add(new Paragraph(sss.Description, fontText));
							if (sss.SceneCardID > 0)
							{
								SceneCard scss = new SceneCard();
								scss.InitWithID(sss.SceneCardID, myActionBarActivity.db);
								document.Add(new Paragraph(scss.Heading,fontItemTitle));
								if (scss.Description.Length > 0)
								{
									document.Add(new Paragraph(scss.Description,fontText));
								}
							}
							if (sss.ScenePayoffID > 0)
							{
								ScenePayoff spp = new ScenePayoff();
								spp.InitWithID(sss.ScenePayoffID, myActionBarActivity.db);
								document.Add(new Paragraph("Pay-off", fontItemTitle));
								document.Add(new Paragraph(spp.Description,fontText));
								if (spp.SceneCardID > 0)
								{
									SceneCard spscc = new SceneCard();
									spscc.InitWithID(spp.SceneCardID, myActionBarActivity.db);
									document.Add(new Paragraph(spscc.Heading, fontItemTitle));
									if (spscc.Description.Length > 0)
									{
										document.Add(new Paragraph(spscc.Description, fontText));
									}
								}
							}
							document.Add(Chunk.Newline);
							document.Add(UNDERLINE);
						}
					}
					// If no set-up was printed, this adds the newline and rule that would
					// otherwise have closed the section, so it still ends with a rule.
					if (!olss)
					{
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					screenplay.SceneSetups.Clear();
					// Payoffs
					document.Add(new Paragraph("Pay-offs", fontSectionTitle));
					screenplay.LoadScenePayoffs();
					SortScenePayoffsBySceneCardID sp = new SortScenePayoffsBySceneCardID();
					screenplay.ScenePayoffs.Sort(sp);
					Boolean olsp = false;
					// Unlike set-ups, every pay-off prints whatever its description, so olsp is
					// false only when the list is empty.
					foreach (ScenePayoff spp in screenplay.ScenePayoffs)
					{
						olsp = true;
						document.Add(new Paragraph("Pay-off", fontSectionObject));
						document.Add(new Paragraph(spp.Description, fontText));
						if (spp.SceneCardID > 0)
						{
							SceneCard spSc = new SceneCard();
							spSc.InitWithID(spp.SceneCardID, myActionBarActivity.db);
							document.Add(new Paragraph(spSc.Heading, fontItemTitle));
							if (spSc.Description.Length > 0)
							{
								document.Add(new Paragraph(spSc.Description, fontText));
							}
						}
						if (spp.SceneSetupID > 0)
						{
							SceneSetup spss = new SceneSetup();
							spss.InitWithID(spp.SceneSetupID, myActionBarActivity.db);
							document.Add(new Paragraph("Set-up", fontItemTitle));
							document.Add(new Paragraph(spss.Description, fontText));
							if (spss.SceneCardID > 0)
							{
								SceneCard spssc = new SceneCard();
								spssc.InitWithID(spss.SceneCardID, myActionBarActivity.db);
								document.Add(new Paragraph(spssc.Heading, fontItemTitle));
								if (spssc.Description.Length > 0)
								{
									document.Add(new Paragraph(spssc.Description, fontText));
								}
							}
						}
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					if (!olsp)
					{
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					screenplay.ScenePayoffs.Clear();
					// One comparer sorts both card groups below, so scene cards and litter box
					// cards follow the same order.
					SortSceneCardsByCurrentBeatLeftPercentage ss1 = new SortSceneCardsByCurrentBeatLeftPercentage();
					// Scene cards
					screenplay.LoadSceneCards(1);
					if (screenplay.SceneCards.Count > 0)
					{
						document.Add(new Paragraph("Scene Cards", fontSectionTitle));
						screenplay.SceneCards.Sort(ss1);
						foreach (SceneCard ssc in screenplay.SceneCards)
						{
							AddSceneCard(ssc);
						}
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					screenplay.SceneCards.Clear();
					// Litter Box
					screenplay.LoadSceneCards(2);
					if (screenplay.SceneCards.Count > 0)
					{
						document.Add(new Paragraph("Litter Box", fontSectionTitle));
						screenplay.SceneCards.Sort(ss1);
						foreach (SceneCard lbsc in screenplay.SceneCards)
						{
							AddSceneCard(lbsc);
						}
						// Here the clear sits inside the count check; when no litter box cards
						// load, the list is already empty.
						screenplay.SceneCards.Clear();
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					// Attachments
					screenplay.LoadAttachedObjects();
					if (screenplay.AttachedObjects.Count > 0)
					{
						document.Add(new Paragraph("Attachments", fontSectionTitle));
						foreach (AttachedObject ao in screenplay.AttachedObjects)
						{
							// Only a picture (ObjectType 1) is drawn; a shared file or an empty pick prints its text alone.
							if (ao.ObjectType == 1)
							{
								// The full image, not a thumbnail, is centered and fitted within
								// 400 by 300 points with its aspect ratio kept.
								Image img_ao = Image.GetInstance(ao.GetFullImageBytes());
								img_ao.Alignment = Image.ALIGN_CENTER;
								img_ao.ScaleToFit(400,300);
								document.Add(img_ao);
							}
							Paragraph p1 = new Paragraph(ao.Title, fontSectionObject);
							p1.Alignment = Element.ALIGN_CENTER;
							document.Add(p1);
							if (ao.Description.Length > 0)
							{
								p1 = new Paragraph(ao.Description, fontText);
								p1.Alignment = Element.ALIGN_CENTER;
								document.Add(p1);
							}

						}
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					screenplay.AttachedObjects.Clear();
					screenplay.LoadStickyNotes();
					// Notes
					if (screenplay.StickyNotes.Count > 0)
					{
						document.Add(new Paragraph("Notes", fontSectionTitle));
						foreach (StickyNote sn in screenplay.StickyNotes)
						{
							document.Add(new Paragraph(sn.Title, fontSectionObject));
							if (sn.TextNote.Length > 0)
							{
								document.Add(new Paragraph(sn.TextNote,fontText));
							}
						}
						document.Add(Chunk.Newline);
						document.Add(UNDERLINE);
					}
					screenplay.StickyNotes.Clear();
					// Greenlight Checklist
					document.Add(new Paragraph("Greenlight Checklist", fontSectionTitle));
					int section = 0;
					Paragraph pg = null;
					// Walks sections 0 through 18, or 19 sections. Sections 0 and 2 have one
					// question each, section 18 has five, and the other sixteen have three, giving
					// 2 + 5 + 48 = 55 questions.
					for (section = 0; section <= 18; section++)
					{
						document.Add(new Paragraph(_utilityFunctions.GreenlightSectionTitleForSection(section, thisContext), fontItemTitle));
						int qnum = 0;
						if ((section == 0) || (section == 2))
						{
							// GreenlightQuestionNumber turns a section and an index within it into
							// the number that screenplay.GreenlightQuestion looks up.
							qnum = _utilityFunctions.GreenlightQuestionNumber(section, 0);
							GreenlightChecklistQuestion cle = screenplay.GreenlightQuestion(qnum);
							pg = new Paragraph();
							// Only the exact answer "Y" counts as checked; any other value,
							// including lowercase, prints the question unchecked.
							if (cle.Answer == "Y")
							{
								// The checkmark asset is opened and scaled to 10x10 again for each
								// checked question; it goes in as an inline chunk ahead of the
								// text.
								Image checkImage = Image.GetInstance (thisContext.Assets.Open("Checkmark.png"));
								checkImage.ScaleToFit (10, 10);
								pg.Add(new Chunk(checkImage, 0, 0, false));
								pg.Add(new Chunk("  ", fontText));
								pg.Add(new Chunk(_utilityFunctions.GreenlightQuestion(section, 0, thisContext), fontText));
								pg.IndentationLeft = 20;
								document.Add(pg);
							}
							else
							{
								pg.Add(new Chunk("  ", fontText));
								pg.Add(new Chunk(_utilityFunctions.GreenlightQuestion(section, 0, thisContext), fontText));
								// Unchecked lines use a 30pt indent instead of 20, so their text
								// stays roughly in line with checked lines that carry the 10pt
								// image.
								pg.IndentationLeft = 30;
								document.Add(pg);
							}
						}
						else
						{
							// Indexes run from 0 to maxQuestion inclusive, giving three questions
							// normally and five in section 18.
							int maxQuestion = 2;
							if (section == 18)
							{
								maxQuestion = 4;
							}
							for (int questionNumber = 0; questionNumber <= maxQuestion; questionNumber++)
							{
								qnum = _utilityFunctions.GreenlightQuestionNumber(section,questionNumber);
								GreenlightChecklistQuestion gcq = screenplay.GreenlightQuestion(qnum);
								pg = new Paragraph();
								if (gcq.Answer == "Y")
								{
									Image checkImage = Image.GetInstance (thisContext.Assets.Open("Checkmark.png"));
									checkImage.ScaleToFit (10, 10);
									pg.Add(new Chunk(checkImage, 0, 0, false));
									pg.Add(new Chunk("  ", fontText));
									pg.Add(new Chunk(_utilityFunctions.GreenlightQuestion(section,questionNumber, thisContext), fontText));
									pg.IndentationLeft = 20;
									document.Add(pg);
								}
								else
								{
									pg.Add(new Chunk("  ", fontText));
									pg.Add(new Chunk(_utilityFunctions.GreenlightQuestion(section,questionNumber, thisContext), fontText));
									pg.IndentationLeft = 30;
									document.Add(pg);
								}
							}
						}
					}
				}
				// The result is set before the document is closed; TrySetResult keeps only the
				// first value set, so the catch below changes the result only if the failure comes
				// before this line.
				task.TrySetResult(true);
				document.Close();
			}
			catch (System.Exception ex)
			{
				task.TrySetResult(false);
 			}
			finally
			{
				// The writer is closed even after an exception, but the document is left to
				// Dispose if it is still open.
				if (writer != null)
				{
					writer.Close();
				}
			}
			// The task was completed synchronously above, so this await returns at once with true
			// or false.
			var result = await task.Task;
		    return result;
		}

		/// <summary>
		/// Adds a short report to the shared document: a centered title, the beats from getBeats
		/// numbered as "1 title", a rule, and the full image of the first attachment titled exactly
		/// "Sample Couple" if one exists. It never opens or closes the document and returns false
		/// if adding fails.
		/// </summary>
		public async Task<bool> WriteAttachments()
		{
			var task = new TaskCompletionSource<bool>();
			Int32 ctr = 0;
			String screenPlayTitle = screenplay.ScreenplayTitle;
			iTextSharp.text.Font fontTitle = iTextSharp.text.FontFactory.GetFont("Helvetica", 12, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
			iTextSharp.text.Font pageTitleFont = iTextSharp.text.FontFactory.GetFont("Helvetica", 10, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
			iTextSharp.text.Font fontBeatTitle = iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
			iTextSharp.text.Font fontBeatText = iTextSharp.text.FontFactory.GetFont("Helvetica", 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
			// Both loaders run outside the try and catch their own errors, so a database failure
			// leaves a short or empty list instead of throwing here.
			getBeats();
			GetAttachmentObjects();
			// This local separator has the same settings as the UNDERLINE field and hides it
			// within this method.
			LineSeparator UNDERLINE = new LineSeparator(1.0f, 100f, iTextSharp.text.BaseColor.Black, Element.ALIGN_CENTER, 2);
			try
			{
				Paragraph p = new Paragraph(screenPlayTitle,fontTitle);
				p.Alignment = Element.ALIGN_CENTER;
				document.Add(p);
				ctr= 0;
				foreach (Beat beat in Beats)
				{
					String BeatTitle = utilityFunctions.BeatTitleForBeat(beat.BeatNumber, thisContext);
					document.Add(new Paragraph((ctr + 1) + " " + BeatTitle, fontBeatTitle));
					Paragraph p1 = new Paragraph(beat.Description, fontBeatText);
					p1.SpacingAfter = 9;
					document.Add(p1);
					ctr++;
					
				}
				document.Add(UNDERLINE);

				// Matching is exact and case-sensitive; with several matches, the first in
				// attachment ID order is chosen.
				AttachedObject obobj = (from x in Attachements
				                        where x.Title == "Sample Couple"
				                        select x).FirstOrDefault();
				if (obobj != null)
				{
					Image img_obobj = Image.GetInstance(obobj.GetFullImageBytes());
					img_obobj.Alignment = Image.ALIGN_CENTER;
					img_obobj.ScaleToFit(400,300);
					document.Add(img_obobj);
					Paragraph p1 = new Paragraph("Sample Couple");
					p1.Alignment = Element.ALIGN_CENTER;
					document.Add(p1);
				}
				task.TrySetResult(true);
			}
			catch(System.Exception ex)
			{
				task.TrySetResult(false);
			}

			var result = await task.Task;
			return result;
		}

		/// <summary>
		/// Reads beat IDs in BeatNumber order and builds each Beat with its own InitWithID call,
		/// one further lookup per row. Results are appended to Beats. Any exception returns quietly
		/// and keeps the beats added so far, and the command is always disposed.
		/// </summary>
		public void getBeats()
		{
			string beatIDSql = "SELECT BeatID " +
				"FROM Beat ORDER BY BeatNumber";

			SqliteCommand beatCmd = new SqliteCommand (beatIDSql, myActionBarActivity.db);
			try
			{
				beatCmd.CommandType = CommandType.Text;
				SqliteDataReader indy = beatCmd.ExecuteReader ();
				while (indy.Read ()) {
					Beat bt = new Beat ();
					bt.InitWithID (Convert.ToInt32 (indy ["BeatID"]), myActionBarActivity.db);
					Beats.Add (bt);

				}
				indy.Close();
				indy.Dispose();
				return;
				
			} catch
			{
				return;
			} finally {
				beatCmd.Dispose();
			}
			
		}

		/// <summary>
		/// Loads every attachment in ascending ID order into Attachements by the same pattern as
		/// getBeats: one InitWithID per row, appending, and quietly returning on any error with the
		/// rows read so far.
		/// </summary>
		public void GetAttachmentObjects()
		{
			SqliteCommand cmd = new SqliteCommand ("SELECT AttachedObjectID FROM AttachedObject order by AttachedObjectID ",myActionBarActivity.db);
			
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader ind = cmd.ExecuteReader();
				while (ind.Read())
				{
					AttachedObject ao = new AttachedObject();
					ao.InitWithID(Convert.ToInt32(ind["AttachedObjectID"]),myActionBarActivity.db);
					Attachements.Add(ao);
				}
				ind.Close();
				ind.Dispose();
				return;
			}
			catch(Exception ex)
			{
				return;
			}
			finally
			{
				cmd.Dispose();
			}
		}



		/// <summary>
		/// Closes the document only if it is still open, for example after WritePDF threw before
		/// its own Close; the writer and the file stream are not touched here.
		/// </summary>
		public void Dispose ()
		{
			if (document.IsOpen ()) {
				document.Close ();
			}
		}
	}
}

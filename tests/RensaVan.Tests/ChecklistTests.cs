/*
 * Tests the greenlight checklist and the colour-code tabs, reading answers and colour rows from
 * the project file. Checklist rows are either headings or questions, and RowText tells them apart
 * by which TextView is visible. Colour-code tests drive the seek bars, save, edit and delete. They
 * also check that a new project copies its colour codes from the master file.
 */
using System;
using System.Linq;
using Android.Widget;
using Mono.Data.Sqlite;
using Xunit;

namespace RensaVan.Tests
{
	/// <summary>The greenlight checklist (tab 10) and the colour codes (tab 11), behind the gate.</summary>
	public class ChecklistTests : PhoneTest
	{
		static string Answer (int questionNumber)
		{
			// The question number is an int, so concatenating it into the SQL text is enough.
			return (string)Scalar ("SELECT Answer FROM GreenlightChecklistQuestion WHERE QuestionNumber = " + questionNumber);
		}

		static string RowText (ListView list, int row, int id)
		{
			var v = (TextView)list.GetChildAt (row).FindViewById (id);
			// Returns null for a hidden TextView; a row shows either its heading or its question.
			return v.Visibility == Android.Views.ViewStates.Visible ? v.Text : null;
		}

		[Fact]
		public void ChecklistShowsHeadingsAndQuestionsAndATapTogglesTheAnswerInTheFile ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (10);
			var list = phone.Find<ListView> ("lvChecklist");
			Assert.Equal (74, list.ChildCount);
			// 74 rows with 19 headings leave 55 questions, so the last row, 73, is question number
			// 55.
			var headings = Enumerable.Range (0, 74).Count (i => RowText (list, i, Resource.Id.txtGreenlightHeading) != null);
			Assert.Equal (19, headings);
			Assert.Equal ("Section 1 Title", RowText (list, 0, Resource.Id.txtGreenlightHeading));
			Assert.Equal ("Section 1 Question 1", RowText (list, 1, Resource.Id.txtQuestion));
			Assert.Equal ("Section 1 Question 61", RowText (list, 73, Resource.Id.txtQuestion));
			Assert.DoesNotContain ("imgCheckmark", phone.Screen ());

			phone.Item ("lvChecklist", 1);
			phone.Item ("lvChecklist", 73);
			Assert.Equal ("Y", Answer (1));
			Assert.Equal ("Y", Answer (55));
			Assert.Equal (2, phone.Screen ().Split ('\n').Count (l => l.Contains ("ImageView imgCheckmark")));
			phone.Item ("lvChecklist", 1);
			Assert.Equal ("N", Answer (1));
			Assert.Equal (1, phone.Screen ().Split ('\n').Count (l => l.Contains ("ImageView imgCheckmark")));
		}

		[Fact]
		public void ATapOnASectionHeadingTogglesNoQuestion ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (10);
			// Rows 0 and 68 are headings; tapping them must leave every answer 'N' and show no
			// checkmark.
			foreach (var heading in new [] { 0, 68 }) {
				phone.Item ("lvChecklist", heading);
				Assert.Equal (0L, Scalar ("SELECT COUNT(*) FROM GreenlightChecklistQuestion WHERE Answer <> 'N'"));
				Assert.DoesNotContain ("imgCheckmark", phone.Screen ());
			}
		}

		[Fact]
		public void AddAColourCodeThenEditItsNameAndChannelsWithThePreviewAndSave ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (11);
			Assert.Contains ("TextView lblColor \"\" bg=#FFFF0000", phone.Screen ());
			Assert.Equal ("Major Turns", phone.Text ("txtColorName"));

			phone.Tap ("cmdAddColorCode");
			Assert.False (phone.Shows ("cmdSave"));
			phone.Type ("tfTitle", "Flashback");
			// The preview colour is ARGB: alpha 128 is 80, red 16 is 10, green 200 is C8 and blue
			// 255 is FF, giving #8010C8FF.
			phone.Seek ("sb1Red", 16);
			phone.Seek ("sb1Green", 200);
			phone.Seek ("sb1Blue", 255);
			phone.Seek ("sb1Alpha", 128);
			Assert.Contains ("bg=#8010C8FF", phone.Screen ());
			phone.Tap ("cmdSave");

			Assert.Null (phone.Dialog);
			var list = phone.Find<ListView> ("colorCodesList");
			Assert.Equal (2, list.ChildCount);
			Assert.Equal ("Flashback", RowText (list, 1, Resource.Id.txtColorName));
			Assert.Contains ("bg=#8010C8FF", phone.Screen ());
			Assert.Equal ("Flashback 16 200 255 128", Scalar ("SELECT Description||' '||RedValue||' '||GreenValue||' '||BlueValue||' '||AlphaValue FROM ColorCode WHERE ColorCodeID = 2"));

			phone.Item ("colorCodesList", 1);
			Assert.Equal ("128/255", ((SeekBar)phone.Find ("sb1Alpha")).Describe ());
			phone.Type ("tfTitle", "Memories");
			phone.Tap ("cmdSave");
			Assert.Equal ("Memories", Scalar ("SELECT Description FROM ColorCode WHERE ColorCodeID = 2"));
		}

		[Fact]
		public void DeleteOnLongPressIsRefusedForMajorTurnsAndForACodeThatACardUses ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Tab (11);
			phone.LongItem ("colorCodesList", 0);
			Assert.Equal ("Can't delete the Major Turns color code.", phone.Toasts.Last ());
			phone.Tap ("cmdAddColorCode");
			phone.Tap ("cmdClose");

			// The card is written through the activity's own connection, so the app sees a card
			// using colour code 2.
			var db = ((ProjectActionBarActivity)phone.Activity).db;
			var card = new SceneCard { ColorLegend3ID = 2 };
			card.InsertIntoDatabase (db);
			phone.LongItem ("colorCodesList", 1);
			Assert.Equal ("This color code is being used in one or more scene cards so it can't be deleted.", phone.Toasts.Last ());
			Assert.Null (phone.Dialog);

			// Once no card uses the code, a long press asks for confirmation, and "Yes" removes
			// it.
			card.ColorLegend3ID = 0;
			card.Save ();
			phone.LongItem ("colorCodesList", 1);
			phone.PressDialog ("Yes");
			Assert.Equal (1, phone.Find<ListView> ("colorCodesList").ChildCount);
			Assert.Equal (1L, Scalar ("SELECT COUNT(*) FROM ColorCode"));
		}

		[Fact]
		public void ANewProjectKeepsTheMasterFilesColourCodeIdsAndAlpha ()
		{
			var phone = StartPhone ();
			// A code with ID 7 and alpha 90 is added to the master file before the project is
			// created, so the new project must keep both values.
			using (var master = new SqliteConnection ("Data Source=" + System.IO.Path.Combine (Home, "STCMasterFile.stcmf"))) {
				master.Open ();
				using (var cmd = new SqliteCommand ("INSERT INTO ColorCode (ColorCodeID, Description, RedValue, GreenValue, BlueValue, AlphaValue) VALUES (7, 'Night', 0, 0, 128, 90)", master))
					cmd.ExecuteNonQuery ();
			}
			phone.Tap ("cmdAddProject");
			phone.Type ("ProjectNameTextBox", "My Script");
			phone.Tap ("SaveButton");
			Assert.Equal ("Night 90", Scalar ("SELECT Description||' '||AlphaValue FROM ColorCode WHERE ColorCodeID = 7"));
		}
	}
}

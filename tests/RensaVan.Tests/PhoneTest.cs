using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Device;
using Mono.Data.Sqlite;
using Xamarin.InAppBilling;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace RensaVan.Tests
{
	/// <summary>Starts the phone on an emptied Personal folder of the tests' own.</summary>
	public abstract class PhoneTest
	{
		protected const string Pager = "214322";	// the id that the tabs' pagers get in code

		protected static string Home { get { return Environment.GetFolderPath (Environment.SpecialFolder.Personal); } }

		protected static Phone StartPhone (bool owned = false)
		{
			if (!Home.Contains ("rensavan-tests"))
				throw new InvalidOperationException ("The tests run with HOME set by test.runsettings, not " + Home);
			if (Directory.Exists (Home)) Directory.Delete (Home, true);
			Directory.CreateDirectory (Home);
			InAppBillingServiceConnection.SetOwnedForTest (ProjectsListActivity.CompleteProductId, owned);
			return Phone.Start ();
		}

		/// <summary>Adds a project through the app and opens it.</summary>
		protected static Phone OpenNewProject (string name = "My Script", bool owned = false)
		{
			var phone = StartPhone (owned);
			phone.Tap ("cmdAddProject");
			phone.Type ("ProjectNameTextBox", name);
			phone.Tap ("SaveButton");
			phone.Item ("lstProjects", 0);
			return phone;
		}

		/// <summary>An owned project with logline, genre and the 15 beats ("Beat text N"), as the board needs, on the Board tab.</summary>
		protected static Phone OpenReadyBoard ()
		{
			var phone = OpenNewProject (owned: true);
			phone.Type ("tfLogline", "A man must fight.");
			phone.Select ("cmbGenre", 2);
			phone.Tab (1);
			for (int i = 0; i < 15; i++) {
				phone.Page (Pager, i);
				phone.Type ("tfBeat", "Beat text " + (i + 1));
			}
			phone.Tab (2);
			return phone;
		}

		/// <summary>The board seeded from the beats alone: 15 cards, SceneCardID 1 to 15 in beat order.</summary>
		protected static Phone OpenBoard ()
		{
			var phone = OpenReadyBoard ();
			phone.Tap ("cmdOptionalProceed");
			return phone;
		}

		/// <summary>A small real picture, as the camera, the gallery or another app hands it over.</summary>
		protected static string Picture (string name, ImageFormat format, int width = 40, int height = 30)
		{
			var path = Path.Combine (Home, name);
			using (var bmp = new Bitmap (width, height, PixelFormat.Format24bppRgb)) {
				using (var g = Graphics.FromImage (bmp)) g.Clear (System.Drawing.Color.Red);
				bmp.Save (path, format);
			}
			return path;
		}

		/// <summary>A small file that is not a picture, as another app shares it.</summary>
		protected static string Pdf ()
		{
			var path = Path.Combine (Home, "notes.pdf");
			File.WriteAllText (path, "%PDF-1.4\n%%EOF\n");
			return path;
		}

		protected static string ProjectFile (string name = "My Script") { return Path.Combine (Home, name + ".stcsf"); }

		protected static object Scalar (string sql, string name = "My Script")
		{
			using (var db = new SqliteConnection ("Data Source=" + ProjectFile (name))) {
				db.Open ();
				using (var cmd = new SqliteCommand (sql, db))
					return cmd.ExecuteScalar ();
			}
		}
	}
}

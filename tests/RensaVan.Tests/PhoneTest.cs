using System;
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

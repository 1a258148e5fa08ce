/*
 * Lists the *.stcsf project databases in the Personal folder, sorted by full path, and opens the
 * tapped one in ProjectActionBarActivity. OnCreate copies the master file out of the assets when
 * it is missing, starts a billing connection whose callback sets ownsComplete, and wires up the
 * list and the add button. OnResume then refills the shared projects list from disk, so a project
 * added in ActivityAddProject shows on return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Mono.Data.Sqlite;
using Xamarin.InAppBilling;

namespace RensaVan
{
	/// <summary>
	/// The start: lists the projects (*.stcsf) in the Personal folder and opens one in
	/// ProjectActionBarActivity, passing whether the complete edition is owned.
	/// </summary>
	[Activity (Label = "RensaVan", MainLauncher = true, Icon = "@drawable/Icon72")]
	public class ProjectsListActivity : Activity
	{
		public const string CompleteProductId = "complete";

		List<Project> projects = new List<Project> ();
		ProjectsListAdapter projectsListAdapter;
		bool ownsComplete = false;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.ProjectsList);

			// PopulateDefaultsToFile reads the master file from the Personal folder.
			string folder = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
			string masterFile = Path.Combine (folder, "STCMasterFile.stcmf");
			// The asset is copied only when no master file exists, so a copy already in the
			// Personal folder is never replaced.
			if (!File.Exists (masterFile))
			{
				using (Stream source = Assets.Open ("STCMasterFile.stcmf"))
				using (Stream target = OpenFileOutput ("STCMasterFile.stcmf", FileCreationMode.Private))
				{
					source.CopyTo (target);
				}
			}

			// ownsComplete stays false until OnConnected runs, so a project opened before the
			// connection finishes is passed false.
			var billing = new InAppBillingServiceConnection (this, "");
			billing.OnConnected += () => {
				ownsComplete = billing.BillingHandler.GetPurchases (ItemType.Product).Any (p => p.ProductId == CompleteProductId);
			};
			billing.Connect ();

			projectsListAdapter = new ProjectsListAdapter (this, projects);
			var lstProjects = FindViewById<ListView> (Resource.Id.lstProjects);
			lstProjects.Adapter = projectsListAdapter;
			lstProjects.ItemClick += (sender, e) => {
				var intent = new Intent (this, typeof(ProjectActionBarActivity));
				// The row position indexes projects, which LoadProjects fills in the order the
				// adapter shows.
				intent.PutExtra ("ProjectFileName", projectsListAdapter.GetItemAtPostion (e.Position).FileName);
				intent.PutExtra ("OwnsComplete", ownsComplete);
				StartActivity (intent);
			};

			FindViewById<Button> (Resource.Id.cmdAddProject).Click += (sender, e) => {
				StartActivity (new Intent (this, typeof(ActivityAddProject)));
			};
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			LoadProjects ();
		}

		void LoadProjects ()
		{
			// Clearing first keeps each OnResume from adding every project a second time.
			projects.Clear ();
			string folder = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
			foreach (string file in Directory.GetFiles (folder, "*.stcsf").OrderBy (f => f))
			{
				var project = new Project { FileName = file };
				// Each file is opened as a SQLite database only long enough to read its title and
				// progress stage, and the using block closes it before the next file.
				using (var db = new SqliteConnection ("Data Source=" + file))
				{
					db.Open ();
					Screenplay screenplay = new Screenplay ();
					screenplay.InitWithDatabase (db);
					project.ScreenplayTitle = screenplay.ScreenplayTitle;
					project.ProgressStage = screenplay.ProgressStage;
				}
				projects.Add (project);
			}
			projectsListAdapter.NotifyDataSetChanged ();
		}
	}
}

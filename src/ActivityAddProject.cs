/*
 * Provides the screen for creating a new project file. Saving rejects an empty name, adds the
 * ".stcsf" extension and stops if that file already exists. It then copies the bundled
 * RensaVanStory.db asset into private app storage under the new name, hands the result to
 * UtilityFunctions together with the master file path, and opens the projects list. Cancel opens
 * the projects list without creating anything.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;

namespace RensaVan
{
    [Activity(Label = "Add Project")]
    public class ActivityAddProject : Activity
    {
        /// <summary>
        /// Created in OnCreate and used only after a successful save.
        /// </summary>
        private UtilityFunctions _utilityFunctions;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.AddProject);
            _utilityFunctions = new UtilityFunctions();

            var saveButton = FindViewById<Button>(Resource.Id.SaveButton);
            var cancelButton = FindViewById<Button>(Resource.Id.CancelButton);

            saveButton.Click += saveButton_Click;
            cancelButton.Click += cancelButton_Click;
        }

        /// <summary>
        /// Starting the list screen and then calling Finish keeps this screen out of the back
        /// stack.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            var intent = new Intent();
            intent.SetClass(this, typeof(ProjectsListActivity));
            StartActivity(intent);
            Finish();
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            var projectName = FindViewById<EditText>(Resource.Id.ProjectNameTextBox);

            if (projectName.Text.Length == 0)
            {
                Toast.MakeText(this, "Please enter a name for the file.", ToastLength.Short).Show();                
                return;
            }

            //Set up directory where files will be saved
            var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string newProjectName = projectName.Text;
            // The check is case-sensitive, so "Draft" becomes "Draft.stcsf", "Draft.stcsf" stays
            // as it is, and "Draft.STCSF" becomes "Draft.STCSF.stcsf".
            if (!newProjectName.EndsWith(".stcsf"))
            {
                newProjectName = newProjectName + ".stcsf";
            }
            string path = System.IO.Path.Combine(folder, newProjectName);

            //Does this file already exist?
            try
            {
                // Returning here is what stops the Private-mode write below from overwriting an
                // existing project.
                if (File.Exists(path))
                {
                    Toast.MakeText(this, "A file with this name already exists.", ToastLength.Short).Show();
                    return;
                }
            }
            catch (Exception ee)
            {
                Toast.MakeText(this, "Unable to check for file with this name due to: " + ee.Message, ToastLength.Short).Show();
                return;
            }

            //Create new project file
            try
            {
                using (Stream source = this.Assets.Open("RensaVanStory.db"))
                {
                    using (Stream target = this.OpenFileOutput(newProjectName, FileCreationMode.Private))
                    {
                        source.CopyTo(target);
                    }
                }
            }
            catch (Exception ee)
            {
                Toast.MakeText(this, "Unable to create the new project file due to: " + ee.Message, ToastLength.Short).Show();
                return;
            }

            // This runs only when the copy succeeded, because each failure above returns early.
            _utilityFunctions.PopulateDefaultsToFile(Path.Combine(folder, "STCMasterFile.stcmf"), path);

            //Back to projects screen
            var intent = new Intent();
            intent.SetClass(this, typeof(ProjectsListActivity));
            StartActivity(intent);
            Finish();
        }
    }
}

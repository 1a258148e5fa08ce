/*
 * Shows and edits one screenplay's title, page count, genre and loglines, and saves each change
 * through Screenplay and Logline objects over the host activity's SQLite connection. OnCreateView
 * wires every control, opens that connection if it is closed, loads the screenplay and every
 * Logline row into the shared loglines list, and takes the entry with CurrentLoglineFlag == 1 as
 * currentLogline. Text fields save only when they lose focus, so handlers that act on the project
 * first move focus to lblTitle to trigger those saves. Adding, deleting or picking a logline moves
 * the current flag to that entry. viewMode switches between the single text field and the list.
 * Report sharing builds a PDF on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.App;
using Android.Net;

using Mono.Data.Sqlite;
using Java.IO;
using System.Threading;
using System.Runtime.CompilerServices;

namespace RensaVan
{
    public class TitleLoglineFragment : Android.Support.V4.App.Fragment
    {
		/// <summary>
		/// Context of the container view, used for dialogs, intents and toasts.
		/// </summary>
		private Context thisContext;
		private SqliteConnection db;
		private ProjectActionBarActivity myActionBarActivity;
		private Screenplay screenplay;
		/// <summary>
		/// The same list instance is handed to LoglinesListAdapter, so Add and Remove here show up
		/// in the list after NotifyDataSetChanged.
		/// </summary>
		List<Logline> loglines = new List<Logline>();
		/// <summary>
		/// The logline shown in tfLogline; tfLogline_FocusChange writes edits back to it.
		/// </summary>
		Logline currentLogline;

		private RelativeLayout rlTitleLoglineCard;
		private RelativeLayout rlToolbar;
		private ImageButton cmdTitleAdvice;
		private TextView lblTitle;
		private EditText tfTitle;
		private ImageButton cmdLoglineAdvice;
		private EditText tfLogline;
		private ImageButton cmdLoglines;
		private EditText tfPages;
		private ImageButton cmdShareReport;
		private ImageButton cmdToCloud;
		private ImageButton cmdShareFile;
		private ImageButton cmdShareScript;
		private ImageButton cmdDeleteProject;
		private ImageButton cmdGenreAdvice;
		private Spinner cmbGenre;
		private ImageButton cmdAddLogline;
		private ImageButton cmdDeleteLogline;
		private ListView lstLoglines;
		private LoglinesListAdapter loglinesListAdapter ;
		private TextView lblPreparingReport ;

		private int viewMode = 0;  // 0 = single logline view, 1 - list of loglines

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
			// container must be non-null here, since its Context is read straight away.
			thisContext = container.Context;

			View view = inflater.Inflate(Resource.Layout.fragment_Title_Logline, container, false);

			rlTitleLoglineCard = view.FindViewById<RelativeLayout>(Resource.Id.rlTitleLoglineCard);
			rlToolbar = view.FindViewById<RelativeLayout>(Resource.Id.rlToolbar);

			cmdGenreAdvice = view.FindViewById<ImageButton> (Resource.Id.cmdGenreAdvice);
			cmdGenreAdvice.Click += new EventHandler (cmdGenreAdvice_Click);
			cmbGenre = view.FindViewById<Spinner> (Resource.Id.cmbGenre);
			cmbGenre.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(cmbGenre_ItemSelected);
			var adapter = ArrayAdapter.CreateFromResource(container.Context, Resource.Array.GenreListArray,Resource.Layout.spinner_item);
			adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
			cmbGenre.Adapter = adapter;

			cmdTitleAdvice = view.FindViewById<ImageButton> (Resource.Id.cmdTitleAdvice);
			cmdTitleAdvice.Click += new EventHandler (cmdTitleAdvice_Click);
			tfTitle = view.FindViewById<EditText> (Resource.Id.tfTitle);
			tfTitle.FocusChange += new EventHandler<View.FocusChangeEventArgs>(tfTitle_FocusChange);
			lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);

			tfPages = view.FindViewById<EditText> (Resource.Id.tfPages);
			tfPages.FocusChange += new EventHandler<View.FocusChangeEventArgs>(tfPages_FocusChange);

			cmdAddLogline = view.FindViewById<ImageButton> (Resource.Id.cmdAddLogline);
			cmdAddLogline.Click += new EventHandler (cmdAddLogline_Click);

			cmdDeleteLogline = view.FindViewById<ImageButton> (Resource.Id.cmdDeleteLogline);
			cmdDeleteLogline.Click += new EventHandler (cmdDeleteLogline_Click);

			cmdDeleteProject = view.FindViewById<ImageButton> (Resource.Id.cmdDeleteProject);
            cmdDeleteProject.Click += new EventHandler(CmdDeleteProject_Click);

			cmdLoglineAdvice = view.FindViewById<ImageButton> (Resource.Id.cmdLoglineAdvice);
			cmdLoglineAdvice.Click += new EventHandler (cmdLoglineAdvice_Click);

			tfLogline = view.FindViewById<EditText> (Resource.Id.tfLogline);
			tfLogline.FocusChange += new EventHandler<View.FocusChangeEventArgs>(tfLogline_FocusChange);

			cmdLoglines = view.FindViewById<ImageButton> (Resource.Id.cmdLoglines);
			cmdLoglines.Click += new EventHandler (cmdLoglines_Click);

			cmdShareReport = view.FindViewById<ImageButton> (Resource.Id.cmdSharePdf);
			cmdShareReport.Click += new EventHandler (cmdShareReport_Click);

			cmdToCloud = view.FindViewById<ImageButton> (Resource.Id.cmdToCloud);
            cmdToCloud.Visibility = ViewStates.Gone;

			cmdShareFile = view.FindViewById<ImageButton> (Resource.Id.cmdShareFile);
			cmdShareFile.Click += new EventHandler (cmdShareFile_Click);

			lstLoglines = view.FindViewById<ListView> (Resource.Id.lstLoglines);
            lstLoglines.Visibility = ViewStates.Gone;

			lblPreparingReport = view.FindViewById<TextView> (Resource.Id.lblSharingReport);
            lblPreparingReport.Visibility = ViewStates.Gone;

			// The fragment has to be hosted by a ProjectActionBarActivity, whose db and fileName
			// are used by every database and file handler below.
			myActionBarActivity = (ProjectActionBarActivity)Activity;
			// Screenplay and RefreshLoglines query the connection at once, so it is opened first
			// if closed.
			if (myActionBarActivity.db.State == System.Data.ConnectionState.Closed) {
				myActionBarActivity.db.Open();
			}

			screenplay = new Screenplay ();
			screenplay.InitWithDatabase (myActionBarActivity.db);

			loglinesListAdapter = new LoglinesListAdapter (myActionBarActivity, loglines, screenplay);
			lstLoglines.Adapter = loglinesListAdapter;
			lstLoglines.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs> (lstLoglines_ItemClick);

			// Must run before the search for the flagged logline and before currentLogline.LogLine
			// is read below.
			RefreshLoglines ();

			// hide the delete button if we just have one logline
			if (loglines.Count <= 1) {
				cmdDeleteLogline.Visibility = ViewStates.Gone;
			}

			// establish the current logline
			foreach (Logline l in loglines) {
				if (l.CurrentLoglineFlag == 1) {
					currentLogline = l;
					break;
				};
			}

			tfTitle.Text = screenplay.ScreenplayTitle;
			tfPages.Text = screenplay.PageCount.ToString ();
			tfLogline.Text = currentLogline.LogLine;
            cmbGenre.SetSelection(screenplay.GenreIndex);


            return view;
		}
        private void CmdDeleteProject_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(thisContext);
            builder.SetTitle("Delete this project?");
            builder.SetNegativeButton("No", CancelClicked);
            builder.SetPositiveButton("Yes", delegate
            {
                // The connection is closed before its database file is deleted.
                myActionBarActivity.db.Close();
                System.IO.File.Delete(myActionBarActivity.fileName);
                // ClearTop brings the existing projects list forward and closes this project above it.
                var intent = new Intent(thisContext, typeof(ProjectsListActivity)).SetFlags(ActivityFlags.ClearTop);
                StartActivity(intent);

            });
            builder.Show();
        }

        /// <summary>
        /// Copies the project file, named after the connection's DataSource plus ".stcsf", from the
        /// personal folder to the external storage root and offers that copy to a share chooser.
        /// Any exception during the copy or launch is swallowed, so nothing is shared.
        /// </summary>
        private void cmdShareFile_Click( object sender, EventArgs e) {
			// Clear focus
			lblTitle.RequestFocus();
			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfTitle.WindowToken, 0);

			Intent sharingIntent = new Intent(Intent.ActionSend);
			sharingIntent.SetType("application/stcsf");

			String root = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
			String folder = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal);
			String filename = myActionBarActivity.db.DataSource + ".stcsf";

			try
			 
			{
				// The whole source file is read into memory, then written to the external copy
				// with FileMode.Create, so an older copy of the same name is overwritten.
				using (Stream input = new MemoryStream (System.IO.File.ReadAllBytes (System.IO.Path.Combine (folder, filename)))) {
					using (Stream output = new FileStream (System.IO.Path.Combine (root, filename), FileMode.Create)) {
						input.CopyTo (output);
						Java.IO.File file = new Java.IO.File (System.IO.Path.Combine (root, filename));
						sharingIntent.PutExtra (Intent.ExtraStream, Android.Net.Uri.FromFile (file));
						StartActivityForResult (Intent.CreateChooser (sharingIntent, "Share File"), 1);
					}
				}

			} catch (Exception) {
			}
		}

		/// <summary>
		/// Asks for confirmation, then deletes the flagged logline from the database and the list
		/// and makes the first remaining entry current.
		/// </summary>
		private void cmdDeleteLogline_Click (object sender, EventArgs e) {
			// Clear focus
			lblTitle.RequestFocus();
			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfTitle.WindowToken, 0);

			AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
			builder.SetTitle ("Delete this logline?");
			builder.SetNegativeButton ("No", CancelClicked);
			builder.SetPositiveButton ("Yes", delegate {

				// delete the current logline
				foreach(Logline l in loglines) {
					if (l.CurrentLoglineFlag == 1) {
						l.Delete ();
						// Removing while enumerating is allowed only because the loop breaks
						// straight after, before the enumerator moves on.
						loglines.Remove (l);
						break;
					};
				}
				// set the first entry in the loglines list to currentLogline
				Logline firstLogline = loglines [0];
				firstLogline.CurrentLoglineFlag = 1;
				firstLogline.Save ();
				tfLogline.Text = firstLogline.LogLine;

				currentLogline = firstLogline;

				// hide the delete button if we just have one logline
				if (loglines.Count <= 1) {
					cmdDeleteLogline.Visibility = ViewStates.Gone;
				}
					
			});

			builder.Show ();
		}

		/// <summary>
		/// Offers logline styles and inserts a new logline as the current one. eargs.Which is the
		/// index of the chosen item: 0 leaves the text at whatever Logline starts with, 1 and 2
		/// fill it from a template string. For example, picking the second item (Which 1) loads
		/// RequestorLogline into both the object and tfLogline.
		/// </summary>
		private void cmdAddLogline_Click (object sender, EventArgs e) {
			// Clear focus
			lblTitle.RequestFocus();
			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfTitle.WindowToken, 0);

			// ask the user what type of logline
			AlertDialog.Builder builder = new AlertDialog.Builder (thisContext);
			builder.SetTitle ("Select Logline Style");
			var items = Resources.GetStringArray (Resource.Array.LoglineStyleList);
			builder.SetNegativeButton ("Cancel", CancelClicked);
			builder.SetItems (items, delegate(object o, DialogClickEventArgs eargs) {
				// clear the current bit in any current logline objects
				ClearCurrentLogline ();

				// create a new logline
				Logline logline = new Logline ();
				switch (eargs.Which) {
				case 1:
					logline.LogLine = Resources.GetString (Resource.String.RequestorLogline);
					break;
				case 2:
					logline.LogLine = Resources.GetString (Resource.String.RecessiveLogline);
					break;
				case 0: // Custom logline
					// nothing to be done
					break;
				default:
					break;
				}
				tfLogline.Text = logline.LogLine;

				logline.CurrentLoglineFlag = 1;
				logline.ScreenplayID = screenplay.ScreenplayID;
				// Inserted before being added to the list, with ScreenplayID set first so the row
				// is linked to this screenplay.
				logline.InsertIntoDatabase (myActionBarActivity.db);
				loglines.Add (logline);

				currentLogline = logline;

				// If the list view is showing, the toggle returns to the text field so the new
				// logline can be edited.
				if (viewMode == 1) {
					// Toggle back to single logline view
					cmdLoglines_Click (null, null);
				};
			});
			builder.Show ();

		}

		/// <summary>
		/// Clears and saves only the first flagged entry it finds, then stops.
		/// </summary>
		private void ClearCurrentLogline() {
			foreach(Logline l in loglines) {
				if (l.CurrentLoglineFlag == 1) {
					l.CurrentLoglineFlag = 0;
					l.Save ();
					break;
				}
			}
		}

		private void CancelClicked(object sender, DialogClickEventArgs e) {
			// The sender of a dialog button click is the dialog itself.
			Dialog diag = (Dialog)sender;
			diag.Dismiss ();
		}
		private void ListClicked(object sender, DialogClickEventArgs e) {
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();

		}

		/// <summary>
		/// Toggles viewMode: 0 hides the text field and shows the list; 1 does the reverse and
		/// shows the delete button again only when there is more than one logline. Other handlers
		/// call it with null arguments, which it never reads.
		/// </summary>
		private void cmdLoglines_Click(object sender, EventArgs e) {
			// Clear focus
			lblTitle.RequestFocus();
			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfTitle.WindowToken, 0);

			switch (viewMode) {
			case 0:
				// currently only one logline view

				viewMode = 1;
				tfLogline.Visibility = ViewStates.Gone;
				lstLoglines.Visibility = ViewStates.Visible;
                cmdLoglines.SetImageResource(Resource.Drawable.SwitchUp);

				// Refreshes the list so entries added or edited since it was last shown appear.
				loglinesListAdapter.NotifyDataSetChanged ();

				// hide the delete button while the list is shown
				cmdDeleteLogline.Visibility = ViewStates.Gone;
				break;
			case 1:
				// Currently in list of loglines view

				viewMode = 0;
				lstLoglines.Visibility = ViewStates.Gone;
				tfLogline.Visibility = ViewStates.Visible;

				if (loglines.Count > 1) {
					cmdDeleteLogline.Visibility = ViewStates.Visible;
				};
                cmdLoglines.SetImageResource(Resource.Drawable.SwitchDown);

            break;
			default:
				break;
			};
		}

		private void cmdGenreAdvice_Click(object sender, EventArgs e) {
			// Builds the advice topic key: "Unknown" maps to GENREUNKNOWNPOPUP, any other genre
			// has its spaces removed and is upper-cased, so "Buddy Love" gives "GENREBUDDYLOVE".
			string genre =  screenplay.Genre;
			string topic;
			if (String.Compare (genre, "Unknown") == 0) {
				topic = "GENREUNKNOWNPOPUP";
			} else {
				topic = "GENRE" + genre.Replace (" ", "").ToUpper ();
			}	

			Intent workspaceIntent = new Intent(thisContext, typeof(CatAdvice));
			workspaceIntent.PutExtra ("Topic", topic);
			StartActivity (workspaceIntent);
		}

		private void cmdLoglineAdvice_Click(object sender, EventArgs e) {
			Intent workspaceIntent = new Intent(thisContext, typeof(CatAdvice));
			workspaceIntent.PutExtra ("Topic", "LOGLINE");
			StartActivity (workspaceIntent);
		}

		private void cmdTitleAdvice_Click(object sender, EventArgs e) {
			Intent workspaceIntent = new Intent(thisContext, typeof(CatAdvice));
			workspaceIntent.PutExtra ("Topic", "TITLE");
			StartActivity (workspaceIntent);
		}

		/// <summary>
		/// On losing focus, saves the title and updates progress only when the text differs from
		/// the stored title.
		/// </summary>
		private void tfTitle_FocusChange(object sender, View.FocusChangeEventArgs e) {
			if (!e.HasFocus) {
				if (String.Compare (screenplay.ScreenplayTitle, tfTitle.Text) == 0) {
					// No need to save
					return;
				}

				screenplay.ScreenplayTitle = tfTitle.Text;
				screenplay.Save ();
                screenplay.UpdateProgress();
            }
		}

		/// <summary>
		/// On losing focus, validates and saves the page count. Text that is not a valid Int16
		/// becomes 0. A value equal to the stored count is ignored. Anything outside 4 to 1000 is
		/// rejected with a toast and the stored value is put back. For example "3" is reverted and
		/// "120" is saved.
		/// </summary>
		private void tfPages_FocusChange(object sender, View.FocusChangeEventArgs e) {
			if (!e.HasFocus) {
				short p;
				if (!Int16.TryParse (tfPages.Text, out p)) {
					p = 0;
				}
				if (p == screenplay.PageCount) {
					return;
				};

				if ((p < 4) || (p > 1000)) {
					Toast.MakeText(thisContext,"Page count must be from 4 to 1000 pages.",ToastLength.Short).Show();
					tfPages.Text = Convert.ToString (screenplay.PageCount);
					return;
				};

				screenplay.PageCount = p;
				screenplay.Save ();
			};
		}

		/// <summary>
		/// Saves the logline text and updates progress each time the field loses focus, whether or
		/// not it changed.
		/// </summary>
		private void tfLogline_FocusChange(object sender, View.FocusChangeEventArgs e) {
			if (!e.HasFocus) {
				currentLogline.LogLine = tfLogline.Text;
				currentLogline.Save ();
                screenplay.UpdateProgress();
            }
		}

		private void cmbGenre_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			Spinner cmb = (Spinner)sender;
			// Stores the spinner's display string as the genre, which cmdGenreAdvice_Click later
			// turns into a topic key.
			screenplay.Genre = cmb.GetItemAtPosition(e.Position).ToString();
			screenplay.Save ();
            screenplay.UpdateProgress();
        }

        /// <summary>
        /// Appends one Logline per row of the Logline table, each loaded by its ID through
        /// InitWithID. The list is never cleared here, so calling it twice would duplicate entries.
        /// A query error is written to the console and leaves the list with whatever was read so
        /// far.
        /// </summary>
        private void RefreshLoglines() {
			string queryString = "SELECT LogLineID FROM Logline";
			SqliteCommand cmd = new SqliteCommand (queryString, myActionBarActivity.db);
			cmd.CommandType=CommandType.Text;
			try
			{
				SqliteDataReader dr = cmd.ExecuteReader();
				while (dr.Read())
				{
					Logline logline = new Logline ();
					logline.InitWithID (Convert.ToInt32 (dr ["LoglineID"]), myActionBarActivity.db);
					loglines.Add(logline);
				};
				dr.Close();
				dr.Dispose();
			}
			catch (Exception ex) {
			Console.Write (ex.Message); 
			}
			finally
			{
				cmd.Dispose();	
			}
		}

		/// <summary>
		/// Runs only while the list is visible (viewMode 1). Clears the flag on every other flagged
		/// entry, flags and saves the chosen one, shows its text, then toggles back to the single
		/// view.
		/// </summary>
		private void lstLoglines_ItemClick(object sender, AdapterView.ItemClickEventArgs e) {
			// Load the selected logline up into the tfLogline field and save the current one in there.
			Logline selectedLogline = loglinesListAdapter.GetItemAtPosition(e.Position);
			foreach(Logline l in loglines) {
				if (l.LoglineID != selectedLogline.LoglineID) {
					if (l.CurrentLoglineFlag == 1) {
						l.CurrentLoglineFlag = 0;
						l.Save ();
					}
				}
			}
			selectedLogline.CurrentLoglineFlag = 1;
			selectedLogline.Save ();
			tfLogline.Text = selectedLogline.LogLine;

			currentLogline = selectedLogline;

			// Now close the list of loglines and show the single logline window
			cmdLoglines_Click (null, null);
		}

		private void cmdShareReport_Click (object sender, EventArgs e) {
			// Clear focus
			lblTitle.RequestFocus();
			InputMethodManager imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			imm.HideSoftInputFromWindow(tfTitle.WindowToken, 0);

            // The progress dialog is shown on the UI thread; the report work runs on a new thread,
            // and hiding the dialog is posted back with RunOnUiThread.
            ProgressDialog _progress = ProgressDialog.Show (Context,"Preparing Report", "Please wait...");
			new Thread(new ThreadStart (delegate {
                // This is triggered by a click event so needs to be put on another thread so as to "UIOnlyThread"

                shareReport();
                Activity.RunOnUiThread (() =>  _progress.Hide());
            })).Start();

		}

		/// <summary>
		/// Awaits the PDF being written, then offers the file at PdfFile to a share chooser with a
		/// subject and text. The generator is disposed when the using block ends.
		/// </summary>
		private async void shareReport()
		{
            using (var pdfGen = new PdfGenerator (myActionBarActivity, thisContext)) {

                await pdfGen.WritePDF();

                var sharingIntent = new Intent (Intent.ActionSend);
                sharingIntent.SetType ("application/pdf");
                Java.IO.File file = new Java.IO.File (pdfGen.PdfFile);
                sharingIntent.PutExtra (Intent.ExtraStream, Android.Net.Uri.FromFile (file));
                sharingIntent.PutExtra (Intent.ExtraSubject, "RensaVan Pdf File");
                sharingIntent.PutExtra (Intent.ExtraText, "Sharing File");
                try {
                    StartActivityForResult (Intent.CreateChooser (sharingIntent, "Share File"), 1);
                } catch (Exception) {
                }
            }

		}

        private void cmdToCloud_Click(object sender, EventArgs e) {
		}


    }
}

/*
 * Lists the project's color codes and lets the user add, edit and delete them. The colorCodes list
 * is one instance shared with ColorCodesListAdapter, so the fragment changes it in place and then
 * calls NotifyDataSetChanged to redraw. Android runs OnCreateView before OnStart, so the adapter
 * and the host activity's db exist before OnStart reloads the list. Adding a code inserts a
 * database row and opens EditColorFragment on it at once. ColorCodeSaved only refreshes the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;


namespace RensaVan
{
	public class ColorCodesFragment : Android.Support.V4.App.Fragment
	{
		public ProjectActionBarActivity myActionBarActivity;
		private Screenplay screenplay;
		private ColorCodesListAdapter colorCodesListAdapter;
		private Context thisContext;
		private ImageButton cmdAddColorCode;
		private ListView lstColorCodes;

		/// <summary>
		/// Never reassigned, because the adapter holds this same reference.
		/// </summary>
		private List<ColorCode> colorCodes = new List<ColorCode>();

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			thisContext = container.Context;
			View view = inflater.Inflate(Resource.Layout.colorCodesFragmentLayout, container, false);

			// The host must be a ProjectActionBarActivity; its db connection serves every query
			// here.
			myActionBarActivity = (ProjectActionBarActivity)base.Activity;

			screenplay = new Screenplay ();
			screenplay.InitWithDatabase (myActionBarActivity.db);

			colorCodesListAdapter = new ColorCodesListAdapter (Activity, colorCodes);

			lstColorCodes = view.FindViewById<ListView> (Resource.Id.colorCodesList);
			if (lstColorCodes == null) {
				Toast.MakeText(thisContext, "Is null", ToastLength.Short).Show();
			}
			lstColorCodes.Adapter = colorCodesListAdapter;
			lstColorCodes.ItemClick += colorCodeList_ItemClick;
			lstColorCodes.ItemLongClick += LstColorCodes_ItemLongClick;

			cmdAddColorCode = view.FindViewById<ImageButton> (Resource.Id.cmdAddColorCode);
			cmdAddColorCode.Click += cmdAddColorCode_Click;

			return view;
		}

		void LstColorCodes_ItemLongClick (object sender, AdapterView.ItemLongClickEventArgs e)
		{
			ColorCode colorCode = colorCodes [e.Position];

			if (colorCode.ColorCodeID == 1) { // Major Turns, can't be deleted
				Toast.MakeText(Activity, "Can't delete the Major Turns color code.", ToastLength.Long).Show();
				return;
			}

			// A code still referenced by scene cards is refused before any confirmation is shown.
			if (screenplay.ColorCodeInUse (colorCode)) {
				Toast.MakeText(Activity, "This color code is being used in one or more scene cards so it can't be deleted.", ToastLength.Long).Show();
				return;
			}

			Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(thisContext);
			builder.SetTitle("Delete this color code?");
			builder.SetNegativeButton("No", CancelClicked);
			// On Yes, the row is deleted from the database and the object is removed from the
			// shared list. The list changes before the notify so the adapter's Count is already
			// correct.
			builder.SetPositiveButton("Yes", (s, eargs) => {
				colorCode.Delete();
				colorCodes.Remove(colorCode);
				colorCodesListAdapter.NotifyDataSetChanged();
			});
			builder.Show();
		}

		void CancelClicked (object sender, DialogClickEventArgs e)
		{
			((Android.App.AlertDialog)sender).Dismiss();
		}

		void cmdAddColorCode_Click (object sender, EventArgs e)
		{
			ColorCode newCode = new ColorCode (); 
			newCode.InsertIntoDatabase (myActionBarActivity.db);

			colorCodes.Add (newCode);
			// Setting the same adapter again makes the ListView rebind, which shows the appended
			// row.
			lstColorCodes.Adapter = colorCodesListAdapter;

			EditColorCode (newCode);
		}

		public override void OnStart ()
		{
			base.OnStart ();

			// Cleared first so that repeated starts do not duplicate entries.
			colorCodes.Clear ();

			// Only IDs are selected; each ColorCode then loads its own fields through InitWithID,
			// so there is one extra lookup per code.
			using (SqliteCommand cmd = new SqliteCommand("SELECT ColorCodeID FROM ColorCode", myActionBarActivity.db))
			{
				cmd.CommandType = CommandType.Text;
				try
				{
					SqliteDataReader rdr = cmd.ExecuteReader();
					while (rdr.Read())
					{
						ColorCode colorCode = new ColorCode();
						colorCode.InitWithID(Convert.ToInt32(rdr["ColorCodeID"]), myActionBarActivity.db);
						colorCodes.Add(colorCode);
					}
					rdr.Close();
					rdr.Dispose();
				}
				catch (Exception e)
				{
					// Errors are written to the console and swallowed, leaving whatever codes were
					// read before the failure.
					Console.Write(e.Message);
				}
			}
			// Runs even after a failed read, so the list shows the partial or empty result.
			colorCodesListAdapter.NotifyDataSetChanged();
		}

		private void EditColorCode(ColorCode colorCode) {

			Android.Support.V4.App.FragmentTransaction transaction = this.FragmentManager.BeginTransaction ();

			EditColorFragment dialogFragment = new EditColorFragment (colorCode);

			// Show adds the dialog and commits the transaction itself.
			dialogFragment.Show (transaction, "dialog_fragment");
		}

		public void ColorCodeSaved(ColorCode colorCode) {
			colorCodesListAdapter.NotifyDataSetChanged();
		}

		void colorCodeList_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			// The shared list and the adapter use the same order, so the click position indexes
			// the list directly.
			ColorCode colorCode = colorCodes[e.Position];

			EditColorCode (colorCode);
		}


	}
}

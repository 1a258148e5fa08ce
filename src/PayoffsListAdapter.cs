/*
 * Supplies ScenePayoff rows to a list view, reusing the ChooseButtEndingRow layout with its owner,
 * edit, delete and purchased elements hidden. Each row shows the payoff description and, when it
 * links to a setup, that setup's description read from the database. A selection indicator is
 * shown on the row whose payoff ID equals SelectedPayoffID.
 */
using System;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

using Mono.Data.Sqlite;

namespace RensaVan
{
	public class PayoffsListAdapter : BaseAdapter {
		Activity activity;
		public List<ScenePayoff> scenePayoffs;
		int _selectedPayoffID;
		UtilityFunctions _utilityFunctions;

		public PayoffsListAdapter(Activity activity, List<ScenePayoff> scenePayoffs, int selectedPayoffID)
		{
			try
			{
				this.activity = activity;
				this.scenePayoffs = scenePayoffs;
				_selectedPayoffID = selectedPayoffID;
				_utilityFunctions = new UtilityFunctions ();
			}
			catch (Exception ex) {
				Toast.MakeText(activity, ex.ToString(), ToastLength.Short).Show ();
			}
		}   
	    
		public override int Count
		{
			get
			{
				return scenePayoffs.Count;
			}
		}
	    
		/// <summary>
		/// Returns the position itself rather than the payoff; callers get the ScenePayoff through
		/// GetItemAtPosition, and GetItemId is also just the position.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}
		
		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			try
			{
				View view = convertView; // reuse a view if we can:

				// A recycled row keeps whatever visibility and text it had, so every element is
				// reset below for each binding.
				if (view == null)
					view = activity.LayoutInflater.Inflate(Resource.Layout.ChooseButtEndingRow, null);

				view.FindViewById<ImageView>(Resource.Id.img_OwnerSourceIndicator).Visibility = ViewStates.Gone;

				TextView lblPayoffName = view.FindViewById<TextView>(Resource.Id.lbl_rensaVanMoment);
				TextView lblPayoffStage = view.FindViewById<TextView> (Resource.Id.lbl_stageName);

				view.FindViewById<ImageButton>(Resource.Id.btn_Edit).Visibility = ViewStates.Gone;
				view.FindViewById<ImageButton>(Resource.Id.btn_Delete).Visibility = ViewStates.Gone;

				view.FindViewById<TextView>(Resource.Id.lbl_purchasedOnServer).Visibility = ViewStates.Gone;

				ImageView imgSelectedIndicator = view.FindViewById<ImageView> (Resource.Id.img_selectedIndicator);

				ScenePayoff payoff = scenePayoffs [position];

                lblPayoffName.Text = payoff.Description;

                // A SceneSetupID of 0 or less means no linked setup and clears the stage label;
                // otherwise a SceneSetup is loaded from the payoff's database each time the row is
                // bound.
                if (payoff.SceneSetupID > 0)
                {
                    SceneSetup setup = new SceneSetup();
                    setup.InitWithID(payoff.SceneSetupID, payoff.database);
                    lblPayoffStage.Text = setup.Description;
                }
                else
                {
                    lblPayoffStage.Text = "";
                }

                // Setting SelectedPayoffID does not redraw rows on its own; visible rows keep
                // their old indicator until the adapter rebinds them, for example after
                // NotifyDataSetChanged.
                if (payoff.ScenePayoffID == SelectedPayoffID)
				{
					imgSelectedIndicator.Visibility = ViewStates.Visible;
				}
				else
				{
					imgSelectedIndicator.Visibility = ViewStates.Gone;
				}

				return view;
			}
			catch (Exception ex)
			{
				// The error is logged and then rethrown, so the caller still sees the failure.
				Android.Util.Log.Error ("PayoffsListAdapter", ex.ToString ());
				throw;
			}
		}
        
		public ScenePayoff GetItemAtPosition (int position)
		{
			return scenePayoffs [position];
		}

		public int SelectedPayoffID
		{
			get
			{
				return _selectedPayoffID;
			}
			set
			{
				_selectedPayoffID = value;
			}
		}
	}
}

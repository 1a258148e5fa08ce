/*
 * Shows the saved scene payoffs as swipeable pages in a ViewPager, one child fragment per
 * ScenePayoff read from the SQLite database. The adapter keeps two parallel collections:
 * payoffList, ordered by ID and then sorted with the comparer, and a fragments array of the same
 * length, because Count and GetItem use one position for both. Child fragments raise remove, add,
 * list-click and configuration events, and the handlers change both collections together before
 * reassigning the adapter. Each page selection stores the payoff's ID as the LastVisiblePayoffID
 * setting, and PageToCurrentPayoff reads that setting back to reopen the same page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using RensaVan.Model;
using RensaVan.DialogFragment;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Content;
using Android.Content.Res;
using Mono.Data.Sqlite;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views.InputMethods;
using Android.Database;
using Android.Content.PM;

namespace RensaVan
{
	public class PayOffsViewPagerFragment : Android.Support.V4.App.Fragment
	{
		ProjectActionBarActivity myActionBarActivity;
		PayOffsFragmentPagerAdapter payoffsFragmentPagerAdapter;
		Context thisContext;
		public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			thisContext = container.Context;
			myActionBarActivity = (ProjectActionBarActivity)Activity;

			payoffsFragmentPagerAdapter = new PayOffsFragmentPagerAdapter (ChildFragmentManager, myActionBarActivity, thisContext);
			payoffsFragmentPagerAdapter.viewPager.SetBackgroundResource (Resource.Drawable.cork_repeating_02);
			// The side padding is 5% of the screen width, for example 54 px when the width is
			// 1080. With clipping to padding turned off below, the edges of neighbouring pages
			// show inside that padding.
			int margin = (int)Math.Round (App.ScreenWidth * .05);
			payoffsFragmentPagerAdapter.viewPager.SetPadding (margin, 0, margin, 0);
			payoffsFragmentPagerAdapter.viewPager.SetClipToPadding(false);
			payoffsFragmentPagerAdapter.viewPager.PageMargin = 1;

			return payoffsFragmentPagerAdapter.viewPager;
		}

		public void ResetPayoffs ()
		{
			payoffsFragmentPagerAdapter.ResetPayoffs ();
		}

		public void PageToCurrentPayoff ()
		{
			payoffsFragmentPagerAdapter.PageToCurrentPayoff ();
		}
		 
		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);
		}
	}

	class PayOffsFragmentPagerAdapter : FragmentPagerAdapter, ViewPager.IOnPageChangeListener
	{
		public List<ScenePayoff> payoffList;
		/// <summary>
		/// Fragment cache that is filled lazily: a slot stays null until GetItem creates its
		/// fragment. Its length is the page count.
		/// </summary>
		PayOffFragment[] fragments;
		FragmentManager fragmentManager;
		ProjectActionBarActivity myActionBarActivity;
		Context thisContext;

		public ViewPager viewPager;

		public PayOffsFragmentPagerAdapter (FragmentManager _FragmentManager, Android.Support.V4.App.FragmentActivity _myActionBarActivity, Context _context)
			: base (_FragmentManager)
		{			
			fragmentManager = _FragmentManager;
			thisContext = _context;
			myActionBarActivity = (ProjectActionBarActivity)_myActionBarActivity;

			payoffList = GetPayoffs ();

			SortScenePayoffsBySceneCardID sceneCardsComparer = new SortScenePayoffsBySceneCardID ();
			payoffList.Sort (sceneCardsComparer);

			fragments = new PayOffFragment[payoffList.Count];

			viewPager = new ViewPager (_context);
			// InstantiateItem adds each fragment to the container by this Id, so the pager needs a
			// fixed id.
			viewPager.Id = 214322;
			viewPager.Adapter = this;

			viewPager.AddOnPageChangeListener (this);
			// Opens straight on the last payoff that was shown, if it still exists.
			PageToCurrentPayoff ();
		}

		public void ResetPayoffs ()
		{
			SortScenePayoffsBySceneCardID sceneCardsComparer = new SortScenePayoffsBySceneCardID ();
			List<ScenePayoff> newPayoffs = GetPayoffs ();
			newPayoffs.Sort (sceneCardsComparer);

			// No rebuild happens only when the counts match and every position holds the same ID.
			// For example, old [3,5] and new [3,5,7] differ in count, so the pager is rebuilt.
			bool carryOn = newPayoffs.Count == payoffList.Count;

			for (int i = 0; i < newPayoffs.Count && i < payoffList.Count; i++){
				if (newPayoffs [i].ScenePayoffID != payoffList [i].ScenePayoffID) {
					carryOn = false;
					// Hides the keyboard through the first fragment that has been created, if any.
					for (int j = 0; j < fragments.Count (); j++) {
						if (fragments [j] != null) {
							fragments [j].HideKeyboard ();
							break;
						}
					}
					break;
				}
			}
			if (carryOn) {
				return;
			}

			// Rebuilds from scratch: old pages and fragments are dropped, the list is reloaded,
			// and the array is sized to match with empty slots.
			payoffList.Clear ();
			viewPager.RemoveAllViews ();
			Array.Resize<PayOffFragment> (ref fragments, 0);
			viewPager.Adapter = this;
			payoffList = GetPayoffs ();
			payoffList.Sort (sceneCardsComparer);
			fragments = new PayOffFragment[payoffList.Count];
			NotifyDataSetChanged ();

			viewPager.AddOnPageChangeListener (this);
			PageToCurrentPayoff ();
		}

		public void PageToCurrentPayoff ()
		{
			// If no page has the saved ID, such as 0 or the ID of a deleted payoff, the pager
			// stays on its current page.
			int scenePayoffID = GetLastVisiblePayoffID ();
			for (int i = 0; i < payoffList.Count; i++) {
				if(payoffList [i].ScenePayoffID == scenePayoffID){
					viewPager.SetCurrentItem (i, true);
					return; 
				}
			}
		}

		public override int Count {
			get { return fragments.Count (); }
		}
			
		public override Android.Support.V4.App.Fragment GetItem (int position)
		{
			// Event handlers are attached only when a fragment is created, and DestroyItem
			// detaches them, so a live fragment is never subscribed twice.
			if (fragments [position] == null) {
				fragments [position] = PayOffFragment.NewPayOffFragment (GetPayoffAtPosition (position));

				fragments [position].PayoffRemoved += OnRemovePayoff;
				fragments [position].ConfigurationChanged += OnConfigurationChanged;
				fragments [position].cmdViewClick += OnCmdViewClick;
				fragments [position].lstPayoffItemClick += OnlstPayoffItemClick;

				fragments [position].AddNewPayoff += OnAddNewPayoff;

			}
			return fragments [position];
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			// Positions can shift after a removal, so the fragment is looked up by object.
			PayOffFragment fragment = objectValue as PayOffFragment;
			if (fragment != null) {
				fragment.PayoffRemoved -= OnRemovePayoff;
				fragment.ConfigurationChanged -= OnConfigurationChanged;
				fragment.cmdViewClick -= OnCmdViewClick;
				fragment.lstPayoffItemClick -= OnlstPayoffItemClick;
				fragment.AddNewPayoff -= OnAddNewPayoff;
				// Clearing the slot makes the next GetItem for this page build a new fragment and
				// subscribe it again.
				int index = Array.IndexOf (fragments, fragment);
				if (index >= 0) {
					fragments [index] = null;
				}
			}
			base.DestroyItem (container, position, objectValue);
		}

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			Android.Support.V4.App.Fragment fragment = GetItem (position);
			FragmentTransaction ft = fragmentManager.BeginTransaction ();
			// The tag is built from the position at creation time.
			ft.Add (container.Id, fragment, "fragment:" + position);
			ft.Commit ();
			return fragment;
		}

		public override void NotifyDataSetChanged ()
		{
			base.NotifyDataSetChanged ();
		}

		public ScenePayoff GetPayoffAtPosition (int position)
		{
			return payoffList [position];	
		}

		public virtual void OnRemovePayoff (Android.Views.View view, Android.Views.ViewGroup container, ScenePayoff scenePayoff)
		{
			// Finds the removed payoff by ID among the fragments that have been created, then
			// deletes it and removes its page.
			for (int index = 0; index < fragments.Length; index++) {
				if (fragments [index] != null) {
					if (fragments [index].ScenePayoff.ScenePayoffID == scenePayoff.ScenePayoffID) {

						scenePayoff.Delete ();
						RemovePayoff (index);
						viewPager.RemoveView (view);


						// Picks the page to show next. Removing index 2 from three pages leaves
						// two, so page 1 is shown. Removing the only page leaves the list empty,
						// so an unsaved placeholder is added and page 0 is shown.
						int indexToUse;
						if (index <= payoffList.Count - 1) {
							indexToUse = index;
						} else if (index > 0) {
							indexToUse = index - 1;
						} else {
							AddPayoff (true);
							indexToUse = 0;
						}


						// Setting the adapter again makes the pager pick up the new page count.
						viewPager.Adapter = this;
						viewPager.SetCurrentItem (indexToUse, true);

						break;
					}
				}
			}
		}

		public void RemovePayoff (int position)
		{
			payoffList.RemoveAt (position);

			// Shifts later fragments down one slot before shrinking the array, so each fragment
			// index still matches payoffList.
			for (int i = position; i < (fragments.Length - 1); i++) {
				fragments [i] = fragments [i + 1];
			}
			Array.Resize<PayOffFragment> (ref fragments, fragments.Length - 1);
		}

		public virtual void OnAddNewPayoff ()
		{
			// A placeholder with ID 0 is only added to an empty list, so it is the first item. It
			// is dropped before the real payoff is added.
			if (payoffList.Where (x => x.ScenePayoffID == 0).FirstOrDefault () != null) {
				RemovePayoff (0);
			}
			AddPayoff ();

			viewPager.Adapter = this;
			// The new payoff is appended, so it is the last page.
			viewPager.SetCurrentItem (payoffList.Count - 1, true);
		}
			
		public void AddPayoff (bool defaultAttachment = false)
		{
			ScenePayoff scenePayoff = new ScenePayoff ();
			// With defaultAttachment, the payoff is an unsaved placeholder with ID 0. Otherwise it
			// is inserted into the database.
			if (defaultAttachment) {
				scenePayoff.ScenePayoffID = 0;
			} else {
				scenePayoff.InsertIntoDatabase (myActionBarActivity.db);
			}
			 
			payoffList.Add (scenePayoff);
			// Adds one empty slot so Count includes the new page.
			Array.Resize<PayOffFragment> (ref fragments, fragments.Length + 1);
		}

		public List<ScenePayoff> GetPayoffs ()
		{			
			List<ScenePayoff> scenePayoffsList = new List<ScenePayoff> ();
			SqliteCommand selectCmd = new SqliteCommand ("SELECT ScenePayoffID FROM ScenePayoff order by ScenePayoffID", myActionBarActivity.db);
			selectCmd.CommandType = CommandType.Text;
			// Any exception stops reading without an error, and the rows read so far are returned.
			try {
				SqliteDataReader query = selectCmd.ExecuteReader ();
				while (query.Read ()) {
					ScenePayoff iPayoff = new ScenePayoff ();
					iPayoff.InitWithID (Convert.ToInt32 (query ["ScenePayoffID"]), myActionBarActivity.db);
					scenePayoffsList.Add (iPayoff);
				}
				query.Close ();
				query.Dispose ();
			} catch (Exception) {
			} finally {
				selectCmd.Dispose ();
			}

			// The result is never empty: a placeholder with ID 0 makes sure the pager always has
			// one page.
			if (scenePayoffsList.Count == 0) {
				ScenePayoff iPayoff = new ScenePayoff ();
				iPayoff.ScenePayoffID = 0;
				scenePayoffsList.Add (iPayoff);
			}

			return scenePayoffsList;
		}

		public void UpdateLastVisiblePayoffId (int scenePayoffID)
		{
			SqliteCommand updateCmd = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisiblePayoffID'", myActionBarActivity.db);
			try {
				// The ID is stored as text. Only an existing setting row is updated, and errors
				// are ignored.
				updateCmd.Parameters.Add ("@SettingValue", DbType.String);
				updateCmd.Parameters ["@SettingValue"].Value = scenePayoffID.ToString ();
				updateCmd.ExecuteNonQuery ();
			} catch (Exception) {
			} finally {
				updateCmd.Dispose ();
			}
		}

		public int GetLastVisiblePayoffID ()
		{
			int scenePayoffID = 0;
			SqliteCommand selectCmd = new SqliteCommand ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisiblePayoffID'", myActionBarActivity.db);
			try {
				// Returns 0 when the setting row is missing, because a null scalar converts to 0.
				// It also returns 0 when the value cannot be read or converted, because the
				// exception is caught.
				scenePayoffID = Convert.ToInt32 (selectCmd.ExecuteScalar ());
			} catch (Exception) {
			} finally {
				selectCmd.Dispose ();
			}
			return scenePayoffID;
		}

		/// <summary>
		/// Assigning the adapter again makes the pager rebuild its pages after a configuration
		/// change.
		/// </summary>
		public virtual void OnConfigurationChanged (Android.Views.View view, Android.Views.ViewGroup container)
		{
			((ViewPager)container).Adapter = this;
		}

		public virtual void OnColorPickerClicked (Android.Views.View view, Android.Views.ViewGroup container, StickyNote attachedObject)
		{

		}

		public virtual PayoffsListAdapter OnCmdViewClick (ScenePayoff scenePayoff)
		{
			// The list adapter covers every payoff and is given the ID of the payoff whose view
			// was clicked.
			return new PayoffsListAdapter (myActionBarActivity, payoffList, scenePayoff.ScenePayoffID);
		}

		public virtual void OnlstPayoffItemClick (int position)
		{
			// Moves to the first page whose ID matches that of the clicked position.
			for(int i = 0; i < payoffList.Count; i++){
				if(payoffList[i].ScenePayoffID == payoffList[position].ScenePayoffID){
					viewPager.SetCurrentItem (i, true);
					return;
				}
			}
		}

		#region IOnPageChange Methods

		void ViewPager.IOnPageChangeListener.OnPageScrollStateChanged(int state)
		{
		}

		void ViewPager.IOnPageChangeListener.OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
		}

		void ViewPager.IOnPageChangeListener.OnPageSelected(int position)
		{
			// Saves the ID of each selected page so the pager can return to it later.
			int scenePayoffID = payoffList [position].ScenePayoffID;
			UpdateLastVisiblePayoffId (scenePayoffID);
		}
		#endregion
	}
}

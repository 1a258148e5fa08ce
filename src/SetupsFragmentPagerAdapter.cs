/*
 * Shows each SceneSetup row from the database as a page of a ViewPager that the adapter creates
 * and owns, and remembers which page was last shown. The setup list and the fragments array are
 * kept the same length and index-aligned: Count reads the array, GetItem fills its slots lazily
 * and DestroyItem empties them. Loads and reloads go through GetSetups, which always returns at
 * least one entry, an unsaved placeholder with ID 0 when the table is empty. Page selection writes
 * the setup ID to the DefaultSetting table, and PageToCurrentSetup reads it back to restore the
 * position.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.Util;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Java.Lang;
using Android.Text;
using Android.OS;
using Android.Views.InputMethods;
using Android.Runtime;

namespace RensaVan
{
	class SetupsFragmentPagerAdapter : FragmentPagerAdapter, Android.Support.V4.View.ViewPager.IOnPageChangeListener
	{
		public List<SceneSetup> sceneSetupList;
		/// <summary>
		/// One slot per entry in sceneSetupList, at the same index; null until GetItem creates the
		/// fragment, and null again after DestroyItem. AddSetup and RemoveSetup resize it together
		/// with the list.
		/// </summary>
		SetupFragment[] fragments;
		Android.Support.V4.App.FragmentManager fragmentManager;
		ProjectActionBarActivity myActionBarActivity;
		Context thisContext;
		public ViewPager viewPager;

		public SetupsFragmentPagerAdapter (Android.Support.V4.App.FragmentManager _FragmentManager, Android.Support.V4.App.FragmentActivity _myActionBarActivity, Context _context) : base (_FragmentManager)
		{
			fragmentManager = _FragmentManager;
			thisContext = _context;
			myActionBarActivity = (ProjectActionBarActivity) _myActionBarActivity;

			sceneSetupList = GetSetups ();
			SortSceneSetupsBySceneCardID setupsComparer = new SortSceneSetupsBySceneCardID ();
			sceneSetupList.Sort (setupsComparer);

			fragments = new SetupFragment[sceneSetupList.Count];

			viewPager = new ViewPager(_context);
			// The pager is built in code, so it gets a fixed view ID here; InstantiateItem adds
			// each page fragment into the container by this ID.
			viewPager.Id = 214322;
			viewPager.Adapter = this;
			viewPager.AddOnPageChangeListener (this);
			// Runs only after the adapter and listener are attached, so the jump to the saved page
			// uses this adapter's pages.
			PageToCurrentSetup ();
		}

		public void ResetSetups()
		{
			//Only one setup, don't do anything
			if (sceneSetupList.Count == 1)
				return;

			SortSceneSetupsBySceneCardID setupsComparer = new SortSceneSetupsBySceneCardID ();

			List<SceneSetup> SceneSetups = GetSetups ();
			SceneSetups.Sort (setupsComparer);

			// The lists count as equal only if their lengths match and every ID matches at the
			// same index; e.g. IDs 4,7 against 4,9 differ at index 1.
			bool equal = (SceneSetups.Count == sceneSetupList.Count);
			for (int i = 0; i < SceneSetups.Count && i < sceneSetupList.Count; i++)
			{
				if (SceneSetups[i].SceneSetupID != sceneSetupList[i].SceneSetupID)
				{
					equal = false;

					//Hide the soft keyboard
					for (int j = 0; j < fragments.Count (); j++)
					{
						if (fragments [j] != null)
						{
							fragments [j].HideKeyboard ();
							break;
						}
					}
					break;
				}
			}

			if (equal)
				return;

			// Rebuild: the old list, pager views and fragment slots are dropped first, so Count is
			// 0 while the adapter is reassigned, then grows to the new list length on
			// NotifyDataSetChanged.
			sceneSetupList.Clear ();
			viewPager.RemoveAllViews ();
			Array.Resize (ref fragments, 0);
			viewPager.Adapter = this;

			sceneSetupList = GetSetups ();
			sceneSetupList.Sort (setupsComparer);
			fragments = new SetupFragment[sceneSetupList.Count];
			NotifyDataSetChanged ();

			viewPager.AddOnPageChangeListener (this);
			PageToCurrentSetup ();
		}

		public void PageToCurrentSetup()
		{
			int SceneSetupID = GetLastVisibleSetupID ();
			// Zero means no stored setting or a failed read, so the pager stays where it is; the
			// placeholder also has ID 0 and is never targeted here.
			if (SceneSetupID != 0)
			{
				for (int index = 0; index < sceneSetupList.Count; index++)
				{
					if (sceneSetupList[index].SceneSetupID == SceneSetupID)
					{
						viewPager.SetCurrentItem (index, true);
						return;
					}
				}
			}
		}

		public override int Count
		{
			 // Uses the fragments array length, which matches sceneSetupList.Count only while both
			 // are resized together.
			 get { return fragments.Count () ;}
		}

		public override Android.Support.V4.App.Fragment GetItem (int position)
		{
			// Created on first request; the handlers wired here are removed in DestroyItem, so a
			// recreated fragment is not subscribed twice.
			if (fragments [position] == null)
			{
				fragments [position] = SetupFragment.NewSceneSetup (GetSetupAtPosition (position));
				fragments[position].SceneSetupRemoved += OnRemoveSceneSetup;
				fragments[position].ConfigurationChanged += OnConfigurationChanged;
				fragments [position].cmdViewClick += OnCmdViewClick;
				fragments [position].lstSetupsItemClick += OnlstSetupItemClick;
				fragments[position].AddNewSceneSetup += OnAddNewSetup;
			}
			return fragments [position];
		}

		public override void DestroyItem (ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			// The length check covers positions that no longer exist after RemoveSetup shrank the
			// array.
			if ((fragments.Length > position) && (fragments[position] != null))
			{
				fragments [position].SceneSetupRemoved -= OnRemoveSceneSetup;
				fragments [position].ConfigurationChanged -= OnConfigurationChanged;
				fragments [position].cmdViewClick -= OnCmdViewClick;
				fragments [position].lstSetupsItemClick -= OnlstSetupItemClick;
				fragments [position].AddNewSceneSetup -= OnAddNewSetup;
				fragments [position] = null;
			}

			base.DestroyItem (container, position, objectValue);
		}

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			Android.Support.V4.App.Fragment fragment = GetItem (position);
			Android.Support.V4.App.FragmentTransaction fragmentTransaction = fragmentManager.BeginTransaction ();
			// The tag carries the position, e.g. "fragment:2", and is added through the manager
			// given to the base adapter, which detaches it again.
			fragmentTransaction.Add (container.Id, fragment, "fragment:" + position);
			fragmentTransaction.Commit ();
			return fragment;
		}

		public override void NotifyDataSetChanged ()
		{
			base.NotifyDataSetChanged ();
		}

		public SceneSetup GetSetupAtPosition(int position)
		{
			return sceneSetupList [position];
		}

		//****Callback and event functions****
		public virtual void OnRemoveSceneSetup (View view, ViewGroup container, SceneSetup sceneSetup)
		{
			//Find the fragment that contains the sceneSetup to be deleted
			for (int i = 0; i < fragments.Length; i++)
			{
				if ((fragments [i] != null) && (fragments [i].SceneSetup.SceneSetupID == sceneSetup.SceneSetupID))
				{
					//Remove the SceneSetup from the database
					sceneSetup.Delete ();
					// Shifts the later fragments down one slot, so fragments stays aligned with
					// the list.
					RemoveSetup (i);

					//Now delete the view and notify the adapter of the change
					viewPager.RemoveView (view);
					int nextPosition;
					// Picks the next page: the same index if a later setup moved into it, else the
					// previous one, else (list now empty) a new placeholder. E.g. with 3 setups
					// and index 2 deleted, the count is 2, so nextPosition is 1.
					if (i <= sceneSetupList.Count() - 1)
						nextPosition = i;
					else if (i > 0)
						nextPosition = i - 1;
					else
					{
						AddSetup (true);
						nextPosition = 0;
					}
					// Reassigning the adapter makes the pager rebuild its pages from the changed
					// list.
					viewPager.Adapter = this;
					viewPager.SetCurrentItem (nextPosition, true);

					break;
				}
			}
		}

		public void RemoveSetup(int position)
		{
			sceneSetupList.RemoveAt (position);

			// Moves each later fragment one slot left, then the resize drops the last slot; e.g.
			// [A,B,C] with position 1 removed gives [A,C].
			for (int i = position; i < (fragments.Length - 1); i++)
				fragments [i] = fragments [i + 1];

			Array.Resize (ref fragments, fragments.Length - 1);
		}

		public virtual void OnAddNewSetup ()
		{
			//Remove the default if it's in the set first
			SceneSetup defaultSetup = sceneSetupList.Where (x => x.SceneSetupID == 0).FirstOrDefault ();
			// The placeholder is only added when the list would otherwise be empty, so it is the
			// sole entry and sits at index 0.
			if (defaultSetup != null)
				RemoveSetup (0);

			AddSetup (false);
			viewPager.Adapter = this;
			// The new setup was appended, so the last page is the new one.
			viewPager.SetCurrentItem (sceneSetupList.Count - 1, true);
		}

		public void AddSetup(bool defaultAttachment = false)
		{
			//Add the new setup to the database
			SceneSetup newSetup = new SceneSetup ();
			// A placeholder gets ID 0 and is not stored; otherwise InsertIntoDatabase writes the
			// new setup using the activity's connection.
			if (!defaultAttachment)
				newSetup.InsertIntoDatabase (myActionBarActivity.db);
			else
				newSetup.SceneSetupID = 0;
			// The fragment slot added below starts as null, so GetItem creates its page on demand.
			sceneSetupList.Add (newSetup);

			//Then the fragment
			Array.Resize (ref fragments, fragments.Length + 1);
		}

		public List<SceneSetup> GetSetups()
		{
			List<SceneSetup> SceneSetups = new List<SceneSetup> ();

			// Rows arrive in ScenePayoffID order, but both callers re-sort the result with
			// SortSceneSetupsBySceneCardID.
			string sql_string = "SELECT SceneSetupID FROM SceneSetup order by ScenePayoffID";
			using (var dm = new SqliteCommand(sql_string, myActionBarActivity.db))
			{
				dm.CommandType = CommandType.Text;
				// Any query error is swallowed; rows read before it are kept, and an empty result
				// falls through to the placeholder below.
				try
				{
					SqliteDataReader reader = dm.ExecuteReader ();
					while (reader.Read())
					{
						SceneSetup newSetup = new SceneSetup ();
						newSetup.InitWithID (Convert.ToInt32 (reader ["SceneSetupID"]), myActionBarActivity.db);
						SceneSetups.Add (newSetup);
					}

					reader.Close();
					reader.Dispose();
				}
				catch (System.Exception)
				{
				}
			}

			//There's always at least one setup
			if (SceneSetups.Count == 0)
			{
				SceneSetup defaultSceneSetup = new SceneSetup ();
				defaultSceneSetup.SceneSetupID = 0;
				SceneSetups.Add (defaultSceneSetup);
			}

			return SceneSetups;
		}

		public void UpdateLastVisibleSetupID(int AttachedObjectID)
		{
			// Updates only an existing LastVisibleSetupID row; with no such row, or on any error,
			// nothing is stored.
			using (var dm = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleSetupID'", myActionBarActivity.db))
			{
				try
				{
					dm.Parameters.Add ("@SettingValue", DbType.String);
					dm.Parameters ["@SettingValue"].Value = AttachedObjectID.ToString();
					dm.ExecuteNonQuery ();
				}
				catch (System.Exception)
				{
				}
			}
		}

		public int GetLastVisibleSetupID()
		{
			int lastVisibleSetupID = 0;

			string sql_string = "SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleSetupID'";
			using (var dm = new SqliteCommand(sql_string, myActionBarActivity.db))
			{
				try
				{
					// A missing row makes ExecuteScalar return null, which Convert.ToInt32 turns
					// into 0; an error also leaves 0.
					lastVisibleSetupID = Convert.ToInt32 (dm.ExecuteScalar ());
				}
				catch (System.Exception)
				{
				}
			}

			return lastVisibleSetupID;
		}

		/// <summary>
		/// Reassigning the adapter on the fragment's container, which is cast to ViewPager, makes
		/// the pager recreate its pages.
		/// </summary>
		public virtual void OnConfigurationChanged (View view, ViewGroup container)
		{
			((ViewPager)container).Adapter = this;
		}

		public virtual void OnColorPickerClicked (View view, ViewGroup container, StickyNote attachedObject)
		{
		}

		public virtual SetupsListAdapter OnCmdViewClick(SceneSetup attachedObject) {
			// Builds the list adapter a fragment shows, over all setups, with that fragment's own
			// setup ID passed along.
			return new SetupsListAdapter (myActionBarActivity, sceneSetupList, attachedObject.SceneSetupID);
		}

		public virtual void OnlstSetupItemClick(int position)
		{
			for (int index = 0; index < sceneSetupList.Count; index++)
			{
				// Pages to the first entry whose ID matches the clicked one, which is position
				// itself unless an earlier entry has the same ID.
				if (sceneSetupList [index].SceneSetupID == sceneSetupList [position].SceneSetupID)
				{
					viewPager.SetCurrentItem (index, true);
					return;
				}
			}
		}

		void Android.Support.V4.View.ViewPager.IOnPageChangeListener.OnPageSelected (int position)
		{
			// Persists the shown setup so PageToCurrentSetup can return to it after ResetSetups or
			// when a new adapter is built.
			int SceneSetupID = sceneSetupList [position].SceneSetupID;
			UpdateLastVisibleSetupID (SceneSetupID);
		}

		void Android.Support.V4.View.ViewPager.IOnPageChangeListener.OnPageScrollStateChanged (int state)
		{
		}

		void Android.Support.V4.View.ViewPager.IOnPageChangeListener.OnPageScrolled (int position, float positionOffset, int positionOffsetPixels)
		{
		}
	}
}

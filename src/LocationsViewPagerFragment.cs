/*
 * Shows scene locations stored in SQLite as swipeable pages, one LocationFragment per row of the
 * SceneLocation table. The adapter keeps a sorted sceneLocationList and an equally long fragments
 * array whose slots stay null until GetItem builds them. Events raised by each page call back into
 * the adapter, which edits the database, changes the list and the array together, then reassigns
 * itself to the pager so the page count is read again. The selected page's ID is saved to the
 * DefaultSetting table and read back by PageToCurrentSceneLocation. When no locations exist, one
 * placeholder entry with SceneLocationID 0 keeps a single page on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Media;
using Android.OS;
using Android.Database;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Net;
using Mono.Data.Sqlite;


namespace RensaVan
{
	/// <summary>
	/// Hosts the pager that the adapter builds and forwards three refresh calls to that adapter.
	/// </summary>
	public class LocationsViewPagerFragment : Android.Support.V4.App.Fragment
	{
		private ProjectActionBarActivity myActionBarActivity;
		private LocationFragmentPagerAdapter locationsFragmentPagerAdapter;
		private Context thisContext;
		private int CurrentPage;

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			thisContext = container.Context;
			// The hosting activity must be a ProjectActionBarActivity, or this cast throws
			// InvalidCastException.
			myActionBarActivity = (ProjectActionBarActivity) Activity;

			locationsFragmentPagerAdapter = new LocationFragmentPagerAdapter (ChildFragmentManager, myActionBarActivity, thisContext);

			locationsFragmentPagerAdapter.viewPager.SetBackgroundResource (Resource.Drawable.dashboard_background); 

			// Pads each side by 5% of the screen width, so a 1080 px wide screen gets 54 px on the
			// left and 54 px on the right.
			int Padding = (int) System.Math.Round(App.ScreenWidth * .05);
			locationsFragmentPagerAdapter.viewPager.SetPadding (Padding, 0, Padding, 0);

			// With clipping off, the edges of the neighbouring pages show inside the side padding.
			locationsFragmentPagerAdapter.viewPager.SetClipToPadding (false);
			locationsFragmentPagerAdapter.viewPager.PageMargin = 1;

			return locationsFragmentPagerAdapter.viewPager;
		}			

		public void ResetSceneLocations()
		{
			locationsFragmentPagerAdapter.ResetSceneLocations ();
		}

		public void PageToCurrentSceneLocation()
		{
			locationsFragmentPagerAdapter.PageToCurrentSceneLocation ();
		}

		public void RefreshSceneLocationObject(int sceneLocationObjectID)
		{
			locationsFragmentPagerAdapter.RefreshSceneLocationObject (sceneLocationObjectID);
		}
	}

	/// <summary>
	/// Builds and owns the ViewPager, supplies its pages and saves the selected page.
	/// </summary>
	class LocationFragmentPagerAdapter : FragmentPagerAdapter, ViewPager.IOnPageChangeListener
	{
		/// <summary>
		/// Index-aligned with fragments: entry i is the location shown on page i.
		/// </summary>
		public List<SceneLocation> sceneLocationList;
		/// <summary>
		/// Count comes from this array's length, so it must always be resized together with
		/// sceneLocationList.
		/// </summary>
		private LocationFragment[] fragments;
		private Android.Support.V4.App.FragmentManager fragmentManager;
		private ProjectActionBarActivity myActionBarActivity;
		private Android.Content.Context thisContext;
		public ViewPager viewPager;

		public LocationFragmentPagerAdapter (Android.Support.V4.App.FragmentManager _FragmentManager, FragmentActivity _myActionBarActivity, Context _context ) : base (_FragmentManager)
		{
			fragmentManager = _FragmentManager;
			thisContext = _context;
			myActionBarActivity = (ProjectActionBarActivity) _myActionBarActivity;

			// The rows are sorted again with the same comparer that ResetSceneLocations uses, so
			// positions in both lists compare alike.
			sceneLocationList = GetSceneLocations ();

			SortSceneLocationsByLocation sortSceneLocationsByLocation = new SortSceneLocationsByLocation();

			sceneLocationList.Sort (sortSceneLocationsByLocation);

			// Placeholder entry: an empty database still shows one page, and
			// OnAppendNewLocationFragment removes it before the first real location is added.
			if (sceneLocationList.Count == 0) {
				SceneLocation sceneLocation = new SceneLocation ();
				sceneLocation.SceneLocationID = 0;
				sceneLocationList.Add (sceneLocation);
			}

			fragments = new LocationFragment[sceneLocationList.Count];

			viewPager = new ViewPager (_context);
			// InstantiateItem adds each page fragment to container.Id, so the pager needs its own
			// ID.
			viewPager.Id = 214322;
			viewPager.Adapter = this;

			viewPager.AddOnPageChangeListener (this);
			// Opens the page of the location that was last visible.
			PageToCurrentSceneLocation ();
		}

		public void ResetSceneLocations()
		{
			// With a single entry, which may be the placeholder, the list is never compared with
			// the database and is not reloaded.
			if (sceneLocationList.Count == 1) { return; }

			SortSceneLocationsByLocation sortSceneLocations = new SortSceneLocationsByLocation();

			List<SceneLocation> sceneLocationsFromDatabase = GetSceneLocations ();
			sceneLocationsFromDatabase.Sort (sortSceneLocations);

			// Stays true when every database row matches the current list at the same index. A
			// database list that is shorter but otherwise matches also leaves it true.
			bool doReset = true;

			// The loop runs over the database count; a location added in the database since the
			// last load counts as a mismatch once sceneLocationList runs out.
			for (int i = 0; i < sceneLocationsFromDatabase.Count; i++) {
				if (i >= sceneLocationList.Count || sceneLocationsFromDatabase [i].SceneLocationID != sceneLocationList [i].SceneLocationID) {
					doReset = false;

					// Calls HideKeyboard on the first page that has been built, before its pages
					// are discarded.
					for (int j = 0; j < fragments.Count (); j++) {
						if (fragments [j] != null) {
							fragments [j].HideKeyboard ();
							break;
						}
					}

					break;
				}
			}


			if (doReset == true) { return; }

			// Clears the list, the pager's views and the fragment array, then reloads from the
			// database, so every page is built again through GetItem.
			sceneLocationList.Clear ();

			viewPager.RemoveAllViews ();

			Array.Resize (ref fragments, 0);

			viewPager.Adapter = this;

			sceneLocationList = GetSceneLocations ();
			sceneLocationList.Sort (sortSceneLocations);

			fragments = new LocationFragment[sceneLocationList.Count];

			NotifyDataSetChanged ();
			viewPager.AddOnPageChangeListener (this);

			PageToCurrentSceneLocation ();
		}

		public void PageToCurrentSceneLocation()
		{
			// Gets 0 when the setting is missing or cannot be read, which matches the placeholder.
			// If no entry matches, the pager stays on its current page.
			int SceneLocationID = GetLastVisibleSceneLocationID ();

			for (int i = 0; i < sceneLocationList.Count; i++) {
				if (sceneLocationList [i].SceneLocationID == SceneLocationID) {
					viewPager.SetCurrentItem (i, true);
					break;
				}
			}
		}

		public void RefreshSceneLocationObject(int sceneLocationObjectID)
		{
			SceneLocationObject sceneLocationObject = new SceneLocationObject();
			// The object's database row gives its SceneLocationID. Only the built page for that
			// location is refreshed.
			sceneLocationObject.InitWithID (sceneLocationObjectID, sceneLocationList [0].database);

			for (int i = 0; i < sceneLocationList.Count; i++) {
				if (sceneLocationList [i].SceneLocationID == sceneLocationObject.SceneLocationID) {

					if (fragments [i] != null) {
						fragments [i].RefreshLocationObjects ();
					}
					break;
				}
			}
		}

		public override int Count {
			get
			{
				return fragments.Count ();
			}
		}

		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			// Pages are created on demand. The adapter subscribes to a page's events only once,
			// when it creates that page.
			if (fragments [position] == null) {
			
				fragments [position] = LocationFragment.NewLocationFragment (GetSceneLocationAtPosition( position ) );

				fragments [position].LocationSceneRemoved += OnRemoveLocationFragment;
				fragments [position].cmdViewClick += OnCmdViewClick;
				fragments [position].lstSceneLocationItemClick += OnlstSceneLocationItemClick;
				fragments [position].lstAttachmentsItemClick += OnlstAttachmentsItemClick;
				fragments [position].AddNewSceneLocation += OnAppendNewLocationFragment;
			}

			return fragments [position];
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			// Removing a location shrinks the array, so the pager may destroy a position that no
			// longer exists.
			if (fragments.Length > position) {
				if (fragments [position] != null) {
					fragments [position].LocationSceneRemoved -= OnRemoveLocationFragment;
					fragments [position].cmdViewClick -= OnCmdViewClick;
					fragments [position].lstSceneLocationItemClick -= OnlstSceneLocationItemClick;
					fragments [position].lstAttachmentsItemClick -= OnlstAttachmentsItemClick;
					fragments [position].AddNewSceneLocation -= OnAppendNewLocationFragment;

					// Clearing the slot means the next GetItem for this position builds a new page
					// and subscribes to it again.
					fragments [position] = null;
				}

			}

			fragmentManager.BeginTransaction ().Remove ((Android.Support.V4.App.Fragment) objectValue).Commit ();

			base.DestroyItem (container, position, objectValue);
		}				

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			var fragment = GetItem (position);

			var transaction = fragmentManager.BeginTransaction();

			// Each fragment is tagged with its position, for example "location:2" for the third
			// page.
			transaction.Add (container.Id, fragment, "location:" + position);

			transaction.Commit();

			return fragment;
		}

		public override void NotifyDataSetChanged ()
		{
			base.NotifyDataSetChanged ();
		}

		public SceneLocation GetSceneLocationAtPosition(int position)
		{
			return sceneLocationList [position];
		}


		/// <summary>
		/// Replaces the placeholder, if there is one, with a new database row and pages to it.
		/// </summary>
		public virtual void OnAppendNewLocationFragment()
		{
			// get scene location object with a SceneLocationID = 0, it exists
			// then remove it, must be removed to append

			if ( sceneLocationList.Where(x => x.SceneLocationID == 0).FirstOrDefault() != null )
			{
				// The placeholder is created only when the list is empty, so it is always at index
				// 0.
				RemoveSceneLocation(0);
			}

			AddSceneLocation();

			// Assigning the adapter again makes the pager read the new Count.
			viewPager.Adapter = this;

			// With locations A and B and a new location C, the list has 3 entries and the pager
			// moves to index 2.
			viewPager.SetCurrentItem (sceneLocationList.Count - 1, true);
		}


		/// <summary>
		/// Appends one entry and one empty fragment slot. With defaultAttachment set, the entry is
		/// a placeholder with ID 0 and nothing is written to the database.
		/// </summary>
		public void AddSceneLocation(bool defaultAttachment = false)
		{
			Screenplay screenplay = new Screenplay ();
			screenplay.InitWithDatabase (myActionBarActivity.db);

			SceneLocation sceneLocation = new SceneLocation ();
			sceneLocation.ScreenplayID = screenplay.ScreenplayID;

			if (defaultAttachment == true) {
				sceneLocation.SceneLocationID = 0; // flag as default attachment
			} else {
				sceneLocation.InsertIntoDatabase (myActionBarActivity.db);

				// The new row becomes the last visible location, so the pager reopens on it later.
				UpdateLastVisibleSceneLocationID (sceneLocation.SceneLocationID);
			}

			sceneLocationList.Add (sceneLocation);

			Array.Resize(ref fragments, fragments.Length + 1);
		}


		/// <summary>
		/// Deletes the location that the page reports. Its scene cards are moved to SceneLocationID
		/// 0, its objects are deleted, then the row itself. After that the entry is removed from
		/// the list and from the fragment array.
		/// </summary>
		public virtual void OnRemoveLocationFragment ( View view, ViewGroup container, SceneLocation sceneLocation )
		{
			for (int i = 0; i < fragments.Length; i++) {
				if ((fragments [i] != null) && (fragments [i].SceneLocation.SceneLocationID == sceneLocation.SceneLocationID)) {
					
					var cmd = new SqliteCommand("UPDATE SceneCard SET SceneLocationID = 0 WHERE SceneLocationID = @SceneLocationID", myActionBarActivity.db);

					cmd.CommandType = System.Data.CommandType.Text;
					cmd.Parameters.Add("@SceneLocationID", System.Data.DbType.Int32 );
					cmd.Parameters["@SceneLocationID"].Value = sceneLocation.SceneLocationID;
					cmd.ExecuteNonQuery();

					cmd.CommandText = "DELETE FROM SceneLocationObject WHERE SceneLocationID = @SceneLocationID";

					cmd.ExecuteNonQuery();

					cmd.Dispose();

					sceneLocation.Delete ();

					RemoveSceneLocation (i);

					viewPager.RemoveView (view);

					// Removing page 2 of 3 leaves Count 2. Because 2 is greater than 1, the pager
					// moves to page 1. Removing the only page leaves Count 0 and i is 0, so a
					// placeholder is added and the pager shows page 0.
					int toPage; // now get the index to which the viewpager should page to

					if (i <= sceneLocationList.Count - 1) {
						toPage = i;
					} else {

						if (i > 0) {
							toPage = i - 1;
						} else {
							AddSceneLocation(true);
							toPage = 0;
						}
					}

					viewPager.Adapter = this;

					viewPager.SetCurrentItem (toPage, true);

					break;
				}
			}
		}

		/// <summary>
		/// Shifts the later fragment slots down by one, then drops the last slot, so the array
		/// stays aligned with the list.
		/// </summary>
		public void RemoveSceneLocation(int position)
		{
			sceneLocationList.RemoveAt (position);

			for (int i = position; i < fragments.Length - 1; i++) {
				fragments [i] = fragments [i + 1];
			}

			Array.Resize (ref fragments, fragments.Length - 1);
		}			
			

		/// <summary>
		/// Loads each location by its ID through InitWithID. Any exception is swallowed, and the
		/// rows read before the failure are returned, which can be an empty list.
		/// </summary>
		public List<SceneLocation> GetSceneLocations ()
		{
			List<SceneLocation> SLs = new List<SceneLocation> ();

			var cmd = new SqliteCommand("SELECT SceneLocationID FROM SceneLocation ORDER BY Location", myActionBarActivity.db);

			cmd.CommandType = System.Data.CommandType.Text;

			try {
				SqliteDataReader reader = cmd.ExecuteReader ();

				while (reader.Read ()) {

					SceneLocation sceneLocation = new SceneLocation ();
					sceneLocation.InitWithID (Convert.ToInt32( reader [ "SceneLocationID" ] ), myActionBarActivity.db);

					SLs.Add (sceneLocation);
				}
				reader.Close();
				reader.Dispose();
			}
			catch{}
			finally {
				cmd.Dispose();
			}

			return SLs;
		}


		public int GetLastVisibleSceneLocationID()
		{
			int id = 0;

			var cmd = new SqliteCommand("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleLocationID'", myActionBarActivity.db);

			try{
				id = Convert.ToInt32 ( cmd.ExecuteScalar () );
			}
			catch{}
			finally {
				cmd.Dispose();
			}

			return id;
		}

		public  void UpdateLastVisibleSceneLocationID(int sceneLocationID)
		{
			// This only updates an existing setting row. If the row is missing, nothing is stored
			// and GetLastVisibleSceneLocationID keeps returning 0.
			var cmd = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleLocationID'", myActionBarActivity.db);

			try{
				cmd.Parameters.Add("@SettingValue", System.Data.DbType.String );
				cmd.Parameters["@SettingValue"].Value = sceneLocationID.ToString();

				cmd.ExecuteNonQuery();
			}
			catch{}
			finally{
				cmd.Dispose();
			}
		}
	


		// VIEW PAGER CHANGE LISTENER METHODS...

		public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{
		}

		public virtual void OnPageScrollStateChanged(int state)
		{
		}

		/// <summary>
		/// Saves the selected page's ID so it can be restored later. On the placeholder page this
		/// saves 0.
		/// </summary>
		public virtual void OnPageSelected(int position)
		{
			int SceneLocationID = sceneLocationList [position].SceneLocationID;
		
			UpdateLastVisibleSceneLocationID (SceneLocationID);

		}

		public virtual void OnConfigurationChanged(View view, ViewGroup container)
		{
			Android.Support.V4.View.ViewPager pager = (Android.Support.V4.View.ViewPager)container;
			pager.Adapter = this;
		}

		public virtual LocationsListAdapter OnCmdViewClick(SceneLocation sceneLocation)
		{
			return new LocationsListAdapter (myActionBarActivity, sceneLocationList, sceneLocation.SceneLocationID);
		}

		/// <summary>
		/// Goes to the first entry whose ID equals the ID at the given position. That is the
		/// position itself unless an earlier entry has the same ID.
		/// </summary>
		public virtual void OnlstSceneLocationItemClick(int position)
		{
			for (int i = 0; i < sceneLocationList.Count; i++) {
				if (sceneLocationList [i].SceneLocationID == sceneLocationList [position].SceneLocationID) {

					viewPager.SetCurrentItem (i, true);
					break;
				}
			}
		}

		public virtual void OnlstAttachmentsItemClick(int position)
		{
		}
	}
}

/*
 * Opens one project's SQLite file, named by the launching intent, builds twelve action-bar tabs,
 * and swaps a fragment into the content frame each time a tab is selected. The selected tab index
 * and the last visible item of each section are kept in the DefaultSetting table. The GoTo methods
 * write an ID there and then select the matching tab, and OnNewIntent combines the two to jump to
 * an item named by another activity. Images, PDFs and other files that arrive through the intent
 * filters go through ProcessAttachment, which stores them as attached objects of the project's
 * screenplay. The edit methods close the connection before starting an editor activity, and the db
 * property reopens it on next use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Database.Sqlite;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Net;
using Android.Support.V4.App;

using Mono.Data.Sqlite;

using RensaVan;
using RensaVan.Model;

namespace RensaVan
{
	// SingleTask launch mode means that a share or view aimed at an already running instance
	// arrives in OnNewIntent instead of OnCreate. The filters accept send of JPEG, PNG and PDF,
	// and view of the same types from file or content URIs, where view also requires a path
	// pattern on the file extension. ParentActivity names the list screen used for up navigation.
	[Activity (Label = "RensaVan!", 
	           Icon="@drawable/Icon72",
	           ParentActivity = typeof(ProjectsListActivity), 
	           LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
	[IntentFilter(new [] { Intent.ActionSend },
	          Categories = new [] { Intent.CategoryDefault },
	          DataMimeType = "image/jpeg")]
	[IntentFilter(new [] { Intent.ActionView },
	          Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable },
	          DataScheme = "file", 
	          DataMimeType = "image/jpeg",
	          DataPathPattern = ".*\\\\.jpg")]
	[IntentFilter(new [] { Intent.ActionView },
	          Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable },
	          DataScheme = "content", 
	          DataMimeType = "image/jpeg",
	          DataPathPattern = ".*\\\\.jpg")]
	
	[IntentFilter(new [] { Intent.ActionSend },
	          Categories = new [] { Intent.CategoryDefault },
	          DataMimeType = "image/png")]
	[IntentFilter(new [] { Intent.ActionView },
	          Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable },
	          DataScheme = "file", 
	          DataMimeType = "image/png",
	          DataPathPattern = ".*\\\\.png")]
	[IntentFilter(new [] { Intent.ActionView },
	          Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable },
	          DataScheme = "content", 
	          DataMimeType = "image/png",
	          DataPathPattern = ".*\\\\.png")]
	
	[IntentFilter(new [] { Intent.ActionSend },
		    	  Categories = new [] { Intent.CategoryDefault },
		    	  DataMimeType = "application/pdf")]
	[IntentFilter(new [] { Intent.ActionView },
		    	  Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable },
		    	  DataScheme = "file", 
		    	  DataMimeType = "application/pdf",
		    	  DataPathPattern = ".*\\\\.pdf")]
	
	public class ProjectActionBarActivity : FragmentActivity
	{
		
		// Created only in OnCreate, and only when a file name was supplied. Read it through db so
		// that a closed connection is reopened.
		SqliteConnection _db;
		
		// Taken from the "ProjectFileName" extra and placed after "Data Source=" to form the
		// connection string.
		public string fileName;
		ArrayAdapter adapter;
		
		// Read from the "OwnsComplete" extra, defaulting to false. While false, tabs 2 to 11 show
		// UpgradeFragment instead of their content.
		bool _ownsComplete = false;
		
		Android.App.ActionBar.Tab charactersTab;
		// Each fragment field holds the fragment most recently created for its tab. It stays null
		// until that tab has been shown with OwnsComplete true, and OnNewIntent and the Reset
		// methods call straight into it.
		CharactersViewPagerFragment characterViewPager;
		LocationsViewPagerFragment sceneLocationViewPager;
		SetupsViewPagerFragment setupsViewPager;
		PayOffsViewPagerFragment payoffsViewPager;
		AttachmentsViewPagerFragment attachmentsViewPager;
		NotesViewPagerFragment notesViewPager;
		BoardViewPagerFragment boardViewPager;
		// Same class as the board, built with argument 2 instead of 1, both here and in
		// RefreshLitterBox.
		BoardViewPagerFragment litterBoxViewPager;
		UpgradeFragment upgradeFragment;
		
		// Reopens the connection only when its state is Closed; any other state is returned as it
		// is. This lets callers use db after an Edit method has closed it.
		public SqliteConnection db {
			get { if (_db.State == System.Data.ConnectionState.Closed)
					{ _db.Open(); }
				return _db; }
		}
		
		public string MyName() { return "Alex Sample"; }
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			// Create your application here
			SetContentView(Resource.Layout.ProjectActionBars);
			
			// A missing extra gives null, which takes the else branch and finishes the activity.
			fileName = Intent.GetStringExtra("ProjectFileName");
			
			_ownsComplete = Intent.GetBooleanExtra("OwnsComplete", false);
			
			if (! String.IsNullOrEmpty(fileName))
			{
				_db = new SqliteConnection("Data Source=" + fileName);

	            // Tab navigation must be on so that the tabs added below are shown as tabs.
	            this.ActionBar.NavigationMode = Android.App.ActionBarNavigationMode.Tabs;
	                
				SetContentView(Resource.Layout.ProjectActionBars);
				
				// The screenplay is loaded only to read its title for the action bar, then
				// dropped.
				Screenplay screenplay = new Screenplay();
				screenplay.InitWithDatabase(db);
				
				ActionBar.Title = screenplay.ScreenplayTitle;
				screenplay = null;
				
				// The order of these calls fixes tab positions 0 to 11, which TabOnTabSelected
				// switches on. OnNewIntent also treats index 3 as the litter box. Adding the first
				// tab selects it, which fires TabOnTabSelected while TabCount is still 1.
				AddTabToActionBar(Resource.String.TitleLogline, Resource.Drawable.titlelogline);
				AddTabToActionBar(Resource.String.BeatSheet, Resource.Drawable.beatsheet);
				AddTabToActionBar(Resource.String.Board, Resource.Drawable.scenecardsonboard);
				AddTabToActionBar(Resource.String.LitterBox, Resource.Drawable.litterbox);
				AddTabToActionBar(Resource.String.Characters, Resource.Drawable.characters);
				AddTabToActionBar(Resource.String.Locations, Resource.Drawable.scenelocations);
				AddTabToActionBar(Resource.String.Setups, Resource.Drawable.scenesetups);
				AddTabToActionBar(Resource.String.Payoffs, Resource.Drawable.scenepayoffs);
				AddTabToActionBar(Resource.String.Attachments, Resource.Drawable.attachments);
				AddTabToActionBar(Resource.String.Notes, Resource.Drawable.note);
				AddTabToActionBar(Resource.String.Greenlight, Resource.Drawable.greenlight);
				AddTabToActionBar(Resource.String.ColorCodes, Resource.Drawable.colorcodes);
				
				// Falls back to tab 0. With no row, ExecuteScalar gives null and Convert.ToInt32
				// returns 0. A DBNull or non-numeric value throws, and the empty catch keeps 0; a
				// stored "8" gives 8.
				int whichTab = 0;
				SqliteCommand lastTabCommand = new SqliteCommand("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastSelectedAndroidTab'", db);
				
				try
				{
					whichTab = Convert.ToInt32(lastTabCommand.ExecuteScalar());
				}
				catch (Exception)
				{}
				finally
				{
					lastTabCommand.Dispose();
				}
				
				// For a nonzero index this fires TabOnTabSelected, which now sees 12 tabs, writes
				// the index back and builds the fragment. Index 0 is already selected from the
				// first AddTab, so no new fragment is built.
				ActionBar.SetSelectedNavigationItem(whichTab);
			}
			else
			{
				Toast.MakeText(this, "No Project Selected", ToastLength.Long).Show();
				
				// Reached when no project file was given; _db stays null in this case.
				Finish();
			}

		}
		
		protected override void OnPause ()
		{
			base.OnPause ();
			
			var state = _db.State;
			
		}
		
		protected override void OnDestroy ()
		{
			
			base.OnDestroy ();
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
		}
		
		protected override void OnRestart ()
		{
			base.OnRestart ();
			// Back from an activity that closed the connection (ItemsListActivity, ObjectAttachmentActivity)
			if (_db != null && _db.State == System.Data.ConnectionState.Closed) { _db.Open(); }
		}
		
		// Handles intents delivered to the running instance. An attachment URI is saved first;
		// otherwise the "Section" and "ItemID" extras select a tab and page to an item, or refresh
		// an item in the current fragment.
		protected override void OnNewIntent (Intent intent)
		{
			base.OnNewIntent (intent);

			if (db.State == System.Data.ConnectionState.Closed)
			{ this._db.Open(); }
			
			
			string action = intent.Action;
			string type = intent.Type;
			
			Android.Net.Uri dataUri = intent.Data;
			
			IList<IParcelable> extraStreams = intent.GetParcelableArrayListExtra(Intent.ExtraStream);
			ClipData clipData = intent.ClipData;
			
			
			// A data URI, as view intents carry, is handled alone, and any ClipData is ignored.
			if (dataUri != null)
			{
				string uriScheme = dataUri.Scheme;
				
				ProcessAttachment(dataUri, type);
				return;
			}
			
			// Every ClipData item is processed with the one MIME type of the intent.
			if (clipData != null)
			{
				for (int i = 0; i < clipData.ItemCount; i++)
				{
					Android.Net.Uri itemUri = clipData.GetItemAt(i).Uri;
					string itemScheme = itemUri.Scheme;
					
					ProcessAttachment(itemUri, type);
				}
				return;
			}
			
			// See if it's going to a specific item in the project
			
			string section = intent.GetStringExtra("Section");
			// A missing ItemID gives 0, so nothing below runs.
			int itemID = intent.GetIntExtra("ItemID", 0);
			
			// Go To ...
			if (itemID > 0)
			{
				// Each GoTo writes the ID and selects the tab before PageTo is called on that
				// tab's fragment field. If the tab was newly selected, the field already holds the
				// fresh fragment. If it was already selected, no new fragment is made and the
				// existing one is paged.
				if (section.Equals("Characters"))
				{
					GoToCharacterID(itemID);
					characterViewPager.PageToCurrentCharacter();
				}
				else if (section.Equals("SceneLocations"))
				{
					GoToLocationID(itemID);
					sceneLocationViewPager.PageToCurrentSceneLocation();
				}
				else if (section.Equals("SceneSetups"))
				{
					GoToSceneSetupID(itemID);
					setupsViewPager.PageToCurrentSetup();
				}
				else if (section.Equals("ScenePayoffs"))
				{
					GoToScenePayoffID(itemID);
					payoffsViewPager.PageToCurrentPayoff();
				}
				else if (section.Equals("AttachedObjects"))
				{
					GoToAttachmentID(itemID);
					attachmentsViewPager.PageToCurrentAttachedObject();
				}
				else if (section.Equals("Notes"))
				{
					GoToNoteID(itemID);
					notesViewPager.PageToCurrentNote();
				}
				else if (section.Equals("SceneCardsOnBoard"))
				{
					GoToSceneCardID(itemID);
					// The board fragment receives false here and true for
					// SelectPositionForSceneCard and FilteringTheBoard.
					boardViewPager.PageToCurrentSceneCard(false);
				}
				else if (section.Equals("LitterBoxSceneCards"))
				{
					GoToLitterBoxSceneCardID(itemID);
					litterBoxViewPager.PageToCurrentSceneCard(false);
				}
				else if (section.Equals("SelectPositionForSceneCard"))
				{
					GoToSceneCardID(itemID);
					boardViewPager.PageToCurrentSceneCard(true);
				}
				else if (section.Equals("FilteringTheBoard"))
				{
					// Only itemID 1 does anything for this section; other positive values are
					// ignored.
					if (itemID == 1)
					{
						// Reset "LastVisibleSceneCardID" to zero so it pages
						// to first card on board when Board tab appears
						GoToSceneCardID(0);
						boardViewPager.PageToCurrentSceneCard(true);
					}
				}
				// These Sections have no corresponding tabs.
				// They have their own buttons to edit the objects.
				else if (section.Equals("CharacterObject"))
				{
					// These sections refresh an object in the fragment already shown, without
					// changing tab. The two scene-card sections pick the litter box fragment when
					// index 3 is selected and the board otherwise.
					characterViewPager.RefreshCharacterObject(itemID);
				}
				else if (section.Equals("SceneLocationObject"))
				{
					sceneLocationViewPager.RefreshSceneLocationObject(itemID);
				}
				else if (section.Equals("SceneCardObject"))
				{
					(ActionBar.SelectedNavigationIndex == 3 ? litterBoxViewPager : boardViewPager).RefreshSceneCardObject(itemID);
				}
				else if (section.Equals("SceneCardCharacter"))
				{
					(ActionBar.SelectedNavigationIndex == 3 ? litterBoxViewPager : boardViewPager).RefreshSceneCardCharacter(itemID);
				}

			}
		}
		
		protected override void OnPostResume ()
		{
			base.OnPostResume ();
		}
		
		protected override void OnSaveInstanceState (Android.OS.Bundle outState)
		{
			base.OnSaveInstanceState (outState);
			
			// Stores the position under its own key, separate from the LastSelectedAndroidTab row
			// that OnCreate reads.
			outState.PutInt("_LastActionBarTab", this.ActionBar.SelectedTab.Position);
		}
		
		public bool OwnsComplete {
			get { return _ownsComplete; }
		}
			
		// All tabs share one handler, which decides what to show from the tab's position alone.
		void AddTabToActionBar(int labelResourceId, int iconResourceId)
		{
			Android.App.ActionBar.Tab tab = this.ActionBar.NewTab()
				.SetText(labelResourceId)
					.SetIcon(iconResourceId);
			
			tab.TabSelected+= TabOnTabSelected;
			
			this.ActionBar.AddTab(tab);
		}
		
		private void TabOnTabSelected(object sender, Android.App.ActionBar.TabEventArgs tabEventArgs )
		{
			Android.App.ActionBar.Tab tab = (Android.App.ActionBar.Tab)sender;
			// One transaction per selection. Each case commits it once, and the default case
			// leaves it uncommitted.
			Android.Support.V4.App.FragmentTransaction _ft = this.SupportFragmentManager.BeginTransaction();
			
			// The guard skips the write while only the first tab exists. During OnCreate this
			// keeps the stored tab from being overwritten with 0 before it is read back.
			if (this.ActionBar.TabCount > 1)
			{
				// Saves the position as a string. Failures, such as a missing DefaultSetting
				// table, are swallowed so that switching tabs still works.
				SqliteCommand _cmd = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastSelectedAndroidTab'", db);
				try
				{
		            _cmd.Parameters.Add("@SettingValue", System.Data.DbType.String);
		            _cmd.Parameters["@SettingValue"].Value = tab.Position.ToString();
	            	_cmd.ExecuteNonQuery();
				}
				catch (Exception)
				{}
				finally
				{
					_cmd.Dispose();
				}
			}
			
			switch (tab.Position)
			{
				case 0:
					TitleLoglineFragment tlfrag = new TitleLoglineFragment();
					// The tags are how fragments are found later; ColorCodeChanged looks up
					// "COLORCODES".
					_ft.Replace(Resource.Id.contentFrame, tlfrag, "TITLELOGLINE");
					_ft.Commit();
					break;
				case 1:
					BeatsViewPagerFragment bsfrag = new BeatsViewPagerFragment();
					_ft.Replace(Resource.Id.contentFrame, bsfrag, "BEATS");
					_ft.Commit();
					break;
				case 2:
					// A locked tab shows the upgrade screen and leaves its fragment field
					// unchanged, so it keeps null or an older fragment.
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}
					
					boardViewPager = new BoardViewPagerFragment(1);
					_ft.Replace(Resource.Id.contentFrame, boardViewPager, "THEBOARD");
					_ft.Commit();	
					break;
				case 3:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					litterBoxViewPager = new BoardViewPagerFragment(2);
					_ft.Replace(Resource.Id.contentFrame, litterBoxViewPager, "LITTERBOX");
					_ft.Commit();	
					break;
				case 4:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					characterViewPager = new CharactersViewPagerFragment();
					_ft.Replace(Resource.Id.contentFrame, characterViewPager, "CHARACTERS");
					_ft.Commit();	
					break;
				case 5:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					sceneLocationViewPager = new LocationsViewPagerFragment();
					_ft.Replace(Resource.Id.contentFrame, sceneLocationViewPager, "LOCATIONS");
					_ft.Commit();	
					break;
				case 6:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					setupsViewPager = new SetupsViewPagerFragment();
					_ft.Replace(Resource.Id.contentFrame, setupsViewPager, "SETUPS");
					_ft.Commit();
					break;
				case 7:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					payoffsViewPager = new PayOffsViewPagerFragment();
					_ft.Replace(Resource.Id.contentFrame, payoffsViewPager, "PAYOFFS");
					_ft.Commit();	
					break;
				case 8:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					attachmentsViewPager = new AttachmentsViewPagerFragment();
					_ft.Replace(Resource.Id.contentFrame, attachmentsViewPager, "ATTACHMENTS");
					_ft.Commit();	
					break;
				case 9:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					notesViewPager = new NotesViewPagerFragment();
					_ft.Replace(Resource.Id.contentFrame, notesViewPager, "NOTES");
					_ft.Commit();	
					break;
				case 10:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					GreenlightFragment gfrag = new GreenlightFragment();
					_ft.Replace(Resource.Id.contentFrame, gfrag, "GREENLIGHT");
					_ft.Commit();	
					break;
				case 11:
					if (! OwnsComplete)
					{
						upgradeFragment = new UpgradeFragment();
						_ft.Replace(Resource.Id.contentFrame, upgradeFragment, "UPGRADE");
						_ft.Commit();
						break;
					}

					ColorCodesFragment cfrag = new ColorCodesFragment();
					_ft.Replace(Resource.Id.contentFrame, cfrag, "COLORCODES");
					_ft.Commit();	
					break;
				// Positions outside 0 to 11 leave the content frame as it is.
				default:
					break;
			};
		}
				
		// ClearTop returns to an existing ProjectsListActivity in the task, finishing the
		// activities above it.
		public Intent SupportParentActivityIntent()
		{
			return new Intent(this, typeof(ProjectsListActivity)).SetFlags(ActivityFlags.ClearTop);
		}
		
		public override bool OnMenuItemSelected (int featureId, IMenuItem item)
		{
		    // The Home (up) item starts the parent screen, and the base handler still runs
		    // afterwards.
		    if (Android.Resource.Id.Home == item.ItemId)
		    {
    			StartActivity(SupportParentActivityIntent());
		    }
		    return base.OnMenuItemSelected(featureId, item);
		}
			
		// Shows a short toast only.
		void GestureLeft()
		{
			Toast.MakeText(this, "Gesture Left", ToastLength.Short).Show();
		}	
			
		void GestureRight()
		{
			Toast.MakeText(this, "Gesture Right", ToastLength.Short).Show();
		}
		
		public override bool OnTouchEvent (MotionEvent e)
		{
			return base.OnTouchEvent (e);
		}

		public bool OnDown (MotionEvent e)
		{
			return false;
		}
		// Returns true, marking the fling as consumed after showing a toast; the other gesture
		// methods return false or do nothing.
		public bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			Toast.MakeText(this, "Fling velocity:  x ", ToastLength.Short).Show();
			return true;
		}
		public void OnLongPress (MotionEvent e)
		{}
		public bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			return false;
		}
		public void OnShowPress (MotionEvent e)
		{}
		public bool OnSingleTapUp (MotionEvent e)
		{
			return false;
		}
		
		// Rebuilds the board fragment with the same argument and tag as tab case 2. It does not
		// check OwnsComplete or which tab is selected.
		public void RefreshBoard()
		{		
            Android.Support.V4.App.FragmentTransaction _ft = this.SupportFragmentManager.BeginTransaction();

			boardViewPager = new BoardViewPagerFragment(1);
			_ft.Replace(Resource.Id.contentFrame, boardViewPager, "THEBOARD");
			_ft.Commit();	
		}

		// Rebuilds the litter box fragment with argument 2 and tag "LITTERBOX", with no check of
		// the selected tab.
		public void RefreshLitterBox()
		{		
            Android.Support.V4.App.FragmentTransaction _ft = this.SupportFragmentManager.BeginTransaction();

			litterBoxViewPager = new BoardViewPagerFragment(2);
			_ft.Replace(Resource.Id.contentFrame, litterBoxViewPager, "LITTERBOX");
			_ft.Commit();	
		}
		
		public void GoToTitleLogline()
		{
			// Finds the tab by its localized label, not by position, and writes no setting.
			string theTab = Resources.GetString(Resource.String.TitleLogline);

			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (String.Compare(this.ActionBar.GetTabAt(i).Text, theTab) == 0)
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}
		
		// Stores the setup ID as LastVisibleSetupID, then selects the tab whose text matches the
		// Setups label. The write comes first, so the value is in the table before a new fragment
		// for that tab is built. If no label matches, no tab changes. A database error here is not
		// caught.
		public void GoToSceneSetupID (int sceneSetupID)
		{
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleSetupID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = sceneSetupID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.Setups);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (String.Compare(this.ActionBar.GetTabAt(i).Text, theTab) == 0)
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
		}

		// Same steps as GoToSceneSetupID, using LastVisibleLitterBoxCardID and the LitterBox
		// label. Labels are compared with ordinal Equals instead of String.Compare.
		public void GoToLitterBoxSceneCardID (int sceneCardID)
		{
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleLitterBoxCardID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = sceneCardID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.LitterBox);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (this.ActionBar.GetTabAt(i).Text.Equals(theTab))
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}
		
		// Uses LastVisibleSceneCardID and the Board label. FilteringTheBoard passes 0 here.
		public void GoToSceneCardID (int sceneCardID)
		{
			
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleSceneCardID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = sceneCardID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.Board);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (this.ActionBar.GetTabAt(i).Text.Equals(theTab))
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}
		
		// Uses LastVisiblePayoffID and the Payoffs label.
		public void GoToScenePayoffID (int scenePayoffID)
		{
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisiblePayoffID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = scenePayoffID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.Payoffs);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (String.Compare(this.ActionBar.GetTabAt(i).Text, theTab) == 0)
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}
		
		// Uses LastVisibleCharacterID and the Characters label.
		public void GoToCharacterID (int characterID)
		{
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleCharacterID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = characterID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.Characters);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (String.Compare(this.ActionBar.GetTabAt(i).Text, theTab) == 0)
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}
		
		// These Reset methods delegate to the fragment field, which is null until its tab has been
		// shown with OwnsComplete true.
		public void ResetCharacters()
		{
			characterViewPager.ResetCharacters();
		}

		public void ResetSetups()
		{
			setupsViewPager.ResetSetups();
		}

		public void ResetPayoffs()
		{
			payoffsViewPager.ResetPayoffs();
		}

		// Uses LastVisibleLocationID and the Locations label.
		public void GoToLocationID (int locationID)
		{
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleLocationID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = locationID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.Locations);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (String.Compare(this.ActionBar.GetTabAt(i).Text, theTab) == 0)
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}

		public void ResetSceneLocations()
		{
			sceneLocationViewPager.ResetSceneLocations();
		}

		// The "DatabasePath" extra carries the full connection string, including "Data Source=",
		// not a bare path. The connection is closed before the editor starts, and OnRestart or db
		// reopens it on return. The other Edit methods differ only in the Section value.
		public void EditCharacterObjectWithID(int characterObjectID)
		{
			Intent intentObjectEdit = new Intent(this, typeof(ObjectAttachmentActivity));
			
			intentObjectEdit.PutExtra("Section", "CharacterObject");
			intentObjectEdit.PutExtra("ItemID", characterObjectID);
			intentObjectEdit.PutExtra("DatabasePath", db.ConnectionString);

			db.Close();

			this.StartActivity(intentObjectEdit);
		}
		
		public void EditSceneCardCharacterWithID(int sceneCardCharacterID)
		{
			Intent intentObjectEdit = new Intent(this, typeof(ObjectAttachmentActivity));
			
			intentObjectEdit.PutExtra("Section", "SceneCardCharacter");
			intentObjectEdit.PutExtra("ItemID", sceneCardCharacterID);
			intentObjectEdit.PutExtra("DatabasePath", db.ConnectionString);

			db.Close();

			this.StartActivity(intentObjectEdit);
		}
		
		public void EditSceneLocationObjectWithID(int sceneLocationObjectID)
		{
			Intent intentObjectEdit = new Intent(this, typeof(ObjectAttachmentActivity));
			
			intentObjectEdit.PutExtra("Section", "SceneLocationObject");
			intentObjectEdit.PutExtra("ItemID", sceneLocationObjectID);
			intentObjectEdit.PutExtra("DatabasePath", db.ConnectionString);

			db.Close();

			this.StartActivity(intentObjectEdit);
		}

		public void EditSceneCardObjectWithID(int sceneCardObjectID)
		{
			Intent intentObjectEdit = new Intent(this, typeof(ObjectAttachmentActivity));
			
			intentObjectEdit.PutExtra("Section", "SceneCardObject");
			intentObjectEdit.PutExtra("ItemID", sceneCardObjectID);
			intentObjectEdit.PutExtra("DatabasePath", db.ConnectionString);

			db.Close();

			this.StartActivity(intentObjectEdit);
		}
		
		// Uses LastVisibleAttachmentID and the Attachments label.
		public void GoToAttachmentID (int attachmentID)
		{
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleAttachmentID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = attachmentID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.Attachments);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (String.Compare(this.ActionBar.GetTabAt(i).Text, theTab) == 0)
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}
		
		public void ResetAttachments()
		{
			attachmentsViewPager.ResetAttachments();
		}

		public void ResetNotes()
		{
			notesViewPager.ResetNotes();
		}

		// Uses LastVisibleNoteID and the Notes label.
		public void GoToNoteID (int noteID)
		{
			SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleNoteID'", db);
            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
            lastDefaultsID.Parameters["@SettingValue"].Value = noteID.ToString();
            lastDefaultsID.ExecuteNonQuery();
            lastDefaultsID.Dispose();

			string theTab = Resources.GetString(Resource.String.Notes);
			
			for (int i = 0; i < this.ActionBar.TabCount; i++)
			{
				if (String.Compare(this.ActionBar.GetTabAt(i).Text, theTab) == 0)
				{
					this.ActionBar.SetSelectedNavigationItem(i);
					break;
				}
			}
			
		}
		
		// FindFragmentByTag returns null once another tab has replaced the color codes fragment.
		// Call this only while that tab is shown.
		public void ColorCodeChanged(ColorCode colorCode)
		{
			
			ColorCodesFragment colorCodesFragment = (ColorCodesFragment) SupportFragmentManager.FindFragmentByTag("COLORCODES");
			
			colorCodesFragment.ColorCodeSaved(colorCode);
			
		}
		
		// Compares the URI authority with a fixed provider name; a null authority gives false.
		public static bool isMediaDocument(Android.Net.Uri uri)
		{
			return "com.android.providers.media.documents".Equals(uri.Authority);
		}	
		
		// Images are classified by their leading bytes and saved through SaveAttachment. Octet
		// streams are dropped, and anything else is stored as a raw attached object.
		private void ProcessAttachment(Android.Net.Uri uri, string receivedType)
		{
			String path = uri.Path;

			// IF receivedType it's an image ... we need to determine what type of image it is
			if (receivedType.StartsWith("image"))
			{
				ContentResolver cualContesolver = this.ContentResolver;
				String type = cualContesolver.GetType(uri);
				
				List<byte> receivedBytesList = new List<byte>();
			    byte[] receivedFirstBytes = null;
				// The first read, up to 4096 bytes, is kept for header matching, and every read is
				// appended to the list. Reads of 4096, 4096 and 1808 bytes give a 4096-byte first
				// chunk and 10000 bytes in total.
				using (System.IO.Stream receiver = this.ContentResolver.OpenInputStream(uri))
				{
					//Get bytes
					byte[] receivedBytes = new byte[4096];
					int numBytesRead = 0;
					while ((numBytesRead = receiver.Read(receivedBytes, 0, receivedBytes.Length)) > 0)
					{
						if (receivedFirstBytes == null)
						{
							receivedFirstBytes = new byte[numBytesRead];
							Array.Copy(receivedBytes, 0, receivedFirstBytes, 0, numBytesRead);
						}
						receivedBytesList.AddRange(receivedBytes.Take(numBytesRead));
					}
				}
				
				List<ImageHeader> headers = new List<ImageHeader>();
				headers.Add(ImageHeader.GIF87a);
				headers.Add(ImageHeader.GIF89a);
				headers.Add(ImageHeader.JPG);
				headers.Add(ImageHeader.PNG);
				
				// Headers are tried in the order added. A GIF match saves nothing and the loop
				// continues, and with no JPG or PNG match the method returns without saving.
				foreach (ImageHeader currHeader in headers)
				{
			        byte[] currHeaderBuffer = new byte[currHeader.header.Length];
			        // The first chunk must be at least as long as the header. An empty stream
			        // leaves receivedFirstBytes null, and Array.Copy then throws.
			        Array.Copy(receivedFirstBytes, currHeaderBuffer, currHeader.header.Length);
					
					if (currHeaderBuffer.SequenceEqual(currHeader.header))
					{
						if (currHeader.name.Equals("JPG"))
						{
							// The URI's last path segment is the base name; SaveAttachment appends
							// the extension.
							SaveAttachment(receivedBytesList.ToArray(), AttachmentType.JPG, uri.LastPathSegment, receivedType);
							return;
						}
						else if (currHeader.name.Equals("PNG"))
						{
							SaveAttachment(receivedBytesList.ToArray(), AttachmentType.PNG, uri.LastPathSegment, receivedType);
							return;
						}
					
					}
				}
			}
			else
			{
				// Types such as application/octet-stream are ignored without any message.
				if (receivedType.StartsWith("application") && receivedType.EndsWith("octet-stream"))
				{
					return;
				}
				
				// The Attachment is something else.  We need to grab it
				
				Screenplay screenplay  = new Screenplay();
				
				screenplay.InitWithDatabase(db);
				
				UtilityFunctions convertUntility = new UtilityFunctions();
				
				string fileName = uri.LastPathSegment;
				AttachedObject attachedObject = new AttachedObject();
				attachedObject.ScreenplayID = screenplay.ScreenplayID;
				attachedObject.FileName = fileName;
				attachedObject.MimeType = receivedType;
				attachedObject.Title = fileName;
				// ObjectType 2 marks a non-image here; SaveAttachment uses 1 for images.
				attachedObject.ObjectType = 2; // Other Object - not an image
				// The row is inserted before content is saved, so the object exists in the table
				// first.
				attachedObject.InsertIntoDatabase(db);
				
				List<byte> receivedBytesList = new List<byte>();
				using (System.IO.Stream receiver = this.ContentResolver.OpenInputStream(uri))
				{
					//Get bytes
					byte[] receivedBytes = new byte[4096];
					int numBytesRead = 0;
					while ((numBytesRead = receiver.Read(receivedBytes, 0, receivedBytes.Length)) > 0)
					{
						receivedBytesList.AddRange(receivedBytes.Take(numBytesRead));
					}
				}
				
				System.IO.MemoryStream attachmentFile = new System.IO.MemoryStream();
				
				// Opens the URI a second time and copies it into memory; this stream is what
				// SaveObject receives.
				UtilityFunctions.CopyStreamToMemoryStream(this.ContentResolver.OpenInputStream(uri), attachmentFile);
							
				attachedObject.SaveObject(attachmentFile);

				Android.Content.PM.ApplicationInfo applicationInfo = new Android.Content.PM.ApplicationInfo();

				int currentTab = this.ActionBar.SelectedNavigationIndex;
				// Compares the current tab's text with the literal "Attachments", not the
				// localized resource string. Only when that matches, and the user owns the
				// complete version, is the attachments list refreshed.
				if (OwnsComplete && this.ActionBar.GetTabAt(currentTab).Text.Equals("Attachments"))
				{
					attachmentsViewPager.ResetAttachments();
					
					// The new object's ID becomes the last visible attachment, so the list pages
					// to it.
					SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleAttachmentID'", db);
		            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
		            lastDefaultsID.Parameters["@SettingValue"].Value = attachedObject.AttachedObjectID.ToString();
		            lastDefaultsID.ExecuteNonQuery();
		            lastDefaultsID.Dispose();
					
					attachmentsViewPager.PageToCurrentAttachedObject();
				}
				
				// The toast is shown whether or not the attachments list was refreshed.
				Toast.MakeText(this, "Attachment saved to " + screenplay.ScreenplayTitle, ToastLength.Long).Show();
			}
		}	
		
		// Stores raw bytes without setting MimeType or ObjectType. Unlike the other save paths, it
		// refreshes the attachments list without checking OwnsComplete.
		private void SaveFileAttachment(byte[] file, string fileName, string receivedType)
		{
			Screenplay screenplay = new Screenplay();
			 
			screenplay.InitWithDatabase(db);
			
			UtilityFunctions convertUntility = new UtilityFunctions();
			
			AttachedObject attachedObject = new AttachedObject();
			attachedObject.ScreenplayID = screenplay.ScreenplayID;
			attachedObject.FileName = fileName;
			attachedObject.Title = fileName;
			attachedObject.InsertIntoDatabase(db);
			
			using (System.IO.MemoryStream attachmentFile = new System.IO.MemoryStream(file))
			{	
				attachedObject.SaveObject(attachmentFile);
			}
			
			int currentTab = this.ActionBar.SelectedNavigationIndex;
			if (this.ActionBar.GetTabAt(currentTab).Text.Equals("Attachments"))
			{
				attachmentsViewPager.ResetAttachments();
				
				SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleAttachmentID'", db);
	            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
	            lastDefaultsID.Parameters["@SettingValue"].Value = attachedObject.AttachedObjectID.ToString();
	            lastDefaultsID.ExecuteNonQuery();
	            lastDefaultsID.Dispose();
				
				attachmentsViewPager.PageToCurrentAttachedObject();
			}
		}
		
		// Builds a full-size and a thumbnail bitmap from the image bytes, both rotated by the
		// orientation read from those bytes. Each is then written in the format found by
		// ProcessAttachment.
		private void SaveAttachment(byte[] file, AttachmentType attachmentType, string filename, string receivedType)
		{
			
			Screenplay screenplay = new Screenplay();
			 
			screenplay.InitWithDatabase(db);
			
			UtilityFunctions convertUntility = new UtilityFunctions();
			
			AttachedObject attachedObject = new AttachedObject();
			attachedObject.ScreenplayID = screenplay.ScreenplayID;
			attachedObject.MimeType = receivedType;
			attachedObject.ObjectType = 1; // Image
			// Inserted before the file name is known; the name is set and saved below.
			attachedObject.InsertIntoDatabase(db);
			
			// 640 and 480, and 128 and 96 for the thumbnail, are the bounds passed to
			// bytesToUIImage.
			Android.Graphics.Bitmap bitmap = convertUntility.bytesToUIImage(file,
                                                                            640,
                                                                            480);
			
			Android.Graphics.Matrix rotationMatrix = new Android.Graphics.Matrix();
			
			int rotation = UtilityFunctions.GetImageOrientation(file);
			
			// SetRotate takes degrees. The same matrix is applied to the image and the thumbnail,
			// so both end up with the same orientation.
			rotationMatrix.SetRotate(rotation);
			
			Android.Graphics.Bitmap rotatedBitmap = Android.Graphics.Bitmap.CreateBitmap(bitmap,
			                                                                             0,
			                                                                             0,
			                                                                             bitmap.Width,
			                                                                             bitmap.Height,
			                                                                             rotationMatrix,
			                                                                             false);
		
			
		    Android.Graphics.Bitmap thumbnail = convertUntility.bytesToUIImage(file, 
                                                                               128, 
                                                                               96);
			
			Android.Graphics.Bitmap rotatedThumb = Android.Graphics.Bitmap.CreateBitmap(thumbnail,
			                                                                            0,
			                                                                            0,
			                                                                            thumbnail.Width,
			                                                                            thumbnail.Height,
			                                                                            rotationMatrix,
			                                                                            false);
		
			
			using (System.IO.MemoryStream attachmentStream = new System.IO.MemoryStream())
			{
				switch (attachmentType)
				{
					case (AttachmentType.PNG):
					{
						// Quality 100. PNG is lossless and ignores this value, while JPEG uses it.
						rotatedBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, attachmentStream);
					
						// The format's extension is appended to the base name and also used as the
						// title. Save is called before the content is written.
						attachedObject.FileName = filename + ".png";
						attachedObject.Title = attachedObject.FileName;
						attachedObject.Save();
					
						break;
					}
					case (AttachmentType.JPG):
					{
						rotatedBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, attachmentStream);
					
						attachedObject.FileName = filename + ".jpg";
						attachedObject.Title = attachedObject.FileName;
						attachedObject.Save();
					
						break;
					}
				}
				
				// Written for both formats. An AttachmentType matching neither case would leave
				// the stream empty.
				attachedObject.SaveObject(attachmentStream);
				
			}
			
			using (System.IO.MemoryStream thumbnailStream = new System.IO.MemoryStream())
			{
				switch (attachmentType)
				{
					case (AttachmentType.PNG):
					{
						rotatedThumb.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, thumbnailStream);
					
						break;
					}
					case (AttachmentType.JPG):
					{
						rotatedThumb.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, thumbnailStream);
					
						break;
					}
				}
				
				// The thumbnail is compressed in the same format as the full image.
				attachedObject.SaveThumbnail(thumbnailStream);
				
			}
			
			int currentTab = this.ActionBar.SelectedNavigationIndex;
			// Refreshes and pages the list only for users who own the complete version and are on
			// the tab labelled "Attachments".
			if (OwnsComplete && this.ActionBar.GetTabAt(currentTab).Text.Equals("Attachments"))
			{
				attachmentsViewPager.ResetAttachments();
				
				SqliteCommand lastDefaultsID = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleAttachmentID'", db);
	            lastDefaultsID.Parameters.Add("@SettingValue", System.Data.DbType.String);
	            lastDefaultsID.Parameters["@SettingValue"].Value = attachedObject.AttachedObjectID.ToString();
	            lastDefaultsID.ExecuteNonQuery();
	            lastDefaultsID.Dispose();
				
				attachmentsViewPager.PageToCurrentAttachedObject();
			}
			
			Toast.MakeText(this, "Attachment saved to " + screenplay.ScreenplayTitle, ToastLength.Long).Show();
			
		}
	}
}

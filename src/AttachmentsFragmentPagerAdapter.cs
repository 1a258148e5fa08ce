/*
 * Shows every stored AttachedObject as a page of a ViewPager, one lazily built AtachmentFragment
 * per attachment, ordered by SortAttachmentsByColor. The attachments list and the fragments array
 * are kept index-aligned and the same length, so each add or remove changes both together.
 * Fragment events come back here to delete, add, reorder or jump between attachments, and each
 * time the adapter is reassigned to the pager so it rebuilds its pages. The ID of the selected
 * page is saved in DefaultSetting, which lets construction and resets return to it.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using Android.OS;
using Android.App;
using Android.Util;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Runtime;
using Android.Locations;
using Android.Provider;
using Android.Animation;
using Android.Views.Animations;
using Android.Widget;

using Mono.Data.Sqlite;
using RensaVan.Adapters;

using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;

namespace RensaVan
{
	/// <summary>
	/// Acts as both the pager's adapter and its page-change listener, so page selection is observed
	/// by the same object that owns the data.
	/// </summary>
	internal class AttachmentsFragmentPagerAdapter:FragmentPagerAdapter , ViewPager.IOnPageChangeListener
	{
		#region Variable Declarations
		/// <summary>
		/// Index-aligned with fragments: entry x is the attachment shown by fragments[x].
		/// </summary>
		public List<AttachedObject>	attachments;
		/// <summary>
		/// Slots stay null until GetItem fills them; the array length, not the list, drives Count.
		/// </summary>
		AtachmentFragment[]		fragments;
		public ViewPager		viewPager;
		/// <summary>
		/// Used by InstantiateItem to add each page's fragment in its own transaction.
		/// </summary>
		Android.Support.V4.App.FragmentManager FragmentManager;
		ProjectActionBarActivity	myActionBarActivity;
		Context				thisContext;
		#endregion

		/// <summary>
		/// The list is loaded and sorted before the fragments array is sized from it, and the pager
		/// is given this adapter and listener before paging to the saved attachment.
		/// </summary>
		public AttachmentsFragmentPagerAdapter (Android.Support.V4.App.FragmentManager _FragmentManager, Android.Support.V4.App.FragmentActivity _myActionBarActivity, Context _context): base(_FragmentManager) 
		{
			this.FragmentManager = _FragmentManager;
			thisContext = _context;
			this.myActionBarActivity = (ProjectActionBarActivity)_myActionBarActivity;

			this.attachments = GetAttachmentObjects();
			var comparer = new SortAttachmentsByColor();
			attachments.Sort(comparer);

			this.fragments = new AtachmentFragment[attachments.Count];

			// An Id is set because InstantiateItem adds fragments to the container by
			// container.Id.
			this.viewPager = new ViewPager(_context) { Id = 214322, Adapter = this };

			this.viewPager.AddOnPageChangeListener(this);
			PageToCurrentAttachedObject();

		}

		/// <summary>
		/// Reloads only when the sorted order read from the database differs from the one in
		/// memory, which avoids rebuilding pages on every color pick.
		/// </summary>
		public void ResetAttachments()
		{
			var comparer = new SortAttachmentsByColor();

			var tempAttachments = GetAttachmentObjects();
			tempAttachments.Sort(comparer);

			bool needsReset = false;
			// Walks the freshly read list and compares the current list at the same position; a
			// position past the end of the current list (an item was added) also needs a reset.
			for(var x=0;x<tempAttachments.Count;x++)
			{
				// Only positions in the new list are checked, so a new list that is a prefix of
				// the current one does not trigger a reset.
				if(x >= attachments.Count || tempAttachments[x].AttachedObjectID != attachments[x].AttachedObjectID)
				{
					needsReset = true;
                    // Hides the keyboard through the first live fragment only, then stops.
                    for (var y = 0; y < fragments.Count(); y++)
                    {
                        if (fragments[y] != null)
                        {
                            fragments[y].HideKeyboard();
                            break;
                        } 
                    }


                    break;
				}
			}

			if(needsReset == true)
			{
				// Both collections are emptied and pager views dropped before reloading, so no
				// stale fragment is left at a reused index.
				attachments.Clear();
				viewPager.RemoveAllViews();
				Array.Resize(ref fragments, 0);

				attachments = GetAttachmentObjects();
				attachments.Sort(comparer);

				fragments = new AtachmentFragment[attachments.Count];
				// Reassigning the adapter makes the pager query Count and GetItem again for the
				// new list.
				viewPager.Adapter = this;
				PageToCurrentAttachedObject();
			}
		}

		/// <summary>
		/// Pages to the saved ID; for example, saved ID 7 sitting at index 2 selects page 2. If the
		/// ID is not in the list, the current page is kept.
		/// </summary>
		public void PageToCurrentAttachedObject()
		{
			int lastVisibleAttachedObjectID = GetLastVisibleAttachedObjectID();
			for(var x=0;x<attachments.Count;x++)
			{
				if(attachments[x].AttachedObjectID == lastVisibleAttachedObjectID)
				{
					viewPager.SetCurrentItem(x, true);
					return;
				}
			}
		}

		public override int Count
		{
			get { return fragments.Count(); }
		}

		/// <summary>
		/// Builds the fragment for a slot on first request and subscribes all six handlers once;
		/// later calls return the cached fragment.
		/// </summary>
		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			if (this.fragments[position] == null)
			{
				this.fragments [position] = AtachmentFragment.NewAttachmentFragment (GetAttachmentAtPosition (position));
				this.fragments [position].AttachmentRemoved += OnRemoveAttachmentFragment;
				this.fragments [position].ColorPickerClicked += OnColorPickerClicked;
				this.fragments [position].ConfigurationChanged += OnConfigurationChanged;
				this.fragments [position].cmdViewClick += OnCmdViewClick;
				this.fragments [position].lstAttachmentsItemClick += OnlstAttachmentsItemClick;
				this.fragments [position].AddNewAttachmentFragment += OnAddNewAttachmentFragment;
			}

			return this.fragments [position];
		}

		/// <summary>
		/// The length check covers slots that RemoveAttachment has already shifted out or cut off
		/// before the pager destroys the old page. Handlers are detached so a destroyed fragment no
		/// longer calls back.
		/// </summary>
		public  override void DestroyItem (ViewGroup 
		container, int position, Java.Lang.Object objectValue) {
			if (fragments.Length > position &&  this.fragments [position] != null) 
			{
				this.fragments [position].AttachmentRemoved -= OnRemoveAttachmentFragment;
				this.fragments [position].ColorPickerClicked -= OnColorPickerClicked;
				this.fragments [position].ConfigurationChanged -= OnConfigurationChanged;
				this.fragments [position].cmdViewClick -= OnCmdViewClick;
				this.fragments [position].lstAttachmentsItemClick -= OnlstAttachmentsItemClick; 
				this.fragments [position].AddNewAttachmentFragment -= OnAddNewAttachmentFragment;
				this.fragments [position] = null;
			}
			base.DestroyItem (container, position, objectValue);
		}

		/// <summary>
		/// Each page's fragment is added to the pager's container in its own committed transaction,
		/// tagged with its position.
		/// </summary>
		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			Android.Support.V4.App.Fragment fragment = GetItem (position);

			Android.Support.V4.App.FragmentTransaction fragmentTransaction = this.FragmentManager.BeginTransaction ();
			fragmentTransaction.Add(container.Id, fragment, "fragment:" + position);
			fragmentTransaction.Commit();

			return fragment;
		}
		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();
		}

		public AttachedObject GetAttachmentAtPosition (int position)
		{
			return this.attachments [position];
		}

		#region AtachmentFragment Editor Event Handlers
		public virtual void OnRemoveAttachmentFragment(View view, ViewGroup container, AttachedObject attachedObject)
		{
			for (var x = 0; x < fragments.Length; x++) 
			{
				if (fragments [x] != null && (fragments [x].attachedObject.AttachedObjectID == attachedObject.AttachedObjectID)) 
				{
					var DeleteCommand = new SqliteCommand ("DELETE FROM CharacterObject WHERE AttachedObjectID = @AttachedObjectID", myActionBarActivity.db);
					DeleteCommand.CommandType = CommandType.Text;
					DeleteCommand.Parameters.Add ("@AttachedObjectID", DbType.Int32);
					DeleteCommand.Parameters["@AttachedObjectID"].Value = attachedObject.AttachedObjectID;
					DeleteCommand.ExecuteNonQuery ();

					DeleteCommand.CommandText = "DELETE FROM SceneCardObject WHERE AttachedObjectID = @AttachedObjectID";
					DeleteCommand.ExecuteNonQuery ();

					DeleteCommand.CommandText = "DELETE FROM SceneLocationObject WHERE AttachedObjectID = @AttachedObjectID";
					DeleteCommand.ExecuteNonQuery ();
					DeleteCommand.Dispose ();

					attachedObject.Delete ();
					RemoveAttachment(x);
					this.viewPager.RemoveView(view);

					// Picks the page to show after removal. Deleting index 2 of 3 leaves 2 items,
					// so x=2 is past the end and page 1 is shown. Deleting the only item leaves
					// none, so a placeholder is added and page 0 is shown.
					int position;

					if(x<= (attachments.Count-1))
					{
						position = x;					//We'll stay on the current slot if it exists.
					}else if(x > 0)
					{
						position = x-1;
					}else
					{
						//Adding Attachment for case where we wiped out the last one.
						AddAttachment(true);
						position = 0;
					}

					viewPager.Adapter = this;
					viewPager.SetCurrentItem(position, true);
					break;
				}
			}
		}

		/// <summary>
		/// Shifts later fragments left by one and shrinks the array to match the list. For example,
		/// [A,B,C] with position 1 becomes [A,C].
		/// </summary>
		public void RemoveAttachment(int position)
		{
			attachments.RemoveAt (position);

			// Move all the fragments after this leftwards 1 position
			for (var x = position; x < (fragments.Length-1); x++) {
				fragments [x] = fragments [x + 1];
			}

			// Resize Array to shrink by 1
			Array.Resize (ref fragments, fragments.Length - 1);
		}

		/// <summary>
		/// When any placeholder with ID 0 exists, the item at index 0 is dropped before a stored
		/// attachment is appended and shown as the last page.
		/// </summary>
		public virtual void OnAddNewAttachmentFragment ()
		{
			if (attachments.Where (x => x.AttachedObjectID == 0).FirstOrDefault () != null)
				RemoveAttachment (0);
			
			AddAttachment (false);
			viewPager.Adapter = this;
			viewPager.SetCurrentItem (attachments.Count - 1, true);
		}

		/// <summary>
		/// A default attachment keeps ID 0 and is not stored; otherwise it is inserted into the
		/// database. It is appended unsorted, and the array gains an empty slot for it.
		/// </summary>
		public void AddAttachment(bool defaultAttachment = false)
		{
			Screenplay myScreenplay = new Screenplay ();
			myScreenplay.InitWithDatabase (myActionBarActivity.db);

			AttachedObject newObject = new AttachedObject ();
			newObject.ScreenplayID = myScreenplay.ScreenplayID;

			if(defaultAttachment)
				newObject.AttachedObjectID = 0;
			else
				newObject.InsertIntoDatabase (myActionBarActivity.db);
			


			newObject.AddingAsBrandNew = true;
			attachments.Add (newObject);
			Array.Resize(ref fragments, fragments.Length + 1);
		}

		#endregion

		/// <summary>
		/// Reads IDs in ascending order and loads each one. A read error is swallowed and keeps
		/// whatever was already collected, and an empty result becomes a single ID 0 placeholder,
		/// so the list returned is never empty.
		/// </summary>
		public List<AttachedObject> GetAttachmentObjects()
		{
			List<AttachedObject> objectList = new List<AttachedObject>();
			var GetObjectsCommand = new SqliteCommand ("SELECT AttachedObjectID FROM AttachedObject order by AttachedObjectID ", this.myActionBarActivity.db);
			GetObjectsCommand.CommandType = CommandType.Text;

			try
			{
				var reader = GetObjectsCommand.ExecuteReader ();
				while (reader.Read ()) 
				{
					var attachedObject = new AttachedObject ();
					attachedObject.InitWithID(Convert.ToInt32 (reader["AttachedObjectID"]), myActionBarActivity.db);
					objectList.Add (attachedObject);
				}

				reader.Close ();
				reader.Dispose ();
			}
			catch(Exception) {} //No attachments.
			   
			finally
			{
				GetObjectsCommand.Dispose ();
			}

			if(objectList.Count == 0)
			{
				//There are no attachments (or data) yet, add an empty one.
				var newObj = new AttachedObject ();
				newObj.AttachedObjectID	= 0;	//Null Object.
				objectList.Add (newObj);
			}
				
		 

			return objectList;
		}

		/// <summary>
		/// Only updates an existing setting row, and any error is ignored.
		/// </summary>
		public void UpdateLastVisibleAttachedObjectID(int AttachedObjectID)
		{
			var UpdateCommand = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleAttachmentID'", myActionBarActivity.db);

			try
			{
				UpdateCommand.Parameters.Add ("@SettingValue", DbType.String);
				UpdateCommand.Parameters["@SettingValue"].Value = AttachedObjectID.ToString ();
				UpdateCommand.ExecuteNonQuery ();
			}
			catch(Exception) {} //Oh Well
			finally
			{
				UpdateCommand.Dispose ();
			}
		}

		/// <summary>
		/// Returns 0 when the row is missing or the value cannot be read, because Convert.ToInt32
		/// of a null scalar is 0. That value matches a placeholder's ID.
		/// </summary>
		public int GetLastVisibleAttachedObjectID()
		{
			int lastVisibleAttachedObjectID = 0;

			var GetLastVisibleAttachedObjectIDCommand = new SqliteCommand ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleAttachmentID'", myActionBarActivity.db);

			try
			{
				lastVisibleAttachedObjectID = Convert.ToInt32( GetLastVisibleAttachedObjectIDCommand.ExecuteScalar ());

			}
			catch(Exception) {} //Oh Well
			finally
			{
				GetLastVisibleAttachedObjectIDCommand.Dispose ();
			}

			return lastVisibleAttachedObjectID;
		}
		#region No OP
		public virtual void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels)
		{
		}
		public virtual void OnPageScrollStateChanged (int state)
		{
		}
		#endregion

		/// <summary>
		/// Persists the selected page's ID so later rebuilds can return to it.
		/// </summary>
		public virtual void OnPageSelected (int position)
		{
			int AttachedObjectID = attachments [position].AttachedObjectID;
			UpdateLastVisibleAttachedObjectID(AttachedObjectID);
		}
		/// <summary>
		/// Builds a fresh adapter whose own pager is swapped for the existing container. The
		/// listener is moved from this adapter to the new one before paging.
		/// </summary>
		public virtual void OnConfigurationChanged (View view, ViewGroup container)
		{
			var pager = (ViewPager)container;
			var adapter = new AttachmentsFragmentPagerAdapter (FragmentManager, myActionBarActivity, thisContext);
			adapter.viewPager = pager;
			pager.RemoveOnPageChangeListener (this);
			pager.Adapter = adapter;
			pager.AddOnPageChangeListener (adapter);
			adapter.PageToCurrentAttachedObject ();
		}
		/// <summary>
		/// Color picks can change the color sort order, so the list is checked again and rebuilt if
		/// it differs.
		/// </summary>
		public virtual void OnColorPickerClicked (View view, ViewGroup container, AttachedObject attachedObject)
		{
			ResetAttachments ();
		}

		/// <summary>
		/// The list adapter shares this adapter's attachments list.
		/// </summary>
		public virtual AttachmentsListAdapter OnCmdViewClick (AttachedObject attachedObject)
		{
			return new AttachmentsListAdapter (myActionBarActivity, attachments, attachedObject.AttachedObjectID);
		}

		/// <summary>
		/// Finds the first index whose ID equals the ID at the clicked position, and pages there.
		/// </summary>
		public virtual void OnlstAttachmentsItemClick (int position)
		{
			for (var x = 0; x < attachments.Count; x++) {
				if (attachments [x].AttachedObjectID == attachments [position].AttachedObjectID) {
					viewPager.SetCurrentItem (x, true);
					break;
				}
			}
		}
	}
}

/*
 * Feeds note pages to a ViewPager it creates itself, with one NoteFragment per stored sticky note,
 * ordered by color. Notes are read from the StickyNote table; when none exist, an unsaved
 * placeholder with ID 0 stands in so the pager has a page. The fragments array runs parallel to
 * stickyNotes: slot i holds the fragment for note i, made lazily in GetItem and cleared in
 * DestroyItem. Every add, remove or reorder resizes both together and reassigns the adapter to
 * rebuild the pages. The adapter handles the fragments' events to delete, add, recolor and jump
 * between notes, and it records the last page shown in DefaultSetting so the pager reopens there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Mono.Data.Sqlite;

namespace RensaVan
{
	class NotesFragmentPagerAdapter : FragmentPagerAdapter, ViewPager.IOnPageChangeListener
	{
		/// <summary>
		/// Kept sorted by color except after an add, which appends; index i must match
		/// fragments[i].
		/// </summary>
		public List<StickyNote> stickyNotes;
		/// <summary>
		/// Its length is the page count; null slots are pages whose fragment hasn't been created
		/// yet.
		/// </summary>
		private NoteFragment[] fragments;
		private Android.Support.V4.App.FragmentManager fragmentManager;
		private ProjectActionBarActivity myActionBarActivity;
		private Context thisContext;
		public ViewPager viewPager;

		public NotesFragmentPagerAdapter(Android.Support.V4.App.FragmentManager _FragmentManager, Android.Support.V4.App.FragmentActivity _myActionBarActivity, Context _context)
			: base(_FragmentManager)
		{
			fragmentManager = _FragmentManager;
			thisContext = _context;
			myActionBarActivity = (ProjectActionBarActivity)_myActionBarActivity;

			stickyNotes = GetStickyNotes();
			//Sort sticky notes by color
			SortStickyNotesByColor ssnbc = new SortStickyNotesByColor();
			stickyNotes.Sort(ssnbc);

			fragments = new NoteFragment[stickyNotes.Count];
			viewPager = new ViewPager(_context) { Id = 214322, Adapter = this };

			viewPager.AddOnPageChangeListener(this);

			//Find position of current sticky note and set pager to open to it
			PageToCurrentNote();
		}

		/// <summary>
		/// Re-reads and re-sorts all notes, then compares IDs position by position and leaves the
		/// pages alone if nothing moved. For example, with A (color 2) then B (color 5), recoloring
		/// B to 1 sorts as B, A; the mismatch at index 0 causes a full rebuild. A single note can't
		/// be reordered, so that case returns at once.
		/// </summary>
		public void ResetNotes()
		{
			if (stickyNotes.Count == 1)
			{
				return;
			}

			//See if any colors have changed
			SortStickyNotesByColor ssnbc = new SortStickyNotesByColor();
			List<StickyNote> sortedList = GetStickyNotes();
			//Sort sticky notes by color
			sortedList.Sort(ssnbc);

			Boolean isOrderSame = true;
			for (int i = 0; i < sortedList.Count; i++)
			{
				if (sortedList[i].StickyNoteID != stickyNotes[i].StickyNoteID)
				{
					isOrderSame = false;
					for (int k = 0; k < fragments.Count(); k++)
					{
						if (fragments[k] != null)
						{
							// Hides the keyboard through the first live fragment only, since one
							// window token is enough.
							fragments[k].HideKeyboard();
							break;
						}
					}
					break;
				}
			}
			if (isOrderSame) { return; }

			stickyNotes.Clear();
			viewPager.RemoveAllViews();
			// Drops every fragment reference before a new array is sized to the reloaded list.
			Array.Resize(ref fragments, 0);

			stickyNotes = GetStickyNotes();
			//Sort sticky notes by color
			stickyNotes.Sort(ssnbc);

			fragments = new NoteFragment[stickyNotes.Count];
			viewPager.Adapter = this;

			//Find position of current sticky note and set pager to open to it
			PageToCurrentNote();
		}


		/// <summary>
		/// If no note has the saved ID, for example 0 while real notes exist, the pager stays on
		/// its current page.
		/// </summary>
		public void PageToCurrentNote()
		{
			int LastVisibleID = GetLastVisibleStickyNoteID();
			for (int i = 0; i < stickyNotes.Count; i++)
			{
				if (stickyNotes[i].StickyNoteID == LastVisibleID)
				{
					viewPager.SetCurrentItem(i, true);
					break;
				}
			}
		}

		public override int Count
		{
			// Derived from fragments rather than stickyNotes, so both must be resized together.
			get { return fragments.Count(); }
		}

		/// <summary>
		/// Each new fragment gets its six event subscriptions once, at creation; DestroyItem
		/// removes them.
		/// </summary>
		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			if (fragments[position] == null)
			{
				fragments[position] = NoteFragment.NewNoteFragment(GetStickyNoteAtPosition(position));

				fragments[position].AttachmentRemoved += OnRemoveAttachmentFragment;
				fragments[position].ColorPickerClicked += OnColorPickerClicked;
				fragments[position].ConfigurationChanged += OnConfigurationChanged;
				fragments[position].cmdViewClick += OnCmdViewClick;
				fragments[position].lstAttachmentsItemClick += OnlstAttachmentsItemClick;
				fragments[position].AddNewStickyNote += OnAddNewStickyNote;
			}
			return fragments[position];
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			// The bounds check covers pages destroyed after fragments has already shrunk from a
			// removal.
			if (fragments.Length > position)
			{
				if (fragments[position] != null)
				{
					fragments[position].AttachmentRemoved -= OnRemoveAttachmentFragment;
					fragments[position].ColorPickerClicked -= OnColorPickerClicked;
					fragments[position].ConfigurationChanged -= OnConfigurationChanged;
					fragments[position].cmdViewClick -= OnCmdViewClick;
					fragments[position].lstAttachmentsItemClick -= OnlstAttachmentsItemClick;
					fragments[position].AddNewStickyNote -= OnAddNewStickyNote;
					fragments[position] = null;
				}
			}
			// Removal goes through the activity's SupportFragmentManager in its own transaction,
			// matching how InstantiateItem adds pages.
			Android.Support.V4.App.FragmentTransaction ft = myActionBarActivity.SupportFragmentManager.BeginTransaction();
			ft.Remove((Android.Support.V4.App.Fragment)objectValue);
			ft.Commit();
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			Android.Support.V4.App.Fragment fragment = GetItem(position);

			Android.Support.V4.App.FragmentTransaction ft = myActionBarActivity.SupportFragmentManager.BeginTransaction();
			// The fragment is attached to the pager's container under the tag "fragment:" plus the
			// position.
			ft.Add(container.Id, fragment, "fragment:" + position);
			ft.Commit();

			return fragment;
		}

		public override void NotifyDataSetChanged()
		{
			base.NotifyDataSetChanged();
		}

		#region Attachment Fragment

		public StickyNote GetStickyNoteAtPosition(int position)
		{
			return stickyNotes[position];
		}

		/// <summary>
		/// Finds the page among created fragments by note ID and gives up if none matches. The row
		/// is deleted and both lists shrink. The same index is shown next if still in range,
		/// otherwise the previous one. If the list is now empty, a placeholder is added at page 0.
		/// For example, deleting index 2 of three notes leaves two, so page 1 is shown.
		/// </summary>
		public virtual void OnRemoveAttachmentFragment(Android.Views.View view, ViewGroup container, StickyNote attachedObject)
		{
			//Find which fragment it is
			int thisPage = -1;
			for (int i = 0; i < fragments.Length; i++)
			{
				if (fragments[i] != null)
				{
					if (fragments[i].StickyNote.StickyNoteID == attachedObject.StickyNoteID)
					{
						thisPage = i;
						break;
					}
				}
			}
			if (thisPage < 0) { return; }

			attachedObject.Delete();
			RemoveStickyNote(thisPage);
			viewPager.RemoveView(view);

			//Choose which sticky note should show next
			int newPage;
			if (thisPage <= stickyNotes.Count - 1)
			{
				newPage = thisPage;
			}
			else
			{
				if (thisPage > 0) { newPage = thisPage - 1; }
				else
				{
					AddStickyNote(true);
					newPage = 0;
				}
			}

			viewPager.Adapter = this;
			viewPager.SetCurrentItem(newPage, true);
		}

		/// <summary>
		/// Shifts later fragments down so slots stay aligned with notes; removing 1 from [f0, f1,
		/// f2] gives [f0, f2].
		/// </summary>
		private void RemoveStickyNote(int position)
		{
			//Removes the stickyNote and conducts the array resize
			stickyNotes.RemoveAt(position);
			for (int i = position; i < fragments.Length - 1; i++)
			{
				fragments[i] = fragments[i + 1];
			}
			Array.Resize(ref fragments, fragments.Length - 1);
		}

		/// <summary>
		/// The placeholder is removed first so it never sits beside a real note. The new note is
		/// appended at the end, not sorted by color, and the pager moves to it.
		/// </summary>
		public virtual void OnAddNewStickyNote()
		{
			//See if the default sticky note with ID 0 needs to be deleted
			StickyNote defaultSticky = stickyNotes.Where(x => x.StickyNoteID == 0).FirstOrDefault();
			if (defaultSticky != null)
			{
				RemoveStickyNote(0);
			}

			AddStickyNote(false);
			viewPager.Adapter = this;
			viewPager.SetCurrentItem(stickyNotes.Count - 1, true);
		}

		/// <summary>
		/// A placeholder keeps ID 0 and is not written; any other new note is inserted through the
		/// activity's connection. The fragments array grows by one null slot that GetItem fills
		/// later.
		/// </summary>
		public void AddStickyNote(Boolean defaultAttachment = false)
		{
			Screenplay thisScreenplay = new Screenplay();
			thisScreenplay.InitWithDatabase(myActionBarActivity.db);
			StickyNote attachedObject = new StickyNote();
			attachedObject.ScreenplayID = thisScreenplay.ScreenplayID;

			//Only default sticky notes have ID of 0
			if (defaultAttachment)
			{
				attachedObject.StickyNoteID = 0;
			}
			else
			{
				attachedObject.InsertIntoDatabase(myActionBarActivity.db);
			}
			stickyNotes.Add(attachedObject);

			Array.Resize(ref fragments, fragments.Length + 1);
		}

		/// <summary>
		/// Notes are read in ID order and each is loaded with InitWithID. Read errors are
		/// swallowed, so the list may be partial. An empty result becomes a single placeholder.
		/// </summary>
		public List<StickyNote> GetStickyNotes()
		{
			List<StickyNote> _StickyNotes = new List<StickyNote>();
			SqliteCommand dbcmd = new SqliteCommand("SELECT StickyNoteID FROM StickyNote order by StickyNoteID", myActionBarActivity.db);

			dbcmd.CommandType = System.Data.CommandType.Text;

			try
			{
				SqliteDataReader reader = dbcmd.ExecuteReader();

				while (reader.Read())
				{
					StickyNote _newAttachment = new StickyNote();
					_newAttachment.InitWithID(Convert.ToInt32(reader["StickyNoteID"]), myActionBarActivity.db);
					_StickyNotes.Add(_newAttachment);
				}
				reader.Close();
				reader.Dispose();
			}
			catch (Exception) { }
			finally { dbcmd.Dispose(); }
			if (_StickyNotes.Count == 0)
			{
				StickyNote defaultSticky = new StickyNote();
				defaultSticky.StickyNoteID = 0;
				_StickyNotes.Add(defaultSticky);
			}
			return _StickyNotes;
		}

		/// <summary>
		/// Stores the ID as text in the existing LastVisibleNoteID row; if that row is absent, the
		/// update changes nothing, and errors are ignored.
		/// </summary>
		public void UpdateLastVisibleStickyNoteID(int AttachedObjectID)
		{
			SqliteCommand cmd = new SqliteCommand("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleNoteID'", myActionBarActivity.db);

			try
			{
				cmd.Parameters.Add("@SettingValue", System.Data.DbType.String);
				cmd.Parameters["@SettingValue"].Value = AttachedObjectID.ToString(); cmd.ExecuteNonQuery();
			}
			catch (Exception)
			{ }
			finally
			{ cmd.Dispose(); }
		}

		/// <summary>
		/// Returns 0 when the setting row is missing, since Convert.ToInt32 maps null to 0, or when
		/// reading or converting fails.
		/// </summary>
		public int GetLastVisibleStickyNoteID()
		{
			int LastVisibleID = 0;

			SqliteCommand cmd = new SqliteCommand("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleNoteID'", myActionBarActivity.db);

			try
			{
				LastVisibleID = Convert.ToInt32(cmd.ExecuteScalar());
			}
			catch (Exception)
			{ }
			finally
			{ cmd.Dispose(); }
			return LastVisibleID;
		}

		#endregion

		#region Nightmare

		public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
		{ }

		public virtual void OnPageScrollStateChanged(int state)
		{ }

		/// <summary>
		/// Records each page the user lands on, so PageToCurrentNote can reopen it.
		/// </summary>
		public virtual void OnPageSelected(int position)
		{
			int StickyNoteID = stickyNotes[position].StickyNoteID;
			UpdateLastVisibleStickyNoteID(StickyNoteID);

		}

		public virtual void OnConfigurationChanged(Android.Views.View view, ViewGroup container)
		{
			((ViewPager)container).Adapter = this;
		}


		/// <summary>
		/// A color change can move the note, so the whole order is checked again.
		/// </summary>
		public virtual void OnColorPickerClicked(Android.Views.View view, ViewGroup container, StickyNote attachedObject)
		{
			ResetNotes();
		}

		public virtual NotesListAdapter OnCmdViewClick(StickyNote attachedObject)
		{
			return new NotesListAdapter(myActionBarActivity, stickyNotes, attachedObject.StickyNoteID);
		}

		/// <summary>
		/// Searches for the first note with the same ID as the one at the tapped position; with
		/// distinct IDs this is that position itself, and the pager scrolls there.
		/// </summary>
		public virtual void OnlstAttachmentsItemClick(int position)
		{
			//Need to scroll pager to position of attachment
			//Find position of current attachment
			int newPage = 0;
			for (int i = 0; i < stickyNotes.Count; i++)
			{
				if (stickyNotes[i].StickyNoteID == stickyNotes[position].StickyNoteID)
				{
					newPage = i;
					break;
				}
			}
			viewPager.SetCurrentItem(newPage, true);
		}
		#endregion
	}
}

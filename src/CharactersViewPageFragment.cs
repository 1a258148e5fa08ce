/*
 * Shows each character stored in the SQLite database as one swipeable page, with the hosting
 * fragment handing all work to an adapter it builds in OnCreateView. The adapter loads the
 * characters, sorts them by name and creates one CharacterFragment per position on demand,
 * subscribing to that fragment's events and unsubscribing when the pager destroys the page. The
 * characterList and fragments array are kept the same length and order, so index i names the same
 * character in both, and every add or remove resizes both together. Each page selection writes the
 * shown character's ID to the LastVisibleCharacterID setting, which is read back to restore the
 * position. An empty table is replaced by a placeholder character with ID 0, so the pager always
 * has at least one page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;

namespace RensaVan
{
	/// <summary>
	/// The adapter owns the ViewPager, which becomes this fragment's whole view, so the three
	/// public methods below only work after OnCreateView has run.
	/// </summary>
	public class CharactersViewPagerFragment : Android.Support.V4.App.Fragment
	{
		// Properties
		ProjectActionBarActivity myActionBarActivity;
		CharactersFragmentPagerAdapter charactersFragmentPagerAdapter;
		Context thisContext;


		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			// get the context
			thisContext = container.Context;
			// The cast requires the host activity to be a ProjectActionBarActivity, whose db
			// connection every adapter query uses.
			myActionBarActivity = (ProjectActionBarActivity)(Activity);
			charactersFragmentPagerAdapter = new CharactersFragmentPagerAdapter(ChildFragmentManager, myActionBarActivity, thisContext);
			charactersFragmentPagerAdapter.viewPager.SetBackgroundResource(Resource.Drawable.card_boarder);

			// set padding
			var padding = (int)Math.Round(App.ScreenWidth * 0.05);
			charactersFragmentPagerAdapter.viewPager.SetPadding(padding, 0, padding, 0);
			charactersFragmentPagerAdapter.viewPager.SetClipToPadding(false);
			charactersFragmentPagerAdapter.viewPager.PageMargin = 0;

			return charactersFragmentPagerAdapter.viewPager;
		}

		public void ResetCharacters() {
			charactersFragmentPagerAdapter.ResetCharacters ();
		}

		public void PageToCurrentCharacter() {
			charactersFragmentPagerAdapter.PageToCurrentCharacter ();
		}

		public void RefreshCharacterObject(int characterObjectID) {
			charactersFragmentPagerAdapter.RefreshCharacterObject (characterObjectID);
		}
	}



	/// <summary>
	/// The adapter is also the page-change listener, so each selection is saved through
	/// OnPageSelected.
	/// </summary>
	class CharactersFragmentPagerAdapter : FragmentPagerAdapter, ViewPager.IOnPageChangeListener
	{
		// Properties
		List<Character> characterList;
		/// <summary>
		/// Null entries are positions not yet created or already destroyed, and the array length is
		/// what Count reports.
		/// </summary>
		CharacterFragment[] fragments;

		Android.Support.V4.App.FragmentManager fragmentManager;
		ProjectActionBarActivity myActionBarActivity;
		Context thisContext;
		public ViewPager viewPager;


		/// <summary>
		/// Order matters here: the list must be loaded before fragments is sized from it, and the
		/// adapter must be attached before PageToCurrentCharacter moves the pager.
		/// </summary>
		public CharactersFragmentPagerAdapter(Android.Support.V4.App.FragmentManager _FragmentManager, Android.Support.V4.App.FragmentActivity _myActionBarActivity, Android.Content.Context _context) : base (_FragmentManager)
		{
			fragmentManager = _FragmentManager;
			thisContext = _context;
			myActionBarActivity = (ProjectActionBarActivity)_myActionBarActivity;

			characterList = GetCharacters ();
			var sortComparer = new SortCharactersByName ();
			characterList.Sort (sortComparer);
				
			fragments = new CharacterFragment[characterList.Count];

			viewPager = new ViewPager (_context);
			// InstantiateItem adds pages with transaction.Add(container.Id, ...), so the pager
			// needs an Id set.
			viewPager.Id = 214322;
			viewPager.Adapter = this;

			viewPager.AddOnPageChangeListener (this);

			PageToCurrentCharacter ();
		}


		/// <summary>
		/// A list holding a single entry, whether the placeholder or one real character, is never
		/// reloaded.
		/// </summary>
		public void ResetCharacters() {
			
			// if only one item, don't re-set
			if (characterList.Count == 1) {
				return;
			}

			var sortComparer = new SortCharactersByName ();
			var newCharacterList = GetCharacters ();
			newCharacterList.Sort (sortComparer);

			// see if anything changed
			bool anyChanges = newCharacterList.Count == characterList.Count;
			for (int i=0; i < newCharacterList.Count && i < characterList.Count; i++) {
				if (newCharacterList [i].CharacterID != characterList [i].CharacterID) {
					anyChanges = false;
					// Only the first live fragment found is asked to hide the keyboard.
					for (int j = 0; j < fragments.Count(); j++) {
						if (fragments[j] != null) {
							fragments[j].HideKeyboard();
							break;
						}
					}
					break;
				}
			}

			// if changes, reset it up
			if (!anyChanges) {
				// The old state is torn down, then the list is reloaded and fragments is resized
				// to match before NotifyDataSetChanged, so Count is correct when the pager asks
				// for it.
				characterList.Clear();
				viewPager.RemoveAllViews();
				Array.Resize(ref fragments, 0);
				viewPager.Adapter = this;

				// reset things
				characterList = GetCharacters();
				characterList.Sort (sortComparer);

				fragments = new CharacterFragment[characterList.Count];
				NotifyDataSetChanged ();
				viewPager.AddOnPageChangeListener (this);


				PageToCurrentCharacter();
			}
		}

		/// <summary>
		/// An ID of 0 (no setting, a failed read or the placeholder) or an ID not in the list
		/// leaves the current page unchanged.
		/// </summary>
		public void PageToCurrentCharacter() {
			// see where we left off
			int lastVisibleCharacterID = GetLastVisibleCharacterID();

			if (lastVisibleCharacterID != 0) {
				for (int i = 0; i < characterList.Count; i++) {
					if (characterList [i].CharacterID == lastVisibleCharacterID) {
						viewPager.SetCurrentItem (i, true);
						return;
					}
				}
			}
		}

		public void RefreshCharacterObject(int characterObjectID) {
			CharacterObject cObject = new CharacterObject();
			// The object's owning CharacterID is looked up through the first character's database,
			// which relies on the list never being empty, and only a fragment that already exists
			// is refreshed.
			cObject.InitWithID(characterObjectID, characterList[0].database);
			for (int i =0; i < characterList.Count; i++) {
				if (characterList [i].CharacterID == cObject.CharacterID) {
					if (fragments [i] != null) fragments [i].RefreshCharacterObjects ();
					return;
				}
			}
		}

		public override int Count {
			get { return fragments.Count(); }
		}

		/// <summary>
		/// Each fragment is created and subscribed once, and the cached instance is returned on
		/// later calls.
		/// </summary>
		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			if (fragments[position] == null) {
				fragments[position] = CharacterFragment.NewCharacterFragment(GetCharacterAtPosition(position));
				fragments[position].CharacterRemoved +=  OnCharacterRemoved;
				fragments[position].cmdViewClick += OnCmdViewClick;
				fragments[position].lstCharactersItemClick += OnlstCharactersItemClick;
				fragments[position].AddNewCharacter += OnAppendNewCharacter;
			}
			return fragments [position];
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue) {
			// unsubscribe
			if (fragments.Length > position) {
				if (fragments [position] != null) {
					fragments [position].CharacterRemoved -= OnCharacterRemoved;
					fragments [position].cmdViewClick -= OnCmdViewClick;
					fragments [position].lstCharactersItemClick -= OnlstCharactersItemClick;
					fragments [position].AddNewCharacter -= OnAppendNewCharacter;
					fragments [position] = null;
				}
			}
			base.DestroyItem (container, position, objectValue);
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var charFragment = GetItem (position);

			var transaction = fragmentManager.BeginTransaction ();
			// The fragment is added directly into the pager's container, tagged with its position.
			transaction.Add (container.Id, charFragment, "fragment:" + position);
			transaction.Commit ();

			return charFragment;
		}

		public override void NotifyDataSetChanged() {
			base.NotifyDataSetChanged ();
		}

		public Character GetCharacterAtPosition (int position)
		{
			return characterList[position];
		}

		public virtual void OnCharacterRemoved (View view, ViewGroup container, Character character)
		{
			for (int i=0; i < fragments.Length; i++) {
				if (fragments [i] != null) {
					if (fragments [i].Character.CharacterID == character.CharacterID) {
						// remove the character
						Mono.Data.Sqlite.SqliteCommand cmd = new Mono.Data.Sqlite.SqliteCommand (
							"DELETE FROM SceneCardCharacter WHERE CharacterID = @CharacterID", myActionBarActivity.db);
						cmd.CommandType = System.Data.CommandType.Text;
						cmd.Parameters.Add ("@CharacterID", System.Data.DbType.Int32);
						cmd.Parameters ["@CharacterID"].Value = character.CharacterID;
						cmd.ExecuteNonQuery ();

					    cmd.CommandText = "DELETE FROM CharacterObject WHERE CharacterID = @CharacterID";
						cmd.ExecuteNonQuery ();
						cmd.Dispose ();

						character.Delete();


						RemoveCharacter (i);
						viewPager.RemoveView (view);


						// Example with [A,B,C]: removing C at i=2 leaves two items, so the page
						// moves to 1; removing B at i=1 stays on 1, now C; removing a lone A adds
						// the placeholder and shows 0.
						int newIndex;
						if (i <= characterList.Count - 1) {
							newIndex = i;
						} else if (i > 0) {
							newIndex = i - 1;
						} else {
							// prevent from losing our only attachment!
							AddCharacter (true);
							newIndex = 0;
						}

						// Reassigning the adapter makes the pager rebuild from the new Count.
						viewPager.Adapter = this;
						viewPager.SetCurrentItem(newIndex, true);
						return;
					}
				}
			}
		}

		public void RemoveCharacter (int position)
		{
			characterList.RemoveAt (position);
			// Later fragments shift left one slot so they stay aligned with characterList after
			// RemoveAt, and then the last slot is dropped.
			for (int i = position; i < fragments.Length - 1; i++) {
				fragments [i] = fragments [i + 1];
			}

			Array.Resize (ref fragments, fragments.Length - 1);
		}

		public virtual void OnAppendNewCharacter ()
		{
			// remove first if necessary
			if(characterList.Where(x => x.CharacterID == 0).FirstOrDefault() != null) {
				RemoveCharacter (0);
			}


			AddCharacter ();
			viewPager.Adapter = this;
			// New characters go to the end rather than into name order until the next reset.
			viewPager.SetCurrentItem(characterList.Count - 1, true);
		}

		/// <summary>
		/// With defaultAttachment nothing is written and the ID is 0; otherwise the character is
		/// inserted and its ID saved as the last one shown.
		/// </summary>
		public void AddCharacter(bool defaultAttachment = false)
		{
			Screenplay screenplay = new Screenplay ();
			screenplay.InitWithDatabase (myActionBarActivity.db);

			Character character = new Character ();
			character.ScreenplayID = screenplay.ScreenplayID;

			if (defaultAttachment) {
				character.CharacterID = 0;
			} else {
				character.InsertIntoDatabase (myActionBarActivity.db);
				// update last visible index on screenplay
				UpdateLastVisibleCharacterID (character.CharacterID);
			}

			characterList.Add (character);

			// increase the size of the fragment array
			Array.Resize (ref fragments, fragments.Length + 1);
		}

		public virtual void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels)
		{
		}

		public virtual void OnPageScrollStateChanged (int state)
		{
		}

		/// <summary>
		/// Selecting the placeholder stores 0.
		/// </summary>
		public virtual void OnPageSelected (int position)
		{
			// get the character ID on the page
			int newCharacterID = characterList[position].CharacterID;

			// update in db
			UpdateLastVisibleCharacterID(newCharacterID);
		}

		/// <summary>
		/// The SQL orders by name and callers sort again with SortCharactersByName; any exception
		/// while reading keeps whatever rows were already read, and an empty result becomes one
		/// placeholder with ID 0.
		/// </summary>
		public List<Character> GetCharacters()
		{
			// make new list
			List<Character> returnList = new List<Character>();

			Mono.Data.Sqlite.SqliteCommand cmd = new Mono.Data.Sqlite.SqliteCommand ("SELECT CharacterID FROM Character ORDER BY CharacterName", myActionBarActivity.db);
			cmd.CommandType = System.Data.CommandType.Text;

			try {
				Mono.Data.Sqlite.SqliteDataReader dataReader = cmd.ExecuteReader ();
				while (dataReader.Read ()) {
					Character newCharacter = new Character ();
					newCharacter.InitWithID(Convert.ToInt32(dataReader["CharacterID"]), myActionBarActivity.db);
					returnList.Add(newCharacter);
				}

				dataReader.Close ();
				dataReader.Dispose ();
			} catch (Exception) {
				// there was no character yet
			} finally {
				cmd.Dispose ();
			}

			// if there are no attachments, add a blank one
			if (returnList.Count == 0) {
				Character item = new Character ();
				item.CharacterID = 0;
				returnList.Add (item);
			}

			return returnList;
		}

		/// <summary>
		/// If the query fails, 0 is returned; a missing row gives a null scalar, which
		/// Convert.ToInt32 also turns into 0.
		/// </summary>
		public int GetLastVisibleCharacterID()
		{
			int returnInt = 0;
			Mono.Data.Sqlite.SqliteCommand cmd = new Mono.Data.Sqlite.SqliteCommand("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleCharacterID'", myActionBarActivity.db);
			try {
				returnInt = Convert.ToInt32 (cmd.ExecuteScalar ());
			} catch (Exception) {

			} finally {
				cmd.Dispose ();
			}

			return returnInt;
		}

		/// <summary>
		/// The setting is stored as text, and the UPDATE only changes an existing
		/// LastVisibleCharacterID row; errors are swallowed.
		/// </summary>
		public void UpdateLastVisibleCharacterID(int CharacterID)
		{
			var sql = "UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleCharacterID'";
			Mono.Data.Sqlite.SqliteCommand cmd = new Mono.Data.Sqlite.SqliteCommand (sql, myActionBarActivity.db);

			try {
				cmd.Parameters.Add ("@SettingValue", System.Data.DbType.String);
				cmd.Parameters ["@SettingValue"].Value = CharacterID.ToString ();
				cmd.ExecuteNonQuery();
			} catch (Exception) {

			} finally {
				cmd.Dispose ();
			}
		}

		/// <summary>
		/// The list adapter shares this same characterList instance and marks the given character's
		/// ID.
		/// </summary>
		public virtual CharactersListAdapter OnCmdViewClick (Character character)
		{
			return new CharactersListAdapter (myActionBarActivity, characterList, character.CharacterID);
		}

		/// <summary>
		/// The first index whose ID matches the clicked entry is selected, which is position itself
		/// when IDs are unique.
		/// </summary>
		public virtual void OnlstCharactersItemClick (int position)
		{
			for (int i = 0; i < characterList.Count; i++) {
				if (characterList [i].CharacterID == characterList [position].CharacterID) {
					viewPager.SetCurrentItem(i, true);
					return;
				}
			}
		}
	}


}

/*
 * Shows scene cards as swipeable pages, one BoardFragment per card, inside a fragment whose whole
 * view is a ViewPager owned by BoardFragmentPagerAdapter. The adapter loads card IDs from SQLite
 * by their OnBoard value, applies the screenplay's colour, character and location filters and sort
 * method, and keeps sceneCardList and fragments index-aligned so page i is card i. Fragments are
 * built lazily in GetItem and wired to events that let each page remove, add or refresh cards or
 * jump to another card. The selected card's ID is saved to DefaultSetting on every page change and
 * restored by PageToCurrentSceneCard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Data;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Mono.Data.Sqlite;

namespace RensaVan
{
	/// <summary>
	/// Hosts the pager and forwards refresh requests to its adapter; the adapter exists only after
	/// OnCreateView, so the public methods need that to have run first.
	/// </summary>
	public class BoardViewPagerFragment : Android.Support.V4.App.Fragment
	{
		ProjectActionBarActivity myActionBarActivity ;
		BoardFragmentPagerAdapter boardFragmentPagerAdapter ;
		Android.Content.Context thisContext ;
		/// <summary>
		/// Matched against the SceneCard OnBoard column; 1 and 2 also pick which DefaultSetting row
		/// stores the last visible card, and 0 turns that restore off.
		/// </summary>
		private int _whichSceneCards;

		public BoardViewPagerFragment()
		{
			_whichSceneCards = 0;
		}

		public BoardViewPagerFragment(int whichSceneCards) 
		{
			_whichSceneCards = whichSceneCards;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The container supplies the context, so this view must be created with a non-null
			// parent.
			thisContext = container.Context;

			myActionBarActivity = (ProjectActionBarActivity)Activity ;
				
			// ChildFragmentManager nests the page fragments inside this fragment.
			boardFragmentPagerAdapter = new BoardFragmentPagerAdapter (ChildFragmentManager, myActionBarActivity, thisContext, _whichSceneCards);
			boardFragmentPagerAdapter.viewPager.SetBackgroundResource (Resource.Drawable.card_background);
			// Each side is padded by 5% of screen width, e.g. 1080 gives 54; with clipping off,
			// neighbouring pages show in that padding.
			int padding = (int)Math.Round (RensaVan.App.ScreenWidth * 0.05);
			boardFragmentPagerAdapter.viewPager.SetPadding (padding, 0, padding, 0);
			boardFragmentPagerAdapter.viewPager.SetClipToPadding (false);
			boardFragmentPagerAdapter.viewPager.PageMargin = 0;


			return boardFragmentPagerAdapter.viewPager;
		}

		public void PageToCurrentSceneCard(bool refreshSceneCards)
		{
			boardFragmentPagerAdapter.PageToCurrentSceneCard (refreshSceneCards);
		}

		public void RefreshSceneCardObject (int sceneCardObjectID)
		{
			boardFragmentPagerAdapter.RefreshSceneCardObject (sceneCardObjectID);
		}

		public void RefreshSceneCardCharacter (int sceneCardCharacterID)
		{
			boardFragmentPagerAdapter.RefreshSceneCardCharacter (sceneCardCharacterID);
		}
	}


	class BoardFragmentPagerAdapter : FragmentPagerAdapter
	{
		List<SceneCard> sceneCardList ;

		/// <summary>
		/// Same length as sceneCardList; a null slot means the page's fragment is not built yet.
		/// </summary>
		BoardFragment[] fragments;
		Android.Support.V4.App.FragmentManager fragmentManager;
		ProjectActionBarActivity myActionBarActivity ;
		Android.Content.Context thisContext ;
		private int _whichSceneCards ;

		public ViewPager viewPager;

		public BoardFragmentPagerAdapter (Android.Support.V4.App.FragmentManager _FragmentManager, FragmentActivity _myActionBarActivity, Android.Content.Context _context, int whichSceneCards) : base (_FragmentManager)
		{
			fragmentManager = _FragmentManager;
			thisContext = _context;
			myActionBarActivity = (ProjectActionBarActivity)_myActionBarActivity;
			_whichSceneCards = whichSceneCards;

			// The list must exist before the array is sized and before the pager is given this
			// adapter, since Count reads the array.
			sceneCardList = GetSceneCards ();

			fragments = new BoardFragment[sceneCardList.Count];

			viewPager = new ViewPager (_context) { 
				Id = 214322 , 
				Adapter = this
			};

			// The handler is attached before restoring the page so a restored selection goes
			// through OnPageSelected too.
			viewPager.PageSelected += OnPageSelected;
			PageToCurrentSceneCard (false);
		}

		/// <summary>
		/// Optionally reloads everything, then pages to the first card matching the stored ID; a
		/// stored 0 or no match leaves the current page unchanged.
		/// </summary>
		public void PageToCurrentSceneCard(bool refreshSceneCards)
		{
			if (refreshSceneCards)
			{
				OnSceneCardsRefreshed ();
			}
			int lastVisibleSceneCardID = GetLastVisibleSceneCardID ();

			if (lastVisibleSceneCardID != 0)
			{
				for (int i = 0; i < sceneCardList.Count; i++)
				{
					if (sceneCardList [i].SceneCardID == lastVisibleSceneCardID)
					{
						viewPager.SetCurrentItem (i, true);
						return;
					}
				}
			}
		}

		public void RefreshSceneCardObject(int sceneCardObjectID)
		{
			// Loads the object only to learn its owning card; a card whose fragment is not built
			// yet gets fresh data when GetItem builds it later.
			SceneCardObject sceneCardObject = new SceneCardObject ();
			sceneCardObject.InitWithID (sceneCardObjectID, sceneCardList[0].database);

			for (int i = 0; i < sceneCardList.Count; i++)
			{
				if (sceneCardList [i].SceneCardID == sceneCardObject.SceneCardID)
				{
					if (fragments [i] != null) fragments [i].RefreshSceneCardObjects ();
					return;
				}
			}
		}

		public void RefreshSceneCardCharacter(int sceneCardCharacterID)
		{
			SceneCardCharacter sceneCardCharacter = new SceneCardCharacter ();
			sceneCardCharacter.InitWithID (sceneCardCharacterID, sceneCardList [0].database);

			for (int i = 0; i < sceneCardList.Count; i++)
			{
				if (sceneCardList [i].SceneCardID == sceneCardCharacter.SceneCardID)
				{
					if (fragments [i] != null) fragments [i].RefreshSceneCardCharacters ();
					return;
				}
			}
		}

		public override int Count {
			get {
				// Counts array slots, nulls included, so it equals the number of loaded cards.
				return (from c in fragments select c).Count();
			}
		}

		/// <summary>
		/// A fragment built here stays cached, with its five event handlers, until DestroyItem
		/// clears the slot.
		/// </summary>
		public override Android.Support.V4.App.Fragment GetItem (int position)
		{
			if (fragments [position] == null)
			{
				fragments [position] = BoardFragment.NewBoardFragment (GetSceneCardAtPosition(position), _whichSceneCards);
				fragments [position].SceneCardRemoved += OnSceneCardRemoved;
				fragments [position].RetrieveSceneCardList += OnCmdViewClicked;
				fragments [position].LstSceneCardsItemClicked += OnLstSceneCardsItemClicked;
				fragments [position].AddNewSceneCard += OnAppendNewSceneCard;
				fragments [position].SceneCardsRefreshed += OnSceneCardsRefreshed;
			}
			return fragments [position];
		}


		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			// The length check covers positions beyond an array that OnSceneCardRemoved has
			// already shrunk.
			if (fragments.Length>position && fragments [position] != null)
			{
				fragments [position].SceneCardRemoved -= OnSceneCardRemoved;
				fragments [position].RetrieveSceneCardList -= OnCmdViewClicked;
				fragments [position].LstSceneCardsItemClicked -= OnLstSceneCardsItemClicked;
				fragments [position].AddNewSceneCard -= OnAppendNewSceneCard;
				fragments [position].SceneCardsRefreshed -= OnSceneCardsRefreshed;
				fragments [position] = null;
			}
			base.DestroyItem(container, position, objectValue);
		}

		public override Java.Lang.Object InstantiateItem (ViewGroup container, int position)
		{
			Android.Support.V4.App.Fragment fragment = GetItem (position) ;

			// Commits through the adapter's fragment manager, with the page position as the tag.
			var ft = fragmentManager.BeginTransaction ();
			// The tag is built from the position, e.g. page 3 gives "fragment:3".
			ft.Add (container.Id, fragment, "fragment:" + position);
			ft.Commit ();
			return fragment;
		}

		public override void NotifyDataSetChanged ()
		{
			base.NotifyDataSetChanged ();
		}

		public SceneCard GetSceneCardAtPosition(int position)
		{
			return sceneCardList [position];
		}

		/// <summary>
		/// Loads matching cards, repairs their stored layout if needed, filters and sorts them, and
		/// returns at least one entry when nothing fails.
		/// </summary>
		private List<SceneCard> GetSceneCards()
		{
			List<SceneCard> sortedSceneCardList = new List<SceneCard> ();
			List<SceneCard> sceneCardList = new List<SceneCard>();

			Screenplay screenplay = new Screenplay ();
			screenplay.InitWithDatabase (myActionBarActivity.db);

			// Configured with the screenplay's board geometry, used only to recompute card
			// positions below.
			UtilityFunctions UtilFunc = new UtilityFunctions ();
			UtilFunc.PageCount = screenplay.PageCount;
			UtilFunc.BoardZoomFactor = screenplay.BoardZoomFactor;
			UtilFunc.BoardPanelWidth = screenplay.BoardWidth;
			UtilFunc.BoardPanelHeight = screenplay.BoardHeight;

			SqliteCommand sqliteCommand = new SqliteCommand ("SELECT SceneCardID FROM SceneCard WHERE OnBoard = @OnBoard", myActionBarActivity.db);
			sqliteCommand.CommandType = CommandType.Text;
			sqliteCommand.Parameters.Add("@OnBoard", DbType.Int16);
			sqliteCommand.Parameters["@OnBoard"].Value = _whichSceneCards ;

			try
			{
				SqliteDataReader reader = sqliteCommand.ExecuteReader();
				bool neededToTransformSceneCardsPostionData = false;
				while (reader.Read())
				{
					SceneCard sceneCard = new SceneCard();
					sceneCard.InitWithID(Convert.ToInt32(reader["SceneCardID"]), myActionBarActivity.db);
					// One card with a negative left position triggers recomputation for every
					// loaded card.
					if (sceneCard.PositionLeft < 0)
					{
						neededToTransformSceneCardsPostionData = true;
					}
					sceneCardList.Add (sceneCard);

				}

				if (neededToTransformSceneCardsPostionData)
				{
					foreach (SceneCard sceneCard in sceneCardList) {

						// A card with a beat number takes the first page of its beat section; left
						// comes from that page, the horizontal fraction from the section's board
						// width, top from the section, and the vertical fraction from board
						// height.
						if (sceneCard.BeatCardNumber > 0)
						{
							sceneCard.PageNumber = UtilFunc.BeginningPageNumberForBoardBeat (sceneCard.CurrentBeatSection);
						}
						sceneCard.PositionLeft = (int)UtilFunc.LeftForPageNumber (sceneCard.PageNumber);
						sceneCard.PercentageHorizontal = (float)sceneCard.PositionLeft / (float)UtilFunc.BoardWidthForBoardBeatSection (sceneCard.CurrentBeatSection);

						sceneCard.PositionTop = UtilFunc.TopForBoardBeatSection (sceneCard.CurrentBeatSection);
						sceneCard.PercentageVertical = (float)sceneCard.PositionTop / (float)screenplay.BoardHeight;

						sceneCard.Save ();
					}
				}
				// The reader is closed before the per-card filter queries run.
				reader.Close ();
				reader.Dispose ();

				foreach (SceneCard sceneCard in sceneCardList)
				{
					bool positiveFilter = true;
					// The colour filter passes when any of the six legend IDs equals the filter
					// ID; an ID of 0 disables that filter, as with character and location.
					if (screenplay.BoardListFilterColorID != 0 && sceneCard.ColorLegend1ID != screenplay.BoardListFilterColorID && sceneCard.ColorLegend2ID != screenplay.BoardListFilterColorID && sceneCard.ColorLegend3ID != screenplay.BoardListFilterColorID && sceneCard.ColorLegend4ID != screenplay.BoardListFilterColorID && sceneCard.ColorLegend5ID != screenplay.BoardListFilterColorID && sceneCard.ColorLegend6ID != screenplay.BoardListFilterColorID)
					{
						positiveFilter = false;
					}
					if (positiveFilter == true && screenplay.BoardListFilterCharacterID != 0)
					{
						// The character filter passes when at least one SceneCardCharacter row
						// links this card to the filter character.
						SqliteCommand sc = new SqliteCommand ("SELECT COUNT(SceneCardCharacterID) FROM SceneCardCharacter WHERE SceneCardID = @SceneCardID AND CharacterID = @CharacterID", myActionBarActivity.db);
						sc.Parameters.Add("@SceneCardID", DbType.Int32);
						sc.Parameters["@SceneCardID"].Value = sceneCard.SceneCardID;
						sc.Parameters.Add("@CharacterID", DbType.Int32);
						sc.Parameters["@CharacterID"].Value = screenplay.BoardListFilterCharacterID ;
						int ri = Convert.ToInt32(sc.ExecuteScalar());
						sc.Dispose();
						if (ri > 0)
						{
							positiveFilter = true;
						} else {
							positiveFilter = false;
						}
					}
					if (positiveFilter == true && screenplay.BoardListFilterLocationID != 0 && screenplay.BoardListFilterLocationID != sceneCard.SceneLocationID)
					{
						positiveFilter = false;
					}
					if (positiveFilter == true)
					{
						sortedSceneCardList.Add (sceneCard);
					}
				}

				// Sort
				switch (screenplay.BoardListSortMethod)
				{
					// Method 1 sorts by current beat and 2 by start time; any other value keeps
					// query order.
					case 1:
						SortSceneCardsByCurrentBeat sortSceneCardsByCurrentBeat = new SortSceneCardsByCurrentBeat();
						sortedSceneCardList.Sort(sortSceneCardsByCurrentBeat);
						break;	
					case 2:
						SortSceneCardsByStartTime sortSceneCardsByStartTime = new SortSceneCardsByStartTime();
						sortedSceneCardList.Sort(sortSceneCardsByStartTime);
						break;
				}

				// This later code is to fake an empty SceneCard for the ViewPagers Count (GetCount) function to view properly.
				if (sortedSceneCardList.Count == 0)
				{
					SceneCard emptySceneCard = new SceneCard ();
					emptySceneCard.SceneCardID = 0;
					sortedSceneCardList.Add (emptySceneCard);
				}
			}
			catch (Exception) {
			}
			finally
			{
				sqliteCommand.Dispose ();
			}

			return sortedSceneCardList;
		}

		public virtual void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			// Stores the newly shown card so the same card is reopened next time.
			int sceneCardID = sceneCardList [e.Position].SceneCardID;
			UpdateLastVisibleSceneCardID (sceneCardID);
		}

		public int GetLastVisibleSceneCardID()
		{
			// Returns 0 for OnBoard 0 and whenever the query fails or finds nothing, which
			// PageToCurrentSceneCard treats as no stored card.
			if (_whichSceneCards == 0)
			{
				return 0;
			}
			int returnValue = 0;
			SqliteCommand command = null;
			if (_whichSceneCards == 1)
			{
				command = new SqliteCommand ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleSceneCardID'", myActionBarActivity.db);
			} else if (_whichSceneCards == 2)
			{
				command = new SqliteCommand ("SELECT SettingValue FROM DefaultSetting WHERE Setting = 'LastVisibleLitterBoxCardID'", myActionBarActivity.db);
			}

			try
			{
				returnValue = Convert.ToInt32 (command.ExecuteScalar ());
			}
			catch (Exception) {
			} 
			finally
			{
				command.Dispose ();
			}

			return returnValue ;
		}

		/// <summary>
		/// CharacterID carries the scene card ID passed by OnPageSelected and is written as text.
		/// </summary>
		public void UpdateLastVisibleSceneCardID(int CharacterID)
		{
			SqliteCommand command = null;
			if (_whichSceneCards == 1)
			{
				command = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleSceneCardID'", myActionBarActivity.db);
			} else if (_whichSceneCards == 2)
			{
				command = new SqliteCommand ("UPDATE DefaultSetting SET SettingValue = @SettingValue WHERE Setting = 'LastVisibleLitterBoxCardID'", myActionBarActivity.db);
			}
			try
			{
				command.Parameters.Add ("@SettingValue", DbType.String);
				command.Parameters ["@SettingValue"].Value = CharacterID.ToString ();
				command.ExecuteNonQuery ();
			}
			catch (Exception) {
			}
			finally
			{
				if (command != null) command.Dispose ();
			}
		}

		/// <summary>
		/// Finds the page showing the removed card; a Move sets OnBoard to 2 and saves before the
		/// page is dropped.
		/// </summary>
		public virtual void OnSceneCardRemoved(View view, RemoveOption option, SceneCard sceneCard)
		{
			for (int i = 0; i < fragments.Length; i++)
			{
				if (fragments [i] != null && fragments [i].SceneCard.SceneCardID == sceneCard.SceneCardID)
				{
					if (option == RemoveOption.Move)
					{
						sceneCard.OnBoard = 2;
						sceneCard.Save ();
					}
					viewPager.RemoveView(view);
					sceneCardList.RemoveAt(i);

					// Shifts later fragments down one slot so fragments stays aligned with
					// sceneCardList after RemoveAt.
					for(int j = i; j < fragments.Length - 1; j++ )
						fragments[j] = fragments[j+1];

					Array.Resize(ref fragments, fragments.Length - 1);
					// Reassigning the adapter makes the pager rebuild its pages from the shrunk
					// list.
					viewPager.Adapter = this;

					// Shows the card that moved into the removed slot, else the previous one; e.g.
					// removing index 2 of 3 leaves count 2, so index 1 is shown. With no cards
					// left the whole board or litter box is refreshed.
					if (i <= sceneCardList.Count - 1)
					{
						viewPager.SetCurrentItem (i, true);
					} else if (i > 0)
					{
						viewPager.SetCurrentItem (i - 1, true);
					} else if (_whichSceneCards == 1)
					{
						myActionBarActivity.RefreshBoard ();
					} else
					{
						myActionBarActivity.RefreshLitterBox ();
					}

					break;
				}
			}
		}

		/// <summary>
		/// Pages to the first card whose ID matches; an unknown ID changes nothing.
		/// </summary>
		public virtual void OnLstSceneCardsItemClicked(int sceneCardId)
		{
			for (int i = 0; i < sceneCardList.Count; i++)
			{
				if (sceneCardList [i].SceneCardID == sceneCardId)
				{
					viewPager.SetCurrentItem (i, true);

					break;
				}
			}
		}

		public virtual void OnSceneCardsRefreshed()
		{
			// Views are removed and the array replaced with empty slots, so every page is rebuilt
			// by GetItem once the adapter is reassigned.
			viewPager.RemoveAllViews();
			sceneCardList = GetSceneCards ();
			fragments = new BoardFragment[sceneCardList.Count];
			viewPager.Adapter = this;
		}

		public virtual void OnAppendNewSceneCard(int SceneCardId)
		{
			// Reloads first so the new card is in sceneCardList before it is searched for.
			OnSceneCardsRefreshed ();

			for (int i = 0; i < sceneCardList.Count; i++)
			{
				if (sceneCardList [i].SceneCardID == SceneCardId)
				{
					viewPager.SetCurrentItem (i, true);

					break;
				}
			}
		}

		public virtual List<SceneCard> OnCmdViewClicked()
		{
			// Returns the live list, not a copy, so callers see later removals and reloads.
			return sceneCardList;
		}
	}
}

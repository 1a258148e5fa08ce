/*
 * Turns a screenplay page count into four page sections and twenty board beats, then answers
 * layout questions about them: which pages a beat covers, where a beat or a page sits on the board
 * panel, which page a touch point falls on, and what label, title and colour each beat gets. The
 * PageCount setter fills the section bounds that the page, label and layout methods read.
 * BoardPanelWidth, BoardPanelHeight and BoardZoomFactor feed the pixel methods, so all four must
 * be set before those calls. The rest maps checklist positions to questions, seeds a new SQLite
 * screenplay file from a master file, and decodes photos and their rotation.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Globalization;

using Android.OS;
using Android.App;
using Android.Net;
using Android.Media;
using Android.Provider;
using Android.Graphics;
using Android.Database;
using Android.Content;
using Android.Views;
using Android.Widget;

using Mono.Data.Sqlite;

namespace RensaVan
{
    /// <summary>
    /// All state lives in the instance, so one object describes one page count and one panel size
    /// at a time. Setting PageCount again recomputes every section bound, and every later call sees
    /// the new values; nothing computed earlier is updated.
    /// </summary>
    public class UtilityFunctions
    {
        // Instance Variables
		short _section1From;
		/// <summary>
		/// The eight section fields hold the first and last page of each of four sections, both
		/// inclusive. Only the PageCount setter writes them, and they stay 0 until it runs.
		/// </summary>
		short _section1To;
		short _section2From;
		short _section2To;
		short _section3From;
		short _section3To;
		short _section4From;
		short _section4To;
		/// <summary>
		/// Selects one of four card sizes in StandardSceneCardWidth and StandardSceneCardHeight;
		/// values other than 1 to 4 fall back to the sizes for 1.
		/// </summary>
		short _boardZoomFactor;
		/// <summary>
		/// Panel size in pixels. BoardWidthForSection reads the width and TopForBoardBeatSection
		/// the height, and every position method goes through one of those two, so both must be set
		/// before cards are laid out.
		/// </summary>
		int _boardPanelWidth;
		int _boardPanelHeight;
		/// <summary>
		/// Total page count, written only through the PageCount property, whose setter also derives
		/// all section fields from it.
		/// </summary>
		short _pageCount;

		// Constants
		public const int PHOTO_SAMPLE_WIDTH = 640;
		/// <summary>
		/// Two target sizes, width by height, each with a 4:3 ratio: 640 by 480 and 128 by 96.
		/// </summary>
		public const int PHOTO_SAMPLE_HEIGHT = 480;
		public const int THUMBNAIL_SAMPLE_WIDTH = 128;
		public const int THUMBNAIL_SAMPLE_HEIGHT = 96;
		public const int TAKE_PHOTO = 1;
		public const int PICK_PHOTO = 2;

		// Row kinds of SceneCardListObject.ObjectType, the numbers SceneCardsListAdapter switches
		// on: 1 heading, 2 beat section, 3 scene card.
		public static class SceneCardListObjectType
		{
			public const int SectionHeading = 1;
			public const int SceneSection = 2;
			public const int SceneCard = 3;
		}

		/// <summary>
		/// Names the two integer values 0 and 1 used as false and true.
		/// </summary>
		public enum flags
		{
			FALSE = 0,
			TRUE = 1
		}

		// AttachedObject.ObjectType: 1 is a picture.
		public enum classTypes
		{
			PHOTO = 1
		}
		
		// Class Properties
		public short Section1From
		{
			get { return _section1From; }
		}
		
		public short Section1To
		{
			get { return _section1To; }
		}
		
		public short Section2From
		{
			get { return _section2From; }
		}
		
		public short Section2To
		{
			get { return _section2To; }
		}
		
		public short Section3From
		{
			get { return _section3From; }
		}
		
		public short Section3To
		{
			get { return _section3To; }
		}
		
		public short Section4From
		{
			get { return _section4From; }
		}
		
		public short Section4To
		{
			get { return _section4To; }
		}

		/// <summary>
		/// Changing the zoom changes the card size, and through it the row width and every card
		/// position computed after the change.
		/// </summary>
		public short BoardZoomFactor
		{
			get { return _boardZoomFactor; }
			set { _boardZoomFactor = value; }
		}
		
		public int BoardPanelWidth
		{
			get { return _boardPanelWidth; }
			set { _boardPanelWidth = value; }
		}
		
		/// <summary>
		/// TopForBoardBeatSection splits this height into four evenly spaced rows, one per section.
		/// </summary>
		public int BoardPanelHeight
		{
			get { return _boardPanelHeight; }
			set { _boardPanelHeight = value; }
		}
		
		/// <summary>
		/// Card width in pixels for the current zoom: 270, 292, 315 or 360 for zoom 1 to 4, and 270
		/// for any other value, including the default 0. BoardWidthForSection subtracts it from the
		/// panel width, so a larger zoom leaves less room for the page scale of every row.
		/// </summary>
		public short StandardSceneCardWidth()
		{
			switch (_boardZoomFactor)
			{
				case 1:
					return 270;
				case 2:
					return 292;
				case 3:
					return 315;
				case 4:
					return 360;
				default:
					return 270;
			}
		}
		
		/// <summary>
		/// Card height in pixels, chosen the same way as the width: 148, 162, 176 or 202 for zoom 1
		/// to 4 and 148 otherwise.
		/// </summary>
		public short StandardSceneCardHeight()
		{
			switch (_boardZoomFactor)
			{
				case 1:
					return 148;
				case 2:
					return 162;
				case 3:
					return 176;
				case 4:
					return 202;
				default:
					return 148;
			}
		}
		
        /// <summary>
        /// Setting the count splits it into four contiguous sections, each an inclusive range of
        /// pages; the getter only returns the stored count.
        /// </summary>
        public short PageCount
        {
            get { return _pageCount; }
			
			set
			{
				_pageCount = value;
				
				// Section 1 always starts on page 1. Section 2 ends at the midpoint of the script,
				// and section 3 starts on the page right after it.
				_section1From = 1;
				// Convert.ToInt16 rounds to the nearest whole number and sends exact halves to the
				// even neighbour, so 110 pages give a midpoint of 55, 111 give 56 and 109 give 54.
				_section2To = Convert.ToInt16(Convert.ToDouble(_pageCount)/2);
				_section3From = Convert.ToInt16(_section2To+1);
			
				// Section 1 takes 45% of the first half, rounded the same way, and section 2 takes
				// the rest of that half. For 110 pages: 55 × 0.45 = 24.75, which rounds to 25, so
				// section 1 is pages 1–25 and section 2 is pages 26–55.
				_section1To = Convert.ToInt16(Convert.ToDouble(_section2To)*.45);
				_section2From = Convert.ToInt16(_section1To+1);
				// Section 3 gets the same length as section 2, counted from section3From, and
				// section 4 takes the remaining pages up to the end. For 110 pages: 56 + (55 − 26)
				// = 85, so section 3 is 56–85 and section 4 is 86–110.
				_section3To = Convert.ToInt16(_section3From + (_section2To - _section2From));
				_section4From = Convert.ToInt16(_section3To+1);
				// Very small counts give empty ranges. With 1 page the midpoint rounds to 0, so
				// sections 1, 2 and 3 all come out as 1–0 while section 4 is 1–1.
				_section4To = _pageCount;
			}
        }
		
		/// <summary>
		/// First page of a board beat, derived from the section fields. Beats 1–7 split section 1,
		/// 9–12 split section 2, 14–17 split section 3, and 19–20 split section 4. Beats 8, 13 and
		/// 18 and any other number return 0. Several cases call EndingPageNumberForBoardBeat to
		/// keep a start from passing its own end. With 110 pages the starts are 1, 2, 5, 6, 12, 13
		/// and 25 in section 1, then 26, 30, 31 and 55, then 56, 75, 76 and 85, and finally 86 and
		/// 110.
		/// </summary>
		public short BeginningPageNumberForBoardBeat(short beatNumber)
		{
			// Every case returns directly; returnValue only carries intermediate results within a
			// case.
			short returnValue = 0;
			
			switch(beatNumber)
			{
				case 1:
					return 1;
					break;
					
				// Beat 2 starts at page 2 unless section 1 is shorter than two pages, in which
				// case it returns section1To. Otherwise it computes 20% of section 1 minus one,
				// floored at 1, and returns the smaller of that value and 2. For section1To 25
				// that is 5 − 1 = 4, so the result is 2; for section1To 5 it is 1 − 1, floored to
				// 1, so the result is 1.
				case 2:
					returnValue = 2;
					if (returnValue > _section1To)
					{
						returnValue = _section1To;
					}
					else
					{
						returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.2);
						if (returnValue < 1)
							returnValue = 1;
						returnValue = Convert.ToInt16(returnValue-1);
						if (returnValue < 1)
							returnValue = 1;
						if (returnValue < 2)
						{
							return returnValue;
						}
						else
						{
							return 2;
						}
					}
					return returnValue;
						
				case 3:
					// Beat 3 is the single page at 20% of section 1, rounded and at least 1: 25 ×
					// 0.2 gives page 5.
					returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.2);
					if (returnValue < 1)
						returnValue = 1;
					return returnValue;
					break;
					
				case 4:
					// Beat 4 starts one page after the 20% point. It is capped both at section1To
					// and at beat 4's own end, so its start never passes its end. For section1To
					// 25 the start is 5 + 1 = 6, while beat 4 ends at 11.
					returnValue = Convert.ToInt16((Convert.ToDouble(_section1To) * .2) + 1.0);
					if (returnValue > _section1To)
						returnValue = _section1To;
					if (returnValue > EndingPageNumberForBoardBeat(4))
						returnValue = EndingPageNumberForBoardBeat(4);
					return returnValue;
					break;
					
				case 5:
					// Beat 5 is the single page at 48% of section 1, at least 1: 25 × 0.48 = 12.
					returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.48);
					if (returnValue < 1)
						returnValue = 1;
					return returnValue;
					break;
					
				case 6:
					// Beat 6 starts one page after beat 5 and is capped at section1To − 1, the
					// page before beat 7. For section1To 25 that gives 12 + 1 = 13.
					returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.48);
					if (returnValue < 1)
						returnValue = 1;
					returnValue = Convert.ToInt16(returnValue+1);
					if (returnValue > _section1To-1)
						returnValue = Convert.ToInt16(_section1To-1);
					return returnValue;
					break;
					
				case 7:
					return _section1To;
					break;
					
				// The heading beats 8, 13 and 18 have no page range here. They return 0 from both
				// this method and EndingPageNumberForBoardBeat, and the label methods use
				// whole-section bounds for them instead.
				case 8:
					return 0;
					break;
					
				case 9:
					// Beat 9 opens section 2 at its first page.
					return _section2From;
					break;
					
				case 10:
					// Beat 10 is the page one sixth of the way into section 2, counted from the
					// page before the section starts. For 110 pages: (55 − 26 + 1) × 0.1667 + 25 =
					// 30.001, which rounds to 30. The floor at section2From covers short sections,
					// where the sum could fall before the section begins.
					returnValue = Convert.ToInt16(((Convert.ToDouble(_section2To) - Convert.ToDouble(_section2From) + 1) * .1667) + (Convert.ToDouble(_section2From) - 1));
					if (returnValue < _section2From)
						returnValue = _section2From;
					return returnValue;
					break;
						
				case 11:
					returnValue = Convert.ToInt16(((Convert.ToDouble(_section2To) - Convert.ToDouble(_section2From) + 1) * .1667) + (Convert.ToDouble(_section2From) - 1));
					if (returnValue < _section2From)
						returnValue = _section2From;
					// Beat 11 starts one page after beat 10 and is capped at its own end,
					// section2To − 1: 31 for 110 pages.
					returnValue = Convert.ToInt16(returnValue+1);
					if (returnValue > EndingPageNumberForBoardBeat(11))
						returnValue = EndingPageNumberForBoardBeat(11);
					return returnValue;
					break;
						
				case 12:
					// Beats 12 and 17 are each the last page of their section, shown as a
					// single-page beat.
					return _section2To;
					break;
						
				case 13:
					return 0;
					break;
					
				case 14:
					return Section3From;
					break;
					
				case 15:
					// Beat 15 is two thirds into section 3. Here the product is rounded to a whole
					// number before section3From − 1 is added: 30 × 0.6667 = 20.001 gives 20, and
					// 20 + 55 is page 75.
					returnValue = Convert.ToInt16(Convert.ToInt16(((_section3To - _section3From + 1) * .6667)) + (_section3From - 1));
					if (returnValue < _section3From)
						returnValue = _section3From;
					return returnValue;
					break;
						
				case 16:
					returnValue = Convert.ToInt16(Convert.ToInt16(((_section3To - _section3From + 1) * .6667)) + (_section3From - 1));
					if (returnValue < _section3From)
						returnValue = _section3From;
					// Beat 16 starts one page after beat 15 and is capped at its own end,
					// section3To − 1: page 76 for 110 pages.
					returnValue = Convert.ToInt16(returnValue+1);
					if (returnValue > EndingPageNumberForBoardBeat(16))
						returnValue = EndingPageNumberForBoardBeat(16);
					return returnValue;
					break;
						
				case 17:
					return _section3To;
					break;
						
				case 18:
					return 0;
					break;
					
				case 19:
					// Beat 19 covers section 4 up to its second-to-last page, and beat 20 is the
					// final page on its own.
					return _section4From;
					break;
					
				case 20:
					return _section4To;
					break;
					
				default:
					return 0;
			}
		}
		
		/// <summary>
		/// Last page of a board beat, the counterpart of BeginningPageNumberForBoardBeat. Each
		/// range beat is computed to end one page before the next single-page beat. With 110 pages
		/// the ends are 1, 4, 5, 11, 12, 24 and 25 in section 1, then 29, 30, 54 and 55, then 74,
		/// 75, 84 and 85, and finally 109 and 110. Beats 8, 13 and 18 and unknown numbers give 0.
		/// </summary>
		public short EndingPageNumberForBoardBeat(short beatNumber)
		{
			// As in the start method, every case returns directly and returnValue only holds
			// intermediate results.
			short returnValue = 0;
						
			switch(beatNumber)
			{
				case 1:
					return 1;
					break;
					
				case 2:
					// Beat 2 ends at 20% of section 1 less one, floored at 1: 25 gives 5 − 1 = 4.
					// When the 20% product itself rounds below 1, the method returns 1 at once.
					returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.2);
					if (returnValue < 1)
						return 1;
					returnValue = Convert.ToInt16(returnValue-1);
					if (returnValue < 1)
						returnValue = 1;
					return returnValue;
					break;
						
				case 3:
					returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.2);
					if (returnValue < 1)
						returnValue = 1;
					return returnValue;
					break;
					
				case 4:
					// Beat 4 ends one page before beat 5's 48% point, floored at 1: 25 × 0.48 =
					// 12, so it ends at 11.
					returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.48);
					if (returnValue < 1)
						returnValue = 1;
					returnValue = Convert.ToInt16(returnValue-1);
					if (returnValue < 1)
						returnValue = 1;
					return returnValue;
					break;
					
				case 5:
					returnValue = Convert.ToInt16(Convert.ToDouble(_section1To)*.48);
					if (returnValue < 1)
						returnValue = 1;
					return returnValue;
					break;
					
				case 6:
					// Beat 6 runs up to the page before section1To, floored at 1, so beat 7 keeps
					// the last page of section 1 to itself.
					returnValue = Convert.ToInt16(_section1To-1);
					if (returnValue < 1)
						returnValue = 1;
					return returnValue;
					break;
					
				case 7:
					return _section1To;
					break;
					
				case 8:
					return 0;
					break;
					
				case 9:
					// Beat 9 ends on the page before beat 10's one-sixth point, floored at
					// section2From both before and after the subtraction: 30 − 1 = 29 for 110
					// pages. Section2From and _section2From hold the same value.
					returnValue = Convert.ToInt16(((Convert.ToDouble(_section2To) - Convert.ToDouble(Section2From) + 1) * .1667) + (Convert.ToDouble(_section2From) - 1));
					if (returnValue < _section2From)
						returnValue = _section2From;
					returnValue = Convert.ToInt16(returnValue-1);
					if (returnValue < _section2From)
						returnValue = _section2From;
					return returnValue;
					break;
						
				case 10:
					returnValue = Convert.ToInt16(((Convert.ToDouble(_section2To) - Convert.ToDouble(Section2From) + 1) * .1667) + (Convert.ToDouble(_section2From) - 1));
					if (returnValue < _section2From)
						returnValue = _section2From;
					return returnValue;
					break;
					
				case 11:
					// Beat 11 covers section 2 up to its second-to-last page, floored at
					// section2From so a one-page section does not end before it starts.
					returnValue = Convert.ToInt16(_section2To-1);
					if (returnValue < _section2From)
						returnValue = _section2From;
					return returnValue;
					break;
						
				case 12:
					return _section2To;
					break;
						
				case 13:
					return 0;
					break;
					
				case 14:
					// Beat 14 ends on the page before beat 15's two-thirds point, floored at
					// section3From: 75 − 1 = 74 for 110 pages.
					returnValue = Convert.ToInt16(Convert.ToInt16(((_section3To - _section3From + 1) * .6667)) + (_section3From - 1));
					if (returnValue < _section3From)
						returnValue = _section3From;
					returnValue = Convert.ToInt16(returnValue-1);
					if (returnValue < _section3From)
						returnValue = _section3From;
					return returnValue;
					break;
						
				case 15:
					returnValue = Convert.ToInt16(Convert.ToInt16(((_section3To - _section3From + 1) * .6667)) + (_section3From - 1));
					if (returnValue < _section3From)
						returnValue = _section3From;
					return returnValue;
					break;
						
				case 16:
					// Beat 16 covers section 3 up to its second-to-last page, floored at
					// section3From.
					returnValue = Convert.ToInt16(_section3To-1);
					if (returnValue < _section3From)
						returnValue = _section3From;
					return returnValue;
					break;
						
				case 17:
					return _section3To;
					break;
						
				case 18:
					return 0;
					break;
					
				case 19:
					// Beat 19 covers section 4 up to its second-to-last page, floored at
					// section4From: 109 for 110 pages.
					returnValue = Convert.ToInt16(_section4To-1);
					if (returnValue < _section4From)
						returnValue = _section4From;
					return returnValue;					
					break;
					
				case 20:
					return _section4To;
					break;
					
				default:
					return 0;
			}
		}
		
		/// <summary>
		/// Fixed fraction of the row width at which a beat's card starts, independent of the page
		/// count. LeftForBoardBeatSection multiplies it by the row width. Each row restarts at 0:
		/// beats 1, 9, 14 and 19 start at .0, and the headings 8, 13 and 18 and unknown numbers
		/// also return .0.
		/// </summary>
		public float BeginningPercentageForBoardBeat(short beatNumber)
		{
			switch(beatNumber)
			{
				case 1:
					return .0f;
					break;
					
				case 2:
					return .04f;
					break;
					
				case 3:
					return .16f;
					break;
					
				case 4:
					return .20f;
					break;
					
				case 5:
					return .44f;
					break;
					
				case 6:
					return .48f;
					break;
					
				case 7:
					return .96f;
					break;
					
				case 8:
					return .0f;
					break;
					
				case 9:
					return .0f;
					break;
					
				case 10:
					return .133f;
					break;
					
				case 11:
					return .1663f;
					break;
					
				case 12:
					return .967f;
					break;
					
				case 13:
					return .0f;
					break;
					
				case 14:
					return .0f;
					break;
					
				case 15:
					return .6327f;
					break;
					
				case 16:
					return .666f;
					break;
					
				case 17:
					return .967f;
					break;
					
				case 18:
					return .0f;
					break;
					
				case 19:
					return .0f;
					break;
					
				case 20:
					return .96f;
					break;
					
				default:
					return .0f;
			}
		}
		
		/// <summary>
		/// Fixed fraction of the row width at which a beat's card ends. Most values equal the next
		/// beat's start, so the cards of one row meet edge to edge; for example, beat 4 spans .20
		/// to .44 and beat 5 starts at .44. Beats 8 and 13 are not listed and fall to the default
		/// .0, while beat 18 returns .96.
		/// </summary>
		public float EndingPercentageForBoardBeat(short beatNumber)
		{
			switch(beatNumber)
			{
				case 1:
					return .04f;
					break;
					
				case 2:
					return .16f;
					break;
					
				case 3:
					return .20f;
					break;
					
				case 4:
					return .44f;
					break;
					
				case 5:
					return .48f;
					break;
					
				case 6:
					return .96f;
					break;
					
				case 7:
					return 1.0f;
					break;
					
				case 9:
					return .133f;
					break;
					
				case 10:
					return .1663f;
					break;
					
				case 11:
					return .9657f;
					break;
					
				case 12:
					return 1.0f;
					break;
					
				case 14:
					return .6327f;
					break;
					
				case 15:
					return .666f;
					break;
					
				case 16:
					return .9657f;
					break;
					
				case 17:
					return 1.0f;
					break;
					
				case 18:
					return .96f;
					break;
					
				case 19:
					return .96f;
					break;
					
				case 20:
					return 1.0f;
					break;
					
				default:
					return .0f;
			}
		}
		
		/// <summary>
		/// Returns the first beat, scanning 1 to 20, whose start and end pages enclose the page, so
		/// the result depends on both page-range methods and therefore on PageCount. With 110
		/// pages, page 40 falls in beat 11 (pages 31–54). A page above PageCount or below 0 gives
		/// 0. Page 0 matches beat 8, whose range is 0–0.
		/// </summary>
		public short BoardBeatSectionForPageNumber(short pageNumber)
		{
			for (short counter=1;counter<=20;counter++)
			{
				// Each pass recomputes both ends of the range, so one lookup can make up to 40
				// calls into the range methods.
				if(pageNumber >= this.BeginningPageNumberForBoardBeat(counter) && pageNumber <= this.EndingPageNumberForBoardBeat(counter))
					return counter;
			}
			
			return 0;
		}
		
		/// <summary>
		/// The four section headings embed page ranges taken straight from the section fields; for
		/// 110 pages, Section2Label lists pages 26 and 55.
		/// </summary>
		public string Section1Label()
		{
			return (string.Format("Act One (p. 1-{0}",_section1To));
		}
		
		public string Section2Label()
		{
			return (string.Format("Act Two (p. {0}-{1}",_section2From,_section2To));
		}
		
		public string Section3Label()
		{
			return (string.Format("Act Two (p. {0}-{1}",_section3From,_section3To));
		}
		
		public string Section4Label()
		{
			return (string.Format("Act Three (p. {0}-{1}",_section4From,_section4To));
		}
		
        /// <summary>
        /// Picks the section heading for a board beat by its row: beats 1–7 get section 1, 9–12
        /// section 2, 14–17 section 3, and 19–20 section 4. The headings 8, 13 and 18 and any other
        /// number give an empty string.
        /// </summary>
        public string ActTitleForBoardBeatSection(short boardBeatSection)
        {
            switch (boardBeatSection)
            {
                case 1:
                    return Section1Label();

                case 2:
                    return Section1Label();

                case 3:
                    return Section1Label();

                case 4:
                    return Section1Label();

                case 5:
                    return Section1Label();

                case 6:
                    return Section1Label();

                case 7:
                    return Section1Label();

                case 9:
                    return Section2Label();

                case 10:
                    return Section2Label();

                case 11:
                    return Section2Label();

                case 12:
                    return Section2Label();

                case 14:
                    return Section3Label();

                case 15:
                    return Section3Label();

                case 16:
                    return Section3Label();

                case 17:
                    return Section3Label();

                case 19:
                    return Section4Label();

                case 20:
                    return Section4Label();

                default:
                    return "";
            }
        }
		
		/// <summary>
		/// Looks up the localized title of one of the 15 beats in the Android string resources;
		/// numbers outside 1–15 give an empty string. For valid numbers, GetString is called on
		/// theContext, so a null context throws NullReferenceException.
		/// </summary>
		public string BeatTitleForBeat(int beatNumber, Context theContext)
		{
			switch (beatNumber)
			{
				case 1:
					return theContext.GetString(Resource.String.BEAT1);
				
				case 2:
					return theContext.GetString(Resource.String.BEAT2);
				
				case 3:
					return theContext.GetString(Resource.String.BEAT3);
					
				case 4:
					return theContext.GetString(Resource.String.BEAT4);
					
				case 5:
					return theContext.GetString(Resource.String.BEAT5);
					
				case 6:
					return theContext.GetString(Resource.String.BEAT6);
				
				case 7:
					return theContext.GetString(Resource.String.BEAT7);
				
				case 8:
					return theContext.GetString(Resource.String.BEAT8);
				
				case 9:
					return theContext.GetString(Resource.String.BEAT9);
				
				case 10:
					return theContext.GetString(Resource.String.BEAT10);
				
				case 11:
					return theContext.GetString(Resource.String.BEAT11);

				case 12:
					return theContext.GetString(Resource.String.BEAT12);
				
				case 13:
					return theContext.GetString(Resource.String.BEAT13);
				
				case 14:
					return theContext.GetString(Resource.String.BEAT14);
				
				case 15:
					return theContext.GetString(Resource.String.BEAT15);
				
				default:
					return "";
			}
		}
		
		/// <summary>
		/// Looks up the titles for board beats, which run from 0 to 21 here. Beats 0 and 21 have
		/// titles but no page range, since both page-range methods return 0 for them.
		/// </summary>
		public string BoardBeatTitleForBeat(int beatNumber, Context theContext)
		{
			switch (beatNumber)
			{
				case 0:
					return theContext.GetString(Resource.String.BOARDBEAT0);
				
				case 1:
					return theContext.GetString(Resource.String.BOARDBEAT1);
				
				case 2:
					return theContext.GetString(Resource.String.BOARDBEAT2);
				
				case 3:
					return theContext.GetString(Resource.String.BOARDBEAT3);
					
				case 4:
					return theContext.GetString(Resource.String.BOARDBEAT4);
					
				case 5:
					return theContext.GetString(Resource.String.BOARDBEAT5);
					
				case 6:
					return theContext.GetString(Resource.String.BOARDBEAT6);
				
				case 7:
					return theContext.GetString(Resource.String.BOARDBEAT7);
				
				case 8:
					return theContext.GetString(Resource.String.BOARDBEAT8);
				
				case 9:
					return theContext.GetString(Resource.String.BOARDBEAT9);
				
				case 10:
					return theContext.GetString(Resource.String.BOARDBEAT10);
				
				case 11:
					return theContext.GetString(Resource.String.BOARDBEAT11);

				case 12:
					return theContext.GetString(Resource.String.BOARDBEAT12);
				
				case 13:
					return theContext.GetString(Resource.String.BOARDBEAT13);
				
				case 14:
					return theContext.GetString(Resource.String.BOARDBEAT14);
				
				case 15:
					return theContext.GetString(Resource.String.BOARDBEAT15);
				
				case 16:
					return theContext.GetString(Resource.String.BOARDBEAT16);

				case 17:
					return theContext.GetString(Resource.String.BOARDBEAT17);

				case 18:
					return theContext.GetString(Resource.String.BOARDBEAT18);
				
				case 19:
					return theContext.GetString(Resource.String.BOARDBEAT19);
				
				case 20:
					return theContext.GetString(Resource.String.BOARDBEAT20);

				case 21:
					return theContext.GetString(Resource.String.BOARDBEAT21);
				
				default:
					return "";
			}
		}
		
        /// <summary>
        /// Builds a label of the form "number. title (pages)" for the 15 beats, reading the pages
        /// from the board beats each one spans. Single-page beats map onto one board beat, and
        /// range beats onto a run of them; beat 3, for example, covers board beats 2 to 4. With 110
        /// pages, beat 3 shows 2-11 and beat 8 shows 26-54.
        /// </summary>
        public string BeatLabelForBeat(short beatNumber, Context theContext)
        {
            switch (beatNumber)
            {
                case 1:
                    return string.Format("1. {0} (1)", BeatTitleForBeat(beatNumber,theContext));

                case 2:
                    // Beat 2 shows the single page of board beat 3, which is page 5 for 110 pages.
                    return string.Format("2. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(3));

                case 3:
                    return string.Format("3. {0} ({1}-{2})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(2),EndingPageNumberForBoardBeat(4));

                case 4:
                    return string.Format("4. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(5));

                case 5:
                    return string.Format("5. {0} ({1}-{2})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(6), EndingPageNumberForBoardBeat(6));

                case 6:
                    return string.Format("6. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), _section1To);

                case 7:
                    return string.Format("7. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(10));

                case 8:
                    return string.Format("8. {0} ({1}-{2})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(9), EndingPageNumberForBoardBeat(11));

                case 9:
                    return string.Format("9. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), _section2To);

                case 10:
                    // Beat 10 runs from the start of section 3 to the end of board beat 14: 56-74
                    // for 110 pages.
                    return string.Format("10. {0} ({1}-{2})", BeatTitleForBeat(beatNumber,theContext), _section3From, EndingPageNumberForBoardBeat(14));

                case 11:
                    return string.Format("11. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(15));

                case 12:
                    return string.Format("12. {0} ({1}-{2})", BeatTitleForBeat(beatNumber,theContext), BeginningPageNumberForBoardBeat(16), EndingPageNumberForBoardBeat(16));

                case 13:
                    return string.Format("13. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), _section3To);

                case 14:
                    // Beat 14 runs from the start of section 4 to the end of board beat 19: 86-109
                    // for 110 pages.
                    return string.Format("14. {0} ({1}-{2})", BeatTitleForBeat(beatNumber,theContext), _section4From, EndingPageNumberForBoardBeat(19));

                case 15:
                    return string.Format("15. {0} ({1})", BeatTitleForBeat(beatNumber,theContext), _section4To);

                default:
                    return "";
            }
        }

        /// <summary>
        /// Appends a page range to a board beat's resource title. Range beats show their first and
        /// last page and single-page beats show one page. The headings 0, 8, 13 and 18 show the
        /// bounds of their whole section, and beat 21 shows the bare title. With 110 pages, beat 11
        /// gives its title followed by (31-54).
        /// </summary>
        public string BeatLabelForBoardBeat(short beatNumber, Context theContext)
        {
			string labelText = BoardBeatTitleForBeat(beatNumber, theContext);
			
            switch (beatNumber)
            {
                case 0:
                    return string.Format("{0} (1-{1})", labelText, _section1To);

                case 1:
                    return string.Format("{0} (1)", labelText);

                case 2:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(2), EndingPageNumberForBoardBeat(2));

                case 3:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(3));

                case 4:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(4), EndingPageNumberForBoardBeat(4));

                case 5:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(5));

                case 6:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(6), EndingPageNumberForBoardBeat(6));

                case 7:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(7));

                case 8:
					return string.Format("{0} ({1}-{2})", labelText, _section2From, _section2To);

                case 9:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(9), EndingPageNumberForBoardBeat(9));

                case 10:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(10));

                case 11:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(11), EndingPageNumberForBoardBeat(11));

                case 12:
                    return string.Format("{0} ({1})", labelText, _section2To);

                case 13:
					return string.Format("{0} ({1}-{2})", labelText, _section3From, _section3To);

                case 14:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(14), EndingPageNumberForBoardBeat(14));

                case 15:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(15));

                case 16:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(16), EndingPageNumberForBoardBeat(16));

                case 17:
                    return string.Format("{0} ({1})", labelText, _section3To);

                case 18:
					return string.Format("{0} ({1}-{2})", labelText, _section4From, _section4To);

                case 19:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(19), EndingPageNumberForBoardBeat(19));

                case 20:
                    return string.Format("{0} ({1})", labelText, _section4To);

				case 21:
					return labelText;

                default:
                    return "";
            }
        }
		
        /// <summary>
        /// Produces the same strings as BeatLabelForBoardBeat for beats 0 to 20. Only beat 21
        /// differs: it returns a fixed English text in place of the resource title.
        /// </summary>
        public string LocalizedBeatLabelForBoardBeat(short beatNumber, Context theContext)
        {
            string labelText = BoardBeatTitleForBeat(beatNumber, theContext);
			
            switch (beatNumber)
            {
                case 0:
                    return string.Format("{0} (1-{1})", labelText, _section1To);

                case 1:
                    return string.Format("{0} (1)", labelText);

                case 2:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(2), EndingPageNumberForBoardBeat(2));

                case 3:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(3));

                case 4:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(4), EndingPageNumberForBoardBeat(4));

                case 5:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(5));

                case 6:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(6), EndingPageNumberForBoardBeat(6));

                case 7:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(7));

                case 8:
					return string.Format("{0} ({1}-{2})", labelText, _section2From, _section2To);

                case 9:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(9), EndingPageNumberForBoardBeat(9));

                case 10:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(10));

                case 11:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(11), EndingPageNumberForBoardBeat(11));

                case 12:
                    return string.Format("{0} ({1})", labelText, _section2To);

                case 13:
                    return string.Format("{0} ({1}-{2})", labelText, _section3From, _section3To);

                case 14:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(14), EndingPageNumberForBoardBeat(14));

                case 15:
                    return string.Format("{0} ({1})", labelText, BeginningPageNumberForBoardBeat(15));

                case 16:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(16), EndingPageNumberForBoardBeat(16));

                case 17:
                    return string.Format("{0} ({1})", labelText, _section3To);

                case 18:
                    return string.Format("{0} ({1}-{2})", labelText, _section4From, _section4To);

                case 19:
                    return string.Format("{0} ({1}-{2})", labelText, BeginningPageNumberForBoardBeat(19), EndingPageNumberForBoardBeat(19));

                case 20:
                    return string.Format("{0} ({1})", labelText, _section4To);

				case 21:
					return "The End";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Gives only the page part of BeatLabelForBeat, using the same board-beat lookups,
        /// prefixed by the localized singular or plural word from resources. Both words are fetched
        /// before the switch, so the context is used even for unknown beats, which return an empty
        /// string.
        /// </summary>
        public string PageRangeForBeat(short beatNumber, Context theContext)
        {
            string singleString = theContext.GetString(Resource.String.Page);
            string rangeString = theContext.GetString(Resource.String.Pages);

            switch (beatNumber)
            {
                case 1:
                    return string.Format("{0} 1", singleString);

                case 2:
                    return string.Format("{0} {1}", singleString, BeginningPageNumberForBoardBeat(3));

                case 3:
                    return string.Format("{0} {1}-{2}", rangeString, BeginningPageNumberForBoardBeat(2), EndingPageNumberForBoardBeat(4));

                case 4:
                    return string.Format("{0} {1}", singleString, BeginningPageNumberForBoardBeat(5));

                case 5:
                    return string.Format("{0} {1}-{2}", rangeString, BeginningPageNumberForBoardBeat(6), EndingPageNumberForBoardBeat(6));

                case 6:
                    return string.Format("{0} {1}", singleString, _section1To);

                case 7:
                    return string.Format("{0} {1}", singleString, BeginningPageNumberForBoardBeat(10));

                case 8:
                    return string.Format("{0} {1}-{2}", rangeString, BeginningPageNumberForBoardBeat(9), EndingPageNumberForBoardBeat(11));

                case 9:
                    return string.Format("{0} {1}", singleString, _section2To);

                case 10:
                    return string.Format("{0} {1}-{2}", rangeString, _section3From, EndingPageNumberForBoardBeat(14));

                case 11:
                    return string.Format("{0} {1}", singleString, BeginningPageNumberForBoardBeat(15));

                case 12:
                    return string.Format("{0} {1}-{2}", rangeString, BeginningPageNumberForBoardBeat(16), EndingPageNumberForBoardBeat(16));

                case 13:
                    return string.Format("{0} {1}", singleString, _section3To);

                case 14:
                    return string.Format("{0} {1}-{2}", rangeString, _section4From, EndingPageNumberForBoardBeat(19));

                case 15:
                    return string.Format("{0} {1}", singleString, _section4To);

                default:
                    return "";
            }
        }
		
		/// <summary>
		/// Row width in pixels for the section a beat belongs to. The headings 8, 13 and 18 and
		/// unknown numbers get 0, which makes PageWidthForBoardBeatSection and LeftForPageNumber
		/// give zero widths for them.
		/// </summary>
		public short BoardWidthForBoardBeatSection(short boardBeatSection)
		{
			short returnValue = 0;
			
			switch (boardBeatSection)
			{
                case 1:
                    returnValue = BoardWidthForSection(1);
                    break;
					
                case 2:
                    returnValue = BoardWidthForSection(1);
                    break;
						
                case 3:
                    returnValue = BoardWidthForSection(1);
                    break;
						
                case 4:
                    returnValue = BoardWidthForSection(1);
                    break;
						
                case 5:
                    returnValue = BoardWidthForSection(1);
                    break;
						
                case 6:
                    returnValue = BoardWidthForSection(1);
                    break;
						
                case 7:
                    returnValue = BoardWidthForSection(1);
                    break;
						
                case 9:
                    returnValue = BoardWidthForSection(2);
                    break;
						
                case 10:
                    returnValue = BoardWidthForSection(2);
                    break;
						
                case 11:
                    returnValue = BoardWidthForSection(2);
                    break;
						
                case 12:
                    returnValue = BoardWidthForSection(2);
                    break;
					
                case 14:
                    returnValue = BoardWidthForSection(3);
                    break;
						
                case 15:
                    returnValue = BoardWidthForSection(3);
                    break;
						
                case 16:
                    returnValue = BoardWidthForSection(3);
                    break;
						
                case 17:
                    returnValue = BoardWidthForSection(3);
                    break;
					
                case 19:
                    returnValue = BoardWidthForSection(4);
                    break;
						
                case 20:
                    returnValue = BoardWidthForSection(4);
                    break;
						
                default:
                    returnValue = 0;
                    break;
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Usable row width: the panel width less one card width and an 8-pixel margin. A
		/// 1200-pixel panel at zoom 1 gives 1200 − 270 − 8 = 922. Convert.ToInt16 throws
		/// OverflowException if the result falls outside the short range.
		/// </summary>
		public short BoardWidthForSection(short boardSection)
		{
			return Convert.ToInt16(_boardPanelWidth - this.StandardSceneCardWidth() - 8);
		}
		
		/// <summary>
		/// Left edge of a beat's card in pixels: 4 plus the row width times the beat's starting
		/// fraction. With a 922-pixel row, beat 4 starts at 4 + (int)(922 × 0.20) = 4 + 184 = 188.
		/// </summary>
		public short LeftForBoardBeatSection(short boardBeatSection)
		{
			short returnValue = this.BoardWidthForBoardBeatSection(boardBeatSection);
			
            switch (boardBeatSection)
            {
                case 1:
                    // The int cast truncates the product toward zero before the 4-pixel margin is
                    // added, so positions never round up.
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 2:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 3:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 4:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 5:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 6:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 7:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 9:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 10:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 11:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 12:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 14:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 15:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 16:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 17:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 19:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                case 20:
                    returnValue = Convert.ToInt16(4 + (int)(returnValue * BeginningPercentageForBoardBeat(boardBeatSection)));
                    break;

                default:
                    // Multiplying by 0 leaves only the 4-pixel margin, so headings and unknown
                    // beats sit at the left edge of the panel.
                    returnValue = Convert.ToInt16(4 + (returnValue * 0));
                    break;
            }

			return returnValue;
		}
		
		/// <summary>
		/// Finds the page under a point on the board, reversing the layout. The top coordinate
		/// picks the row: each band starts 16 pixels above a row's top. The left coordinate becomes
		/// a fraction of the row width, is scaled to that section's page count, and is offset by
		/// the section's first page. A negative top matches no band and returns 0.
		/// </summary>
		public short PageNumberForPositionTop(short top, short left)
		{
			string pageString = "";
			short returnValue = 0;
			// section2Top holds the top of beat 14's row (section 3), and section3Top that of beat
			// 9's row (section 2); the bands below compare against them in that order. With an
			// 800-pixel panel the rows start at 4, 203, 402 and 601, so the band limits are 187,
			// 386 and 585.
			short section2Top = this.TopForBoardBeatSection(14);
			short section3Top = this.TopForBoardBeatSection(9);
			short section4Top = this.TopForBoardBeatSection(19);
			double pageNumber = 0;
			
            if (top >= 0 && top < (section3Top - 16))
            {
                // Subtracting 4 removes the left margin that LeftForBoardBeatSection and
                // LeftForPageNumber add.
                pageNumber = (Convert.ToDouble(left - 4) / this.BoardWidthForSection(1));
                // The product is formatted with the invariant culture, so its decimal separator is
                // '.', and everything from that point on is cut off, truncating toward zero. With
                // left 188 on a 922-pixel row: 184 / 922 × 25 = 4.99, which becomes 4; adding
                // section1From 1 gives page 5.
                pageString = string.Format(CultureInfo.InvariantCulture, "{0}", pageNumber * (_section1To - _section1From + 1));
                if (pageString.IndexOf(".") > 0)
                    pageString = pageString.Substring(0,pageString.IndexOf("."));
                returnValue = Convert.ToInt16(Convert.ToInt16(pageString) + _section1From);
            }
            else if ((top >= (section3Top-16)) && (top < (section2Top-16)))
            {
                pageNumber = (Convert.ToDouble(left - 4) / this.BoardWidthForSection(2));
                pageString = string.Format(CultureInfo.InvariantCulture, "{0}", pageNumber * (_section2To - _section2From + 1));
                if (pageString.IndexOf(".") > 0)
                    pageString = pageString.Substring(0,pageString.IndexOf("."));
                returnValue = Convert.ToInt16(Convert.ToInt16(pageString) + _section2From);
            }
            else if ((top >= (section2Top-16)) && (top < (section4Top-16)))
            {
                pageNumber = (Convert.ToDouble(left - 4) / this.BoardWidthForSection(3));
                pageString = string.Format(CultureInfo.InvariantCulture, "{0}", pageNumber * (_section3To - _section3From + 1));
                if (pageString.IndexOf(".") > 0)
                    pageString = pageString.Substring(0,pageString.IndexOf("."));
                returnValue = Convert.ToInt16(Convert.ToInt16(pageString) + _section3From);
            }
            else if (top >= (section4Top-16))
            {
                // The last band has no lower limit on the screen, so any top at or below it maps
                // into section 4. A left coordinate beyond the row width gives a page past
                // section4To.
                pageNumber = (Convert.ToDouble(left - 4) / this.BoardWidthForSection(4));
                pageString = string.Format(CultureInfo.InvariantCulture, "{0}", pageNumber * (_section4To - _section4From + 1));
                if (pageString.IndexOf(".") > 0)
                    pageString = pageString.Substring(0,pageString.IndexOf("."));
                returnValue = Convert.ToInt16(Convert.ToInt16(pageString) + _section4From);
            }
			
			return returnValue;
		}
		
		/// <summary>
		/// Top edge in pixels of a beat's row. Half of the panel height less 4 is halved again, so
		/// the four rows start at evenly spaced quarters: with an 800-pixel panel, boardHeight is
		/// 398 and the rows start at 4, 203, 402 and 601. Unlisted beats, headings included, get
		/// the first row's 4.
		/// </summary>
		public short TopForBoardBeatSection(short boardBeatSection)
		{
			// All divisions in this method are integer divisions, so odd heights lose their
			// remainder: 801 pixels give the same boardHeight of 398.
			short boardHeight = Convert.ToInt16((_boardPanelHeight-4)/2);
			
			switch (boardBeatSection)
			{
                case 1:
                    return 4;

                case 2:
                    return 4;

                case 3:
                    return 4;

                case 4:
                    return 4;

                case 5:
                    return 4;

                case 6:
                    return 4;

                case 7:
                    return 4;

                case 9:
                    return Convert.ToInt16((boardHeight/2)+4);

                case 10:
                    return Convert.ToInt16((boardHeight/2)+4);

                case 11:
                    return Convert.ToInt16((boardHeight/2)+4);

                case 12:
                    return Convert.ToInt16((boardHeight/2)+4);

                case 14:
                    return Convert.ToInt16(boardHeight + 4);

                case 15:
                    return Convert.ToInt16(boardHeight + 4);

                case 16:
                    return Convert.ToInt16(boardHeight + 4);

                case 17:
                    return Convert.ToInt16(boardHeight + 4);

                case 19:
                    // The fourth row is placed halfway down whatever height remains below the
                    // third row's top. When the panel height splits evenly, that lands it one
                    // quarter below the third row.
                    return Convert.ToInt16(boardHeight + (_boardPanelHeight-(boardHeight+4))/2 + 4);

                case 20:
                    return Convert.ToInt16(boardHeight + (_boardPanelHeight-(boardHeight+4))/2 + 4);

                default:
                    return 4;
			}
		}
		
		public double PageWidthForBoardBeatSection(short boardBeatSection)
		{
			short sectionStartPageNumber = 1;
			// Both starting values are overwritten by every case of the switch, including the
			// default.
			short sectionEndingPageNumber = 110;
			
			switch (boardBeatSection)
			{
                case 1:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section1To;
                    break;
					
                case 2:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section1To;
                    break;
						
                case 3:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section1To;
                    break;
						
                case 4:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section1To;
                    break;
						
                case 5:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section1To;
                    break;
						
                case 6:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section1To;
                    break;
						
                case 7:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section1To;
                    break;
						
                case 9:
                    sectionStartPageNumber = _section2From;
                    sectionEndingPageNumber = _section2To;
                    break;
						
                case 10:
                    sectionStartPageNumber = _section2From;
                    sectionEndingPageNumber = _section2To;
                    break;
						
                case 11:
                    sectionStartPageNumber = _section2From;
                    sectionEndingPageNumber = _section2To;
                    break;
						
                case 12:
                    sectionStartPageNumber = _section2From;
                    sectionEndingPageNumber = _section2To;
                    break;
						
                case 14:
                    sectionStartPageNumber = _section3From;
                    sectionEndingPageNumber = _section3To;
                    break;
						
                case 15:
                    sectionStartPageNumber = _section3From;
                    sectionEndingPageNumber = _section3To;
                    break;
						
                case 16:
                    sectionStartPageNumber = _section3From;
                    sectionEndingPageNumber = _section3To;
                    break;
						
                case 17:
                    sectionStartPageNumber = _section3From;
                    sectionEndingPageNumber = _section3To;
                    break;
						
                case 19:
                    sectionStartPageNumber = _section4From;
                    sectionEndingPageNumber = _section4To;
                    break;
						
                case 20:
                    sectionStartPageNumber = _section4From;
                    sectionEndingPageNumber = _section4To;
                    break;
						
                default:
                    sectionStartPageNumber = 1;
                    sectionEndingPageNumber = _section4To;
                    break;
			}
	
			// For beats 1 to 7 before PageCount is set, section 1 spans 1 to 0, the divisor is 0,
			// and the integer division throws DivideByZeroException.
			return Convert.ToDouble(this.BoardWidthForBoardBeatSection(boardBeatSection) / (sectionEndingPageNumber-sectionStartPageNumber + 1));
		}
		
		/// <summary>
		/// First page of the section a beat belongs to, grouped by row as in the other layout
		/// methods; headings and unknown beats give 0.
		/// </summary>
		public short SectionBeginningPageNumberForBoardBeat(short boardBeatSection)
		{
			switch (boardBeatSection)
			{
                case 1:
                    return 1;

                case 2:
                    return 1;

                case 3:
                    return 1;

                case 4:
                    return 1;

                case 5:
                    return 1;

                case 6:
                    return 1;

                case 7:
                    return 1;

                case 9:
                    return _section2From;

                case 10:
                    return _section2From;

                case 11:
                    return _section2From;

                case 12:
                    return _section2From;

                case 14:
                    return _section3From;

                case 15:
                    return _section3From;

                case 16:
                    return _section3From;

                case 17:
                    return _section3From;

                case 19:
                    return _section4From;

                case 20:
                    return _section4From;

                default:
                    return 0;

			}
		}	
		
		/// <summary>
		/// Last page of the section a beat belongs to, with the same grouping; headings and unknown
		/// beats give 0.
		/// </summary>
		public short SectionEndingPageNumberForBoardBeat(short boardBeatSection)
		{
			switch (boardBeatSection)
			{
                case 1:
                    return _section1To;

                case 2:
                    return _section1To;

                case 3:
                    return _section1To;

                case 4:
                    return _section1To;

                case 5:
                    return _section1To;

                case 6:
                    return _section1To;

                case 7:
                    return _section1To;

                case 9:
                    return _section2To;

                case 10:
                    return _section2To;

                case 11:
                    return _section2To;

                case 12:
                    return _section2To;

                case 14:
                    return _section3To;

                case 15:
                    return _section3To;

                case 16:
                    return _section3To;

                case 17:
                    return _section3To;

                case 19:
                    return _section4To;

                case 20:
                    return _section4To;

                default:
                    return 0;
			}
		}	
		
		/// <summary>
		/// Places a page on the board. It finds the page's beat, takes the row width and section
		/// bounds for that beat, and scales the page's offset within the section to pixels, plus
		/// the 4-pixel margin. For 110 pages on a 922-pixel row, page 5 gives (5 − 1) / 25 × 922 +
		/// 4 = 151.52. Page 0, or a page with no beat, lands where width and bounds are all 0, so
		/// the result is 4.
		/// </summary>
		public double LeftForPageNumber(short pageNumber)
		{
			short sectionForPage = this.BoardBeatSectionForPageNumber(pageNumber);
			double boardWidth = this.BoardWidthForBoardBeatSection(sectionForPage);
			short sectionEnding = this.SectionEndingPageNumberForBoardBeat(sectionForPage);
			short sectionBeginning = this.SectionBeginningPageNumberForBoardBeat(sectionForPage);
			
			// The offset is zero-based, so the section's first page sits exactly on the left
			// margin.
			pageNumber -= sectionBeginning;
			
			// The division is done in doubles, so unlike PageWidthForBoardBeatSection no precision
			// is lost, and a zero-page section divides by 1 rather than 0.
			return ((Convert.ToDouble(pageNumber)/Convert.ToDouble((sectionEnding-sectionBeginning+1))) * boardWidth) + 4;
		}
		
        /// <summary>
        /// Opaque background for beats that cover a single page; MultiCardBeatColor is the opaque
        /// background for beats that cover a page range.
        /// </summary>
        public Color SingleCardBeatColor()
        {
            return Color.Argb(255,65,117,139);
        }

        public Color MultiCardBeatColor()
        {
            return Color.Argb(255,69,69,69);
        }

        /// <summary>
        /// Colours the 15 beats by whether BeatLabelForBeat shows them with one page or with a
        /// range. Beats 3, 5, 8, 10, 12 and 14 show ranges and get the range colour. Numbers
        /// outside 1 to 15 also get the range colour.
        /// </summary>
        public Color BackgroundColorForBeat(short beatNumber)
        {
            switch (beatNumber)
            {
                case 1:
                    return SingleCardBeatColor();

                case 2:
                    return SingleCardBeatColor();

                case 3:
                    return MultiCardBeatColor();

                case 4:
                    return SingleCardBeatColor();

                case 5:
                    return MultiCardBeatColor();

                case 6:
                    return SingleCardBeatColor();

                case 7:
                    return SingleCardBeatColor();

                case 8:
                    return MultiCardBeatColor();

                case 9:
                    return SingleCardBeatColor();

                case 10:
                    return MultiCardBeatColor();

                case 11:
                    return SingleCardBeatColor();

                case 12:
                    return MultiCardBeatColor();

                case 13:
                    return SingleCardBeatColor();

                case 14:
                    return MultiCardBeatColor();

                case 15:
                    return SingleCardBeatColor();

                default:
                    return MultiCardBeatColor();
            }
        }

        /// <summary>
        /// Uses beat 1's colour for single-page board beats and beat 3's colour for range beats.
        /// The headings 8, 13 and 18 and the default also take beat 3's colour. With 110 pages,
        /// beat 10 (page 30) is single-page and beat 11 (pages 31–54) is a range.
        /// </summary>
        public Color BackgroundColorForBoardBeat(short beatNumber)
        {
            switch (beatNumber)
            {
                case 1:
                    return BackgroundColorForBeat(1);

                case 2:
                    return BackgroundColorForBeat(3);

                case 3:
                    return BackgroundColorForBeat(1);

                case 4:
                    return BackgroundColorForBeat(3);

                case 5:
                    return BackgroundColorForBeat(1);

                case 6:
                    return BackgroundColorForBeat(3);

                case 7:
                    return BackgroundColorForBeat(1);

                case 8:
                    return BackgroundColorForBeat(3);

                case 9:
                    return BackgroundColorForBeat(3);

                case 10:
                    return BackgroundColorForBeat(1);

                case 11:
                    return BackgroundColorForBeat(3);

                case 12:
                    return BackgroundColorForBeat(1);

                case 13:
                    return BackgroundColorForBeat(3);

                case 14:
                    return BackgroundColorForBeat(3);

                case 15:
                    return BackgroundColorForBeat(1);

                case 16:
                    return BackgroundColorForBeat(3);

                case 17:
                    return BackgroundColorForBeat(1);

                case 18:
                    return BackgroundColorForBeat(3);

                case 19:
                    return BackgroundColorForBeat(3);

                case 20:
                    return BackgroundColorForBeat(1);

                default:
                    return BackgroundColorForBeat(3);
            }
        }

        /// <summary>
        /// Returns white for any beat number.
        /// </summary>
        public Color TextColorForBeat(short beatNumber)
        {
            return Color.White;
        }

        /// <summary>
        /// Returns TextColorForBeat(1) for every board beat, so all board text is white as well.
        /// </summary>
        public Color TextColorForBoardBeat(short beatNumber)
        {
			switch (beatNumber)
			{
				case 1:
					return TextColorForBeat(1);
					break;
					
				case 2:
					return TextColorForBeat(1);
					break;
					
				case 3:
					return TextColorForBeat(1);
					break;
					
				case 4:
					return TextColorForBeat(1);
					break;
					
				case 5:
					return TextColorForBeat(1);
					break;
					
				case 6:
					return TextColorForBeat(1);
					break;
					
				case 7:
					return TextColorForBeat(1);
					break;
					
				case 8:
					return TextColorForBeat(1);
					break;
					
				case 9:
					return TextColorForBeat(1);
					break;
					
				case 10:
					return TextColorForBeat(1);
					break;
					
				case 11:
					return TextColorForBeat(1);
					break;
					
				case 12:
					return TextColorForBeat(1);
					break;
					
				case 13:
					return TextColorForBeat(1);
					break;
					
				case 14:
					return TextColorForBeat(1);
					break;
					
				case 15:
					return TextColorForBeat(1);
					break;
					
				case 16:
					return TextColorForBeat(1);
					break;
					
				case 17:
					return TextColorForBeat(1);
					break;
					
				case 18:
					return TextColorForBeat(1);
					break;
					
				case 19:
					return TextColorForBeat(1);
					break;
					
				case 20:
					return TextColorForBeat(1);
					break;
					
				default:
					return TextColorForBeat(1);
					break;
							
			}
        }

		/// <summary>
		/// Ten opaque colours for indexes 1 to 10. Any other index, including 0, gets the colour of
		/// index 1.
		/// </summary>
		public Color AttachmentColorForIndex(short colorIndex)
		{
			// The default-constructed colour is always replaced by one of the switch branches.
			Color returnValue = new Color();
			
			switch (colorIndex)
			{
				case 1:
					returnValue = Color.Argb(255, 240, 230, 140);
					break;
					
				case 2:
					returnValue = Color.Argb(255, 152, 251, 152);
					break;
					
				case 3:
					returnValue = Color.Argb(255, 173, 216, 230);
					break;
					
				case 4:
					returnValue = Color.Argb(255, 255, 192, 203);
					break;
					
				case 5:
					returnValue = Color.Argb(255, 255, 165, 0);
					break;
					
				case 6:
					returnValue = Color.Argb(255, 255, 255, 0);
					break;
					
				case 7:
					returnValue = Color.Argb(255, 127, 255, 0);
					break;
					
				case 8:
					returnValue = Color.Argb(255, 0, 255, 255);
					break;
					
				case 9:
					returnValue = Color.Argb(255, 255, 0, 255);
					break;
					
				case 10:
					returnValue = Color.Argb(255, 255, 140, 0);
					break;
					
				default:
					returnValue = Color.Argb(255, 240, 230, 140);
					break;
			}
			
			return returnValue;
		}

		/// <summary>
		/// Maps a 1-based position in a flat list of 74 rows to its text. The list holds the 19
		/// section titles of GreenlightSectionTitleForSection, each followed by that section's
		/// questions from GreenlightQuestion. Positions 1, 3, 7, 9 and then every fourth position
		/// up to 69 are titles; the other 55 are questions. Unknown positions give an empty string.
		/// </summary>
		public string GreenlightQuestionForPosition(int position, Context theContext)
		{
			switch (position)
			{
				case 1:
					return theContext.GetString(Resource.String.SEC1TITLE);
					
				case 2:
					return theContext.GetString(Resource.String.SEC1Q1);
					
				case 3:
					return theContext.GetString(Resource.String.SEC1SYNOPSIS);

				case 4:
					return theContext.GetString(Resource.String.SEC1Q2);
					
				case 5:
					return theContext.GetString(Resource.String.SEC1Q3);
					
				case 6:
					return theContext.GetString(Resource.String.SEC1Q4);
					
				case 7:
					return theContext.GetString(Resource.String.SEC1GENRE);

				case 8:
					return theContext.GetString(Resource.String.SEC1Q5);
					
				case 9:
					return theContext.GetString(Resource.String.SEC1Q6);

				case 10:
					return theContext.GetString(Resource.String.SEC1PREMISE);
					
				case 11:
					return theContext.GetString(Resource.String.SEC1Q7);
					
				case 12:
					return theContext.GetString(Resource.String.SEC1Q8);
					
				case 13:
					return theContext.GetString(Resource.String.SEC1CHARACTER);

				case 14:
					return theContext.GetString(Resource.String.SEC1Q9);
					
				case 15:
					return theContext.GetString(Resource.String.SEC1Q10);
					
				case 16:
					return theContext.GetString(Resource.String.SEC1Q11);
					
				case 17:
					return theContext.GetString(Resource.String.SEC1HEROJOURNEY);

				case 18:
					return theContext.GetString(Resource.String.SEC1Q12);
					
				case 19:
					return theContext.GetString(Resource.String.SEC1Q13);
					
				case 20:
					return theContext.GetString(Resource.String.SEC1Q14);
					
				case 21:
					return theContext.GetString(Resource.String.SEC1RENSAVAN);

				case 22:
					return theContext.GetString(Resource.String.SEC1Q15);
					
				case 23:
					return theContext.GetString(Resource.String.SEC1Q16);
					
				case 24:
					return theContext.GetString(Resource.String.SEC1Q17);
					
				case 25:
					return theContext.GetString(Resource.String.SEC1RENSAVAN1);

				case 26:
					return theContext.GetString(Resource.String.SEC1Q18);
					
				case 27:
					return theContext.GetString(Resource.String.SEC1Q19);
					
				case 28:
					return theContext.GetString(Resource.String.SEC1Q20);
					
				case 29:
					return theContext.GetString(Resource.String.SEC1RENSAVAN2);

				case 30:
					return theContext.GetString(Resource.String.SEC1Q21);
					
				case 31:
					return theContext.GetString(Resource.String.SEC1Q22);

				case 32:
					return theContext.GetString(Resource.String.SEC1Q23);
					
				case 33:
					return theContext.GetString(Resource.String.SEC1Q24);
					
				case 34:
					return theContext.GetString(Resource.String.SEC1Q25);
					
				case 35:
					return theContext.GetString(Resource.String.SEC1RENSAVAN3);

				case 36:
					return theContext.GetString(Resource.String.SEC1Q26);
					
				case 37:
					return theContext.GetString(Resource.String.SEC1Q27);
					
				case 38:
					return theContext.GetString(Resource.String.SEC1Q28);
					
				case 39:
					return theContext.GetString(Resource.String.SEC1RENSAVAN4);

				case 40:
					return theContext.GetString(Resource.String.SEC1Q29);
					
				case 41:
					return theContext.GetString(Resource.String.SEC1Q30);

				case 42:
					return theContext.GetString(Resource.String.SEC1Q31);
					
				case 43:
					return theContext.GetString(Resource.String.SEC1Q32);
					
				case 44:
					return theContext.GetString(Resource.String.SEC1Q33);
					
				case 45:
					return theContext.GetString(Resource.String.SEC1Q34);
					
				case 46:
					return theContext.GetString(Resource.String.SEC1RENSAVAN5);

				case 47:
					return theContext.GetString(Resource.String.SEC1Q35);
					
				case 48:
					return theContext.GetString(Resource.String.SEC1Q36);
					
				case 49:
					return theContext.GetString(Resource.String.SEC1Q37);	
					
				case 50:
					return theContext.GetString(Resource.String.SEC1RENSAVAN6);

				case 51:
					return theContext.GetString(Resource.String.SEC1Q38);
					
				case 52:
					return theContext.GetString(Resource.String.SEC1Q39);
					
				case 53:
					return theContext.GetString(Resource.String.SEC1Q40);

				case 54:
					return theContext.GetString(Resource.String.SEC1Q41);

				case 55:
					return theContext.GetString(Resource.String.SEC1Q42);

				case 56:
					return theContext.GetString(Resource.String.SEC1Q43);

				case 57:
					return theContext.GetString(Resource.String.SEC1Q44);

				case 58:
					return theContext.GetString(Resource.String.SEC1Q45);

				case 59:
					return theContext.GetString(Resource.String.SEC1Q46);

				case 60:
					return theContext.GetString(Resource.String.SEC1Q47);

				case 61:
					return theContext.GetString(Resource.String.SEC1Q48);

				case 62:
					return theContext.GetString(Resource.String.SEC1Q49);

				case 63:
					return theContext.GetString(Resource.String.SEC1Q50);

				case 64:
					return theContext.GetString(Resource.String.SEC1Q51);

				case 65:
					return theContext.GetString(Resource.String.SEC1Q52);

				case 66:
					return theContext.GetString(Resource.String.SEC1Q53);

				case 67:
					return theContext.GetString(Resource.String.SEC1Q54);

				case 68:
					return theContext.GetString(Resource.String.SEC1Q55);

				case 69:
					return theContext.GetString(Resource.String.SEC1Q56);

				case 70:
					return theContext.GetString(Resource.String.SEC1Q57);

				case 71:
					return theContext.GetString(Resource.String.SEC1Q58);

				case 72:
					return theContext.GetString(Resource.String.SEC1Q59);

				case 73:
					return theContext.GetString(Resource.String.SEC1Q60);

				case 74:
					return theContext.GetString(Resource.String.SEC1Q61);

				default:
					return "";
			}

		}

		/// <summary>
		/// Title of checklist section 0 to 18, the same resource that appears at that section's
		/// title position in GreenlightQuestionForPosition. Other numbers give an empty string.
		/// </summary>
		public string GreenlightSectionTitleForSection(int sectionNumber, Context theContext)
		{
			switch (sectionNumber)
			{
				case 0:
					return theContext.GetString(Resource.String.SEC1TITLE);
									
				case 1:
					return theContext.GetString(Resource.String.SEC1SYNOPSIS);

				case 2:
					return theContext.GetString(Resource.String.SEC1GENRE);

				case 3:
					return theContext.GetString(Resource.String.SEC1Q6);
					
				case 4:
					return theContext.GetString(Resource.String.SEC1CHARACTER);

				case 5:
					return theContext.GetString(Resource.String.SEC1HEROJOURNEY);

				case 6:
					return theContext.GetString(Resource.String.SEC1RENSAVAN);

				case 7:
					return theContext.GetString(Resource.String.SEC1RENSAVAN1);
					
				case 8:
					return theContext.GetString(Resource.String.SEC1RENSAVAN2);

				case 9:
					return theContext.GetString(Resource.String.SEC1Q24);
					
				case 10:
					return theContext.GetString(Resource.String.SEC1Q27);

				case 11:
					return theContext.GetString(Resource.String.SEC1Q30);
					
				case 12:
					return theContext.GetString(Resource.String.SEC1Q34);

				case 13:
					return theContext.GetString(Resource.String.SEC1Q37);
					
				case 14:
					return theContext.GetString(Resource.String.SEC1Q40);

				case 15:
					return theContext.GetString(Resource.String.SEC1Q44);
					
				case 16:
					return theContext.GetString(Resource.String.SEC1Q48);

				case 17:
					return theContext.GetString(Resource.String.SEC1Q52);
					
				case 18:
					return theContext.GetString(Resource.String.SEC1Q56);

				default:
					return "";
			}

		}

		/// <summary>
		/// Text of question n, 0-based, within a checklist section. Sections 0 and 2 have one
		/// question, section 18 has five, and the others have three. Any question index past those
		/// gives an empty string, through the trailing return or the else branches; an unknown
		/// section gives an empty string from the default.
		/// </summary>
		public string GreenlightQuestion(int sectionNumber, int question, Context theContext)
		{
			switch (sectionNumber)
			{
				case 0:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q1);
					else
						return "";
					break;
				case 1:
					if (question == 0)
					{
						return theContext.GetString(Resource.String.SEC1Q2);
					}
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q3);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q4);
					}
					break;
				case 2:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q5);
					else
						return "";
					break;
				case 3:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1PREMISE);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q7);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q8);
					}
					break;
				case 4:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q9);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q10);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q11);
					}
					break;
				case 5:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q12);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q13);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q14);
					}
					break;
				case 6:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q15);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q16);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q17);
					}
					break;
				case 7:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q18);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q19);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q20);
					}
					break;
				case 8:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q21);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q22);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q23);
					}
					break;
				case 9:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q25);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1RENSAVAN3);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q26);
					}
					break;
				case 10:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q28);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1RENSAVAN4);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q29);
					}
					break;
				case 11:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q31);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q32);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q33);
					}
					break;
				case 12:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1RENSAVAN5);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q35);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q36);
					}
					break;
				case 13:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1RENSAVAN6);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q38);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q39);
					}
					break;
				case 14:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q41);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q42);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q43);
					}
					break;
				case 15:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q45);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q46);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q47);
					}
					break;
				case 16:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q49);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q50);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q51);
					}
					break;
				case 17:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q53);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q54);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q55);
					}
					break;
				case 18:
					if (question == 0)
						return theContext.GetString(Resource.String.SEC1Q57);
					else if (question == 1)
					{
						return theContext.GetString(Resource.String.SEC1Q58);
					}
					else if (question == 2)
					{
						return theContext.GetString(Resource.String.SEC1Q59);
					}
					else if (question == 3)
					{
						return theContext.GetString(Resource.String.SEC1Q60);
					}
					else if (question == 4)
					{
						return theContext.GetString(Resource.String.SEC1Q61);
					}
					break;
				default:
					return "";
					break;
			}
			// Reached when a three- or five-question section gets an index past its last question.
			return "";
		}

		/// <summary>
		/// Converts a position from GreenlightQuestionForPosition to a 0-based question index, one
		/// less than GreenlightQuestionNumber gives for the same question. Position 34, section 9
		/// question 0, gives 23, while GreenlightQuestionNumber(9, 0) gives 24. Title positions and
		/// anything unknown fall to 0, the same result as position 2.
		/// </summary>
		public int GreenlightQuestionNumberForPosition(int position)
		{
			switch (position)
			{
				case 2:
					return 0;
					
				case 4:
					return 1;
					
				case 5:
					return 2;
					
				case 6:
					return 3;
					
				case 8:
					return 4;
					
				case 10:
					return 5;
					
				case 11:
					return 6;
					
				case 12:
					return 7;
					
				case 14:
					return 8;
					
				case 15:
					return 9;
					
				case 16:
					return 10;
					
				case 18:
					return 11;
					
				case 19:
					return 12;
					
				case 20:
					return 13;
					
				case 22:
					return 14;
					
				case 23:
					return 15;
					
				case 24:
					return 16;
					
				case 26:
					return 17;
					
				case 27:
					return 18;
					
				case 28:
					return 19;
					
				case 30:
					return 20;
					
				case 31:
					return 21;
					
				case 32:
					return 22;
					
				case 34:
					return 23;
					
				case 35:
					return 24;
					
				case 36:
					return 25;
					
				case 38:
					return 26;
					
				case 39:
					return 27;
					
				case 40:
					return 28;
					
				case 42:
					return 29;
					
				case 43:
					return 30;
					
				case 44:
					return 31;
					
				case 46:
					return 32;
					
				case 47:
					return 33;
					
				case 48:
					return 34;
					
				case 50:
					return 35;
					
				case 51:
					return 36;
					
				case 52:
					return 37;
					
				case 54:
					return 38;
					
				case 55:
					return 39;
					
				case 56:
					return 40;
					
				case 58:
					return 41;
					
				case 59:
					return 42;
					
				case 60:
					return 43;
					
				case 62:
					return 44;
					
				case 63:
					return 45;
					
				case 64:
					return 46;
					
				case 66:
					return 47;
					
				case 67:
					return 48;
					
				case 68:
					return 49;
					
				case 70:
					return 50;
					
				case 71:
					return 51;
					
				case 72:
					return 52;
					
				case 73:
					return 53;
					
				case 74:
					return 54;

				default:
					return 0;
			}

		}

		/// <summary>
		/// Gives the 1-based number of a question across the whole checklist, running from 1 to 55
		/// in section order. These are the QuestionNumber values that PopulateDefaultsToFile
		/// creates. Sections 0 and 2 return 1 and 5 whatever the question index; other out-of-range
		/// pairs give 0 through the trailing return.
		/// </summary>
		public int GreenlightQuestionNumber(int section, int question)
		{
			switch (section)
			{
				case 0:
					return 1;
					break;
				case 1:
					switch (question)
					{
						case 0:
							return 2;
							break;
						case 1:
							return 3;
							break;
						case 2:
							return 4;
							break;
						default:
							break;
					}
					break;
				case 2:
					return 5;
					break;
				case 3:
					switch (question)
					{
						case 0:
							return 6;
							break;
						case 1:
							return 7;
							break;
						case 2:
							return 8;
							break;
						default:
							break;
					}
					break;
				case 4:
					switch (question)
					{
						case 0:
							return 9;
							break;
						case 1:
							return 10;
							break;
						case 2:
							return 11;
							break;
						default:
							break;
					}
					break;
				case 5:
					switch (question)
					{
						case 0:
							return 12;
							break;
						case 1:
							return 13;
							break;
						case 2:
							return 14;
							break;
						default:
							break;
					}
					break;
				case 6:
					switch (question)
					{
						case 0:
							return 15;
							break;
						case 1:
							return 16;
							break;
						case 2:
							return 17;
							break;
						default:
							break;
					}
					break;
				case 7:
					switch (question)
					{
						case 0:
							return 18;
							break;
						case 1:
							return 19;
							break;
						case 2:
							return 20;
							break;
						default:
							break;
					}
					break;
				case 8:
					switch (question)
					{
						case 0:
							return 21;
							break;
						case 1:
							return 22;
							break;
						case 2:
							return 23;
							break;
						default:
							break;
					}
					break;
				case 9:
					switch (question)
					{
						case 0:
							return 24;
							break;
						case 1:
							return 25;
							break;
						case 2:
							return 26;
							break;
						default:
							break;
					}
					break;
				case 10:
					switch (question)
					{
						case 0:
							return 27;
							break;
						case 1:
							return 28;
							break;
						case 2:
							return 29;
							break;
						default:
							break;
					}
					break;
				case 11:
					switch (question)
					{
						case 0:
							return 30;
							break;
						case 1:
							return 31;
							break;
						case 2:
							return 32;
							break;
						default:
							break;
					}
					break;
				case 12:
					switch (question)
					{
						case 0:
							return 33;
							break;
						case 1:
							return 34;
							break;
						case 2:
							return 35;
							break;
						default:
							break;
					}
					break;
				case 13:
					switch (question)
					{
						case 0:
							return 36;
							break;
						case 1:
							return 37;
							break;
						case 2:
							return 38;
							break;
						default:
							break;
					}
					break;
				case 14:
					switch (question)
					{
						case 0:
							return 39;
							break;
						case 1:
							return 40;
							break;
						case 2:
							return 41;
							break;
						default:
							break;
					}
					break;
				case 15:
					switch (question)
					{
						case 0:
							return 42;
							break;
						case 1:
							return 43;
							break;
						case 2:
							return 44;
							break;
						default:
							break;
					}
					break;
				case 16:
					switch (question)
					{
						case 0:
							return 45;
							break;
						case 1:
							return 46;
							break;
						case 2:
							return 47;
							break;
						default:
							break;
					}
					break;
				case 17:
					switch (question)
					{
						case 0:
							return 48;
							break;
						case 1:
							return 49;
							break;
						case 2:
							return 50;
							break;
						default:
							break;
					}
					break;
				case 18:
					switch (question)
					{
						case 0:
							return 51;
							break;
						case 1:
							return 52;
							break;
						case 2:
							return 53;
							break;
						case 3:
							return 54;
							break;
						case 4:
							return 55;
							break;
						default:
							break;
					}
					break;
				default:
					return 0;
					break;
			}
			return 0;
		}



        /// <summary>
        /// Seeds a new screenplay database at fileName, copying colour codes from the master
        /// database at masterFileName. Both connections stay open for the whole run and close at
        /// the end. The screenplay row is inserted first, and the colour, logline, beat and
        /// checklist rows then copy the ScreenplayID it holds after that insert.
        /// </summary>
        public void PopulateDefaultsToFile(string masterFileName, string fileName)
        {
			
            SqliteConnection masterConnection = new SqliteConnection("Data Source=" + masterFileName);
            masterConnection.Open();

            SqliteConnection newFileConnection = new SqliteConnection("Data Source=" + fileName);
            newFileConnection.Open();

			Screenplay masterScreenplay = new Screenplay();
			// A random UUID string identifies the new screenplay.
			Java.Util.UUID newScreenplayGUID = Java.Util.UUID.RandomUUID();
			masterScreenplay.ScreenplayGUID = newScreenplayGUID.ToString();
		    // CreateDate gets today's date with no time part.
		    masterScreenplay.CreateDate = System.DateTime.Today.Date;
		    // New screenplays start with 110 pages, which the PageCount setter splits into
		    // sections 1–25, 26–55, 56–85 and 86–110.
		    masterScreenplay.PageCount = 110;
			
			// The title is the last '/'-separated part of fileName without its extension:
			// "a/b/Draft.db" gives "Draft". A name with no '.' makes LastIndexOf return -1, and
			// Substring then throws ArgumentOutOfRangeException.
			string[] parsedString = fileName.Split('/');
			string titleString = parsedString[parsedString.Length - 1];
			// remove the file extension
			titleString = titleString.Substring(0,titleString.LastIndexOf("."));
		    masterScreenplay.ScreenplayTitle = titleString;
			
			masterScreenplay.InsertIntoDatabase(newFileConnection);

            // Every colour code in the master file is copied with its own ColorCodeID, so the new
            // file keeps the master's IDs and gains the new ScreenplayID.
            SqliteCommand selectColorCommand = new SqliteCommand("SELECT ColorCodeID,Description,RedValue,GreenValue,BlueValue,AlphaValue FROM ColorCode",masterConnection);
            selectColorCommand.CommandType = CommandType.Text;
            SqliteDataReader masterColorsReader = selectColorCommand.ExecuteReader();

            while (masterColorsReader.Read())
            {
                ColorCode newColorCode = new ColorCode();
                newColorCode.ColorCodeID = Convert.ToInt32(masterColorsReader["ColorCodeID"]);
                newColorCode.ScreenplayID = masterScreenplay.ScreenplayID;
                newColorCode.Description = masterColorsReader["Description"].ToString();
                newColorCode.RedValue = Convert.ToInt16(masterColorsReader["RedValue"]);
                newColorCode.GreenValue = Convert.ToInt16(masterColorsReader["GreenValue"]);
                newColorCode.BlueValue = Convert.ToInt16(masterColorsReader["BlueValue"]);
                newColorCode.AlphaValue = Convert.ToInt16(masterColorsReader["AlphaValue"]);
                newColorCode.InsertIntoDatabase(newFileConnection);
            }

            masterColorsReader.Close();
            masterColorsReader.Dispose();
            selectColorCommand.Dispose();

            Logline masterLogline = new Logline();
            masterLogline.ScreenplayID = masterScreenplay.ScreenplayID;
            // One logline row is created, marked current with flag 1; no text is set for it here.
            masterLogline.CurrentLoglineFlag = 1;
            masterLogline.InsertIntoDatabase(newFileConnection);

			// One row per beat number, 1 to 15, matching the 15 beats of BeatTitleForBeat.
			for (short counter = 1; counter <= 15; counter++)
			{
				Beat newBeat = new Beat();
				newBeat.ScreenplayID = masterScreenplay.ScreenplayID;
				newBeat.BeatNumber = counter;
				newBeat.InsertIntoDatabase(newFileConnection);
			}

			// One row for each question number from 1 to 55, the range GreenlightQuestionNumber
			// returns, each with the answer "N".
			for (short counter = 1; counter <= 55; counter++)
			{
                GreenlightChecklistQuestion newGreenlightCode = new GreenlightChecklistQuestion();
                newGreenlightCode.ScreenplayID = masterScreenplay.ScreenplayID;
                newGreenlightCode.QuestionNumber = counter;
                newGreenlightCode.Answer = "N";
                newGreenlightCode.InsertIntoDatabase(newFileConnection);
			}
			
            // Fifteen script element formats follow. Each stores an element type, a left and a
            // right indent, and an alignment, and none carries a ScreenplayID.
            ScriptElement newSceneHeadingElement = new ScriptElement();
            newSceneHeadingElement.ElementType = "Scene Heading";
            newSceneHeadingElement.LeftIndent = 1.5F;
            newSceneHeadingElement.RightIndent = 7.5F;
            newSceneHeadingElement.Alignment = "Left";
            newSceneHeadingElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newActionElement = new ScriptElement();
            newActionElement.ElementType = "Action";
            newActionElement.LeftIndent = 1.5F;
            newActionElement.RightIndent = 7.5F;
            newActionElement.Alignment = "Left";
            newActionElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newCharacterElement = new ScriptElement();
            newCharacterElement.ElementType = "Character";
            newCharacterElement.LeftIndent = 3.5F;
            newCharacterElement.RightIndent = 7.25F;
            newCharacterElement.Alignment = "Left";
            newCharacterElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newDialogueElement = new ScriptElement();
            newDialogueElement.ElementType = "Dialogue";
            newDialogueElement.LeftIndent = 2.5F;
            newDialogueElement.RightIndent = 6F;
            newDialogueElement.Alignment = "Left";
            newDialogueElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newTransitionElement = new ScriptElement();
            newTransitionElement.ElementType = "Transition";
            newTransitionElement.LeftIndent = 5.5F;
            newTransitionElement.RightIndent = 7F;
            newTransitionElement.Alignment = "Right";
            newTransitionElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newParentheticalElement = new ScriptElement();
            newParentheticalElement.ElementType = "Parenthetical";
            newParentheticalElement.LeftIndent = 3F;
            newParentheticalElement.RightIndent = 5.5F;
            newParentheticalElement.Alignment = "Left";
            newParentheticalElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newDDLCharacterElement = new ScriptElement();
            newDDLCharacterElement.ElementType = "DDL-Character";
            newDDLCharacterElement.LeftIndent = 2.5F;
            newDDLCharacterElement.RightIndent = 4.5F;
            newDDLCharacterElement.Alignment = "Left";
            newDDLCharacterElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newDDLParentheticalElement = new ScriptElement();
            newDDLParentheticalElement.ElementType = "DDL-Parenthetical";
            newDDLParentheticalElement.LeftIndent = 3F;
            newDDLParentheticalElement.RightIndent = 4.5F;
            newDDLParentheticalElement.Alignment = "Left";
            newDDLParentheticalElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newDDLDialogueElement = new ScriptElement();
            newDDLDialogueElement.ElementType = "DDL-Dialogue";
            newDDLDialogueElement.LeftIndent = 1.5F;
            newDDLDialogueElement.RightIndent = 4.5F;
            newDDLDialogueElement.Alignment = "Left";
            newDDLDialogueElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newDDRCharacterElement = new ScriptElement();
            newDDRCharacterElement.ElementType = "DDR-Character";
            newDDRCharacterElement.LeftIndent = 5.5F;
            newDDRCharacterElement.RightIndent = 7.5F;
            newDDRCharacterElement.Alignment = "Left";
            newDDRCharacterElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newDDRParentheticalElement = new ScriptElement();
            newDDRParentheticalElement.ElementType = "DDR-Parenthetical";
            newDDRParentheticalElement.LeftIndent = 6F;
            newDDRParentheticalElement.RightIndent = 7.5F;
            newDDRParentheticalElement.Alignment = "Left";
            newDDRParentheticalElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newDDRDialogueElement = new ScriptElement();
            newDDRDialogueElement.ElementType = "DDR-Dialogue";
            newDDRDialogueElement.LeftIndent = 4.5F;
            newDDRDialogueElement.RightIndent = 7.5F;
            newDDRDialogueElement.Alignment = "Left";
            newDDRDialogueElement.InsertIntoDatabase(newFileConnection);

            // The last three formats, New Act, End of Act and Teaser, share indents 1 and 7.5 and
            // are centred.
            ScriptElement newNewActElement = new ScriptElement();
            newNewActElement.ElementType = "New Act";
            newNewActElement.LeftIndent = 1F;
            newNewActElement.RightIndent = 7.5F;
            newNewActElement.Alignment = "Center";
            newNewActElement.InsertIntoDatabase(newFileConnection);

            ScriptElement newEndOfAct = new ScriptElement();
            newEndOfAct.ElementType = "End of Act";
            newEndOfAct.LeftIndent = 1F;
            newEndOfAct.RightIndent = 7.5F;
            newEndOfAct.Alignment = "Center";
            newEndOfAct.InsertIntoDatabase(newFileConnection);

            ScriptElement newMontage = new ScriptElement();
            newMontage.ElementType = "Teaser";
            newMontage.LeftIndent = 1F;
            newMontage.RightIndent = 7.5F;
            newMontage.Alignment = "Center";
            newMontage.InsertIntoDatabase(newFileConnection);

            // Connections close in reverse order of opening, after every insert has run.
            newFileConnection.Close();
            newFileConnection.Dispose();
            masterConnection.Close();
            masterConnection.Dispose();
        }
		
		/// <summary>
		/// Makes sure a RensaVan folder exists under the device's public Pictures directory. Mkdirs
		/// also creates any missing parent folders, and an existing folder is left as it is.
		/// </summary>
		public void CreateDirectoryForPictures()
		{		
			// Declare variables.
			Java.IO.File photoMasterDirectory;
			Java.IO.File photoDirectory;
			
			// Building the Java.IO.File only forms the path; nothing is created on disk until
			// Mkdirs runs.
			photoMasterDirectory = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures);
			photoDirectory = new Java.IO.File(photoMasterDirectory, "RensaVan");

			// If we can't find the photo directory, then create it.
			if (photoDirectory.Exists() == false)
			{
				photoDirectory.Mkdirs();
			}
		}
		
		/// <summary>
		/// Queries the content resolver for the URI and returns the string in column 0 of the first
		/// row, whatever that column holds for the provider. The cursor is closed before the value
		/// is returned.
		/// </summary>
		public string GetPathToImage(Android.Net.Uri uri, Android.Content.Context thisContext) //uri is already an android.net.Uri
		{ 
			ICursor cursor = thisContext.ContentResolver.Query(uri, null, null, null, null); 
			cursor.MoveToFirst(); 
			string document_id = cursor.GetString(0); 
			cursor.Close(); 
			return document_id; 
		}
		
	    /// <summary>
	    /// Picks a power-of-two decode factor from the bounds in options, which must already hold
	    /// OutWidth and OutHeight from a bounds-only decode. The factor stays 1 when the image fits
	    /// within both requested sizes, and is 2 whenever either requested size is 0 or negative.
	    /// </summary>
	    public int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
	    {
		    // Raw height and width of image
		    float height = options.OutHeight;
		    float width = options.OutWidth;
		    double inSampleSize = 1;

		    if (reqWidth <= 0 || reqHeight <= 0)
		    {
			    inSampleSize = 2;
		    }	
		    else if (height > reqHeight || width > reqWidth) 
		    {
			    // Starting at 2, the factor doubles while half the image divided by it still
			    // exceeds both requested sizes. For 2592×1944 to 640×480: 1296 / 2 = 648 > 640 and
			    // 972 / 2 = 486 > 480, so it doubles to 4. Then 243 is not above 480, so 4 is
			    // returned, giving a 648×486 decode.
			    int halfHeight = (int)height / 2;
			    int halfWidth = (int)width / 2;

			    // Calculate the largest inSampleSize value that is a power of 2 and keeps both
			    // height and width larger than the requested height and width.
			    inSampleSize *= 2;

			    while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth) 
			    {
				    inSampleSize *= 2;
			    }
		    }

		    return (int)inSampleSize;
	    }
		
        /// <summary>
        /// Reads the rotation in degrees from JPEG bytes. It walks the marker segments to the Exif
        /// block and scans that block's first directory for tag 0x0112. It returns 0 for null
        /// input, for an orientation value of 1, and whenever a segment, header or tag is missing
        /// or malformed. Each failure except null input also writes a message to the console.
        /// </summary>
        public static int GetImageOrientation(byte[] img)
        {
            if (img == null)
                return 0;

            // offset walks through the bytes. length ends up as the bytes left in the Exif
            // segment, or 0 when none was found.
            int offset = 0;
            int length = 0;

            // Each pass needs a 0xFF byte at offset and consumes it; the loop ends at the first
            // position without one, or when fewer than four bytes remain. A second 0xFF is treated
            // as padding and not stepped over, so the next pass consumes it as the lead byte.
            while(offset + 3 < img.Length && (img[offset++] & 0xFF) == 0xFF)
            {
                int marker = img[offset] & 0xFF;

                if (marker == 0xFF)
                    continue;
                offset++;

                // These two marker values carry no length field and are skipped. 0xD9 and 0xDA end
                // the walk with length 0, so the directory search below is skipped.
                if (marker == 0xD8 || marker == 0x01)
                    continue;
                if (marker == 0xD9 || marker == 0xDA)
                    break;

                // The two-byte big-endian length counts itself but not the marker byte, so offset
                // + length is the start of the next marker. A length under 2, or one that runs
                // past the array, ends the search with 0.
                length = pack(img, offset, 2, false);
                if (length < 2 || offset + length > img.Length)
                {
                    System.Console.WriteLine("Invalid length");
                    return 0;
                }

                // The 0xE1 segment is accepted only if the four bytes after its length equal the
                // fixed identifier and the next two are zero. Skipping 8 bytes (length 2,
                // identifier 4, zeros 2) leaves offset on the block's byte-order header and length
                // as the bytes left in the segment.
                if (marker == 0xE1 && length >= 8 &&
                    pack(img, offset + 2, 4, false) == 0x45786966 &&
                    pack(img, offset + 6, 2, false) == 0)
                {
                    offset += 8;
                    length -= 8;
                    break;
                }

                offset += length;
                length = 0;
            }

            if (length > 0)
            {
                // The first four bytes are read big-endian and must match one of two byte-order
                // markers. The first marker selects little-endian reading for every later field,
                // and the second selects big-endian.
                int amarker = pack(img, offset, 4, false);
                switch (amarker)
                {
                    case 0x49492A00:
                    case 0x4D4D002A:
                        break; // okay, found
                    default:
                    {
                        System.Console.WriteLine("Invalid Byte");
                        return 0;
                    }
                }

                bool isLittle = amarker == 0x49492A00;
                // The header's 4-byte directory offset, plus 2 for the entry count, gives the
                // distance from the header to the first entry. Values below 10 would put the
                // directory inside the 8 header bytes just read and are rejected, as are values
                // past the end of the segment.
                int tags = pack(img, offset + 4, 4, isLittle) + 2;
                if (tags < 10 || tags > length)
                {
                    System.Console.WriteLine("Invalid offset");
                    return 0;
                }

                // After the jump, offset points at the first entry, and the entry count is read
                // from the two bytes just before it. A directory at offset 8 gives tags 10, so the
                // count sits at header + 8 and entries start at header + 10.
                offset += tags;
                length -= tags;
                tags = pack(img, offset - 2, 2, isLittle);

                // Each entry is 12 bytes, with a 2-byte tag at its start and the value read at
                // offset + 8. The loop stops when the count runs out or fewer than 12 bytes remain
                // in the segment.
                while(tags-- > 0 && length >= 12)
                {
                    amarker = pack(img, offset, 2, isLittle);
                    if (amarker == 0x0112)
                    {
                        // Values 1, 3, 6 and 8 map to 0, 180, 90 and 270 degrees, the same table
                        // GetRotationNeeded uses; any other value gives 0 with a message.
                        switch(pack(img, (offset + 8), 2, isLittle))
                        {
                        case 1:
                            return 0;
                        case 3:
                            return 180;
                        case 6:
                            return 90;
                        case 8:
                            return 270;
                        default:
                            System.Console.WriteLine("Orientation not found");
                            return 0;
                        }
                    }

                    offset += 12;
                    length -= 12;
                }
            }

            System.Console.WriteLine("Orientation not found");
            return 0;
        }

        /// <summary>
        /// Reads length bytes starting at offset as one integer, big-endian by default; for
        /// little-endian it starts at the last byte and walks back. Bytes 0x12 0x34 give 0x1234
        /// big-endian and 0x3412 little-endian. Four bytes with the top bit set come out negative,
        /// because the result is an int. Callers keep offset + length inside the array; a byte
        /// outside it throws IndexOutOfRangeException.
        /// </summary>
        private static int pack(byte[] bytes, int offset, int length, bool littleEndian)
        {
            int step = 1;
            if (littleEndian)
            {
                offset += length - 1;
                step = -1;
            }

            int value = 0;
            while(length-- > 0)
            {
                // Each step shifts the earlier bytes up by 8 bits, and masking with 0xFF keeps the
                // new byte unsigned so it does not spread sign bits.
                value = (value << 8) | (bytes[offset] & 0xFF);
                offset += step;
            }

            return value;
        }
		
        public BitmapFactory.Options bytesToFullSizeImageSizeOnly(byte[] bytes)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            // With InJustDecodeBounds, BitmapFactory fills only OutWidth and OutHeight and returns
            // null, so the options are returned and callers read the sizes from them.
            options.InJustDecodeBounds = true;
            // Sample size 1 keeps OutWidth and OutHeight at the full, unscaled size of the image.
            // bytes must not be null, since bytes.Length is read below.
            options.InSampleSize = 1;
            options.InPurgeable = true;

            BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, options);
            return options;

        }
		
        /// <summary>
        /// Decodes in two passes over the same options. A bounds-only pass fills OutWidth and
        /// OutHeight, CalculateInSampleSize turns them into a factor, and the second pass decodes
        /// the pixels at that factor. A 2592×1944 image requested at 640×480 decodes at factor 4,
        /// as 648×486, so the result is not scaled to the exact requested size.
        /// </summary>
        public Bitmap bytesToUIImage(byte[] bytes, int desiredWidth, int desiredHeight)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, options);
			
            options.InSampleSize = CalculateInSampleSize(options, desiredWidth, desiredHeight);
            // Clearing InJustDecodeBounds is what makes the second call return a bitmap instead of
            // only filling sizes again.
            options.InJustDecodeBounds = false;
            options.InPurgeable =  true;
            
			return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, options);
        }
		
        /// <summary>
        /// Reads the orientation tag of the image file at filepath through Android's ExifInterface
        /// and converts it to degrees with the same table as GetImageOrientation. A missing tag
        /// reads as -1 and, like any unlisted value, gives 0. The interface is disposed before the
        /// angle is returned.
        /// </summary>
        public int GetRotationNeeded(string filepath)
        {
            ExifInterface exif = new ExifInterface(filepath);
            int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, -1);
            int rotationAngle = 0;

            switch (orientation)
            {
                case 6:
                    rotationAngle = 90;
                    break;
                case 3:
                    rotationAngle = 180;
                    break;
                case 8:
                    rotationAngle = 270;
                    break;
                default:
                    rotationAngle = 0;
                    break;
            }     

            exif.Dispose();

            return rotationAngle;
        }
		
        /// <summary>
        /// Copies the rest of stream into memoryStream in 16 KB chunks until Read returns 0.
        /// Neither stream is closed. memoryStream is left positioned just after the last byte
        /// written, so a caller reading it back must seek to the start first.
        /// </summary>
        public static void CopyStreamToMemoryStream(Stream stream, MemoryStream memoryStream)
        {
            // Copy stream to memorystream.
            var buffer = new byte[16384];
            int bytesRead;
            while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                memoryStream.Write(buffer, 0, bytesRead);
        }
    }
}

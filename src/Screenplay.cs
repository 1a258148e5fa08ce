/*
 * Keeps one screenplay's header fields and saved window and board settings in memory, and mirrors
 * them to the Screenplay table of an SQLite database. InitWithDatabase loads an existing row and
 * InsertIntoDatabase creates a new one. Either call stores the connection and row ID that every
 * later query depends on. Property setters mark the object dirty so Save knows to write an UPDATE,
 * and AddParameters binds the same values for both INSERT and UPDATE. The Load methods fill the
 * public lists and scene-card collections by reading IDs and building one object per ID on the
 * shared connection. The remaining helpers run single queries for progress, deletion and lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using System.Data;

namespace RensaVan
{
	/// <summary>
	/// Every query in this class runs on _database, so it must be set by InitWithDatabase,
	/// InsertIntoDatabase or the database property before any Load, Save or lookup method is
	/// called.
	/// </summary>
	public class Screenplay
	{
		/// <summary>
		/// Set by a property setter whenever a value actually changes. Cleared after a load, an
		/// insert or a successful Save. Save does nothing while it is false.
		/// </summary>
		private Boolean _dirty;
		private Boolean _fileIsReadOnly;
		private SqliteConnection _database;
		/// <summary>
		/// Primary key of this screenplay's row. It is filled from the database on load or insert
		/// and then used in Save's WHERE clause and in the ScreenplayID filters of several queries.
		/// </summary>
		private Int32 _screenplayID;
		private String _screenplayGUID;
		private String _rensaVanVersion;
		private String _screenplayTitle;
		private Int16 _pageCount;
		private String _generalNotes;
		private String _genre;
		private DateTime _createDate;
		private Int16 _progressStage;
		private String _ownerSerialNumber;
		private String _ownerFirstName;
		private String _ownerLastName;
		private Int16 _returnDestination;
		private Int16 _reviewType;
		private Int32 _boardWidth;
		private Int32 _boardHeight;
		private Int32 _windowState;
		private Int16 _boardZoomFactor;
		private Int16 _logLineSplitterDistance;
		private Int16 _generalNotesSplitterDistance;
		private Int16 _beatsSplitterDistance;
		private Int16 _boardSplitterDistance;
		private Int32 _parentWindowHeight;
		private Int32 _parentWindowWidth;
		private Int32 _generalNotesHeight;
		private Int32 _generalNotesWidth;
		private DateTime _lastModifiedDate;
		private Int16 _boardView;
		private Int16 _bigSceneView;
		private Int32 _bigSceneSceneCardID;
		private Int16 _boardListSortMethod;
		private Int32 _boardListFilterColorID;
		private Int32 _boardListFilterCharacterID;
		private Int32 _boardListFilterLocationID;
		private Int16 _standardFontSetting;
		private Int16 _r3x5IncludeNotes;
		private Int16 _r3x5IncludeCharacters;
		private Int16 _r4x6IncludeNotes;
		private Int16 _r4x6IncludeCharacters;
		private Int16 _a3x5IncludeNotes;
		private Int16 _a3x5IncludeCharacters;
		private Int16 _aBCIncludeNotes;
		private Int16 _aBCIncludeCharacters;
		/// <summary>
		/// Both start at 0.01 in the constructor and are bound as DbType.Single on write.
		/// </summary>
		private Single _greenlightChecklistPercentageHorizontal;
		private Single _greenlightChecklistPercentageVertical;
		/// <summary>
		/// InitWithDatabase keeps _beatSectionCharacterID only when this is 1 and
		/// _beatSectionLocationID only when it is 2, and zeroes whichever does not match.
		/// </summary>
		private Int16 _beatSectionShowing;
		private Int32 _beatSectionCharacterID;
		private Int32 _beatSectionLocationID;

		public Boolean dirty { get { return _dirty; } set { _dirty = value; } }
		public SqliteConnection database { get { return _database; } set { _database = value; } }  //No dirty since it'll never be written to the db.
		public Boolean FileIsReadOnly { get { return _fileIsReadOnly; } set { _fileIsReadOnly = value; } }

		/// <summary>
		/// These lists are created empty by the constructor and only replaced in content, never
		/// reassigned, by the Load methods; callers read them after loading.
		/// </summary>
		public List<Character> Characters { get; private set; }
		public List<Logline> Loglines { get; private set; }
		public List<Beat> Beats { get; private set; }
		public List<SceneLocation> SceneLocations { get; private set; }
		public List<SceneSetup> SceneSetups { get; private set; }
		public List<ScenePayoff> ScenePayoffs { get; private set; }
		public List<SceneCard> SceneCards { get; private set; }
		public List<AttachedObject> AttachedObjects { get; private set; }
		public List<StickyNote> StickyNotes { get; private set; }

		#region Property declarations
		/// <summary>
		/// Each settable property in this region follows one pattern: assigning an equal value
		/// returns early and leaves the dirty flag alone, and any different value sets _dirty so
		/// the next Save writes the row.
		/// </summary>
		public Int32 ScreenplayID
		{
			get { return _screenplayID; }
			set
			{
				if (_screenplayID == value)
					return;

				_dirty = true;
				_screenplayID = value;
			}
		}

		public String ScreenplayGUID
		{
			get { return _screenplayGUID; }
			set
			{
				if (_screenplayGUID == value)
					return;

				_dirty = true;
				_screenplayGUID = value;
			}
		}

		public String RensaVanVersion
		{
			get { return _rensaVanVersion; }
			set
			{
				if (_rensaVanVersion == value)
					return;

				_dirty = true;
				_rensaVanVersion = value;
			}
		}

		public String ScreenplayTitle
		{
			get { return _screenplayTitle; }
			set
			{
				if (_screenplayTitle == value)
					return;

				_dirty = true;
				_screenplayTitle = value;
			}
		}

		public Int16 PageCount
		{
			get { return _pageCount; }
			set
			{
				if (_pageCount == value)
					return;

				_dirty = true;
				_pageCount = value;
			}
		}

		public String GeneralNotes
		{
			get { return _generalNotes; }
			set
			{
				if (_generalNotes == value)
					return;

				_dirty = true;
				_generalNotes = value;
			}
		}

		public String Genre
		{
			get { return _genre; }
			set
			{
				if (_genre == value)
					return;

				_dirty = true;
				_genre = value;
			}
		}

		// This won't actually trigger the dirty flag; it's only used to store the index in the interface
		public Int32 GenreIndex
		{
			// Maps the stored genre text to a fixed position 0 to 10 by exact, case-sensitive
			// string match; for example "Golden Fleece" gives 4 and "Whydunit" gives 10.
			get
			{
				if (Genre == "Unknown") return 0;
				if (Genre == "Buddy Love") return 1;
				if (Genre == "Dude with a Problem") return 2;
				if (Genre == "Fool Triumphant") return 3;
				if (Genre == "Golden Fleece") return 4;
				if (Genre == "Institutionalized") return 5;
				if (Genre == "Monster in the House") return 6;
				if (Genre == "Out of the Bottle") return 7;
				if (Genre == "Rites of Passage") return 8;
				if (Genre == "Superhero") return 9;
				if (Genre == "Whydunit") return 10;

				// Any text not listed, including the empty string the constructor assigns, falls
				// back to 0, the same index as "Unknown".
				return 0;
			}
		}

		public DateTime CreateDate
		{
			get { return _createDate; }
			set
			{
				if (_createDate == value)
					return;

				_dirty = true;
				_createDate = value;
			}
		}

		public Int16 ProgressStage
		{
			get { return _progressStage; }
			set
			{
				if (_progressStage == value)
					return;

				_dirty = true;
				_progressStage = value;
			}
		}
			
		public String OwnerSerialNumber
		{
			get { return _ownerSerialNumber; }
			set
			{
				if (_ownerSerialNumber == value)
					return;

				_dirty = true;
				_ownerSerialNumber = value;
			}
		}

		public String OwnerFirstName
		{
			get { return _ownerFirstName; }
			set
			{
				if (_ownerFirstName == value)
					return;

				_dirty = true;
				_ownerFirstName = value;
			}
		}

		public String OwnerLastName
		{
			get { return _ownerLastName; }
			set
			{
				if (_ownerLastName == value)
					return;

				_dirty = true;
				_ownerLastName = value;
			}
		}

		public Int16 ReturnDestination
		{
			get { return _returnDestination; }
			set
			{
				if (_returnDestination == value)
					return;

				_dirty = true;
				_returnDestination = value;
			}
		}

		public Int16 ReviewType
		{
			get { return _reviewType; }
			set
			{
				if (_reviewType == value)
					return;

				_dirty = true;
				_reviewType = value;
			}
		}

		public Int32 BoardWidth
		{
			get { return _boardWidth; }
			set
			{
				if (_boardWidth == value)
					return;

				_dirty = true;
				_boardWidth = value;
			}
		}

		public Int32 BoardHeight
		{
			get { return _boardHeight; }
			set
			{
				if (_boardHeight == value)
					return;

				_dirty = true;
				_boardHeight = value;
			}
		}

		public Int32 WindowState
		{
			get { return _windowState; }
			set
			{
				if (_windowState == value)
					return;

				_dirty = true;
				_windowState = value;
			}
		}

		public Int16 BoardZoomFactor
		{
			get { return _boardZoomFactor; }
			set
			{
				if (_boardZoomFactor == value)
					return;

				_dirty = true;
				_boardZoomFactor = value;
			}
		}

		public Int16 LogLineSpitterDistance
		{
			get { return _logLineSplitterDistance; }
			set
			{
				if (_logLineSplitterDistance == value)
					return;

				_dirty = true;
				_logLineSplitterDistance = value;
			}
		}

		public Int16 GeneralNotesSplitterDistance
		{
			get { return _generalNotesSplitterDistance; }
			set
			{
				if (_generalNotesSplitterDistance == value)
					return;

				_dirty = true;
				_generalNotesSplitterDistance = value;
			}
		}

		public Int16 BeatsSplitterDistance
		{
			get { return _beatsSplitterDistance; }
			set
			{
				if (_beatsSplitterDistance == value)
					return;

				_dirty = true;
				_beatsSplitterDistance = value;
			}
		}

		public Int16 BoardSplitterDistance
		{
			get { return _boardSplitterDistance; }
			set
			{
				if (_boardSplitterDistance == value)
					return;

				_dirty = true;
				_boardSplitterDistance = value;
			}
		}

		public Int32 ParentWindowHeight
		{
			get { return _parentWindowHeight; }
			set
			{
				if (_parentWindowHeight == value)
					return;

				_dirty = true;
				_parentWindowHeight = value;
			}
		}

		public Int32 ParentWindowWidth
		{
			get { return _parentWindowWidth; }
			set
			{
				if (_parentWindowWidth == value)
					return;

				_dirty = true;
				_parentWindowWidth = value;
			}
		}

		public Int32 GeneralNotesHeight
		{
			get { return _generalNotesHeight; }
			set
			{
				if (_generalNotesHeight == value)
					return;

				_dirty = true;
				_generalNotesHeight = value;
			}
		}

		public Int32 GeneralNotesWidth
		{
			get { return _generalNotesWidth; }
			set
			{
				if (_generalNotesWidth == value)
					return;

				_dirty = true;
				_generalNotesWidth = value;
			}
		}

		/// <summary>
		/// Save writes whatever value this holds and does not stamp the time itself, so callers
		/// must set it when they want the row's modified date to change.
		/// </summary>
		public DateTime LastModifiedDate
		{
			get { return _lastModifiedDate; }
			set
			{
				if (_lastModifiedDate == value)
					return;

				_dirty = true;
				_lastModifiedDate = value;
			}
		}

		public Int16 BoardView
		{
			get { return _boardView; }
			set
			{
				if (_boardView == value)
					return;

				_dirty = true;
				_boardView = value;
			}
		}

		public Int16 BigSceneView
		{
			get { return _bigSceneView; }
			set
			{
				if (_bigSceneView == value)
					return;

				_dirty = true;
				_bigSceneView = value;
			}
		}

		public Int32 BigSceneSceneCardID
		{
			get { return _bigSceneSceneCardID; }
			set
			{
				if (_bigSceneSceneCardID == value)
					return;

				_dirty = true;
				_bigSceneSceneCardID = value;
			}
		}

		public Int16 BoardListSortMethod
		{
			get { return _boardListSortMethod; }
			set
			{
				if (_boardListSortMethod == value)
					return;

				_dirty = true;
				_boardListSortMethod = value;
			}
		}

		public Int32 BoardListFilterColorID
		{
			get { return _boardListFilterColorID; }
			set
			{
				if (_boardListFilterColorID == value)
					return;

				_dirty = true;
				_boardListFilterColorID = value;
			}
		}

		public Int32 BoardListFilterCharacterID
		{
			get { return _boardListFilterCharacterID; }
			set
			{
				if (_boardListFilterCharacterID == value)
					return;

				_dirty = true;
				_boardListFilterCharacterID = value;
			}
		}

		public Int32 BoardListFilterLocationID
		{
			get { return _boardListFilterLocationID; }
			set
			{
				if (_boardListFilterLocationID == value)
					return;

				_dirty = true;
				_boardListFilterLocationID = value;
			}
		}

		public Int16 StandardFontSetting
		{
			get { return _standardFontSetting; }
			set
			{
				if (_standardFontSetting == value)
					return;

				_dirty = true;
				_standardFontSetting = value;
			}
		}

		public Int16 R3x5IncludeNotes
		{
			get { return _r3x5IncludeNotes; }
			set
			{
				if (_r3x5IncludeNotes == value)
					return;

				_dirty = true;
				_r3x5IncludeNotes = value;
			}
		}

		public Int16 R3x5IncludeCharacters
		{
			get { return _r3x5IncludeCharacters; }
			set
			{
				if (_r3x5IncludeCharacters == value)
					return;

				_dirty = true;
				_r3x5IncludeCharacters = value;
			}
		}

		public Int16 R4x6IncludeNotes
		{
			get { return _r4x6IncludeNotes; }
			set
			{
				if (_r4x6IncludeNotes == value)
					return;

				_dirty = true;
				_r4x6IncludeNotes = value;
			}
		}

		public Int16 R4x6IncludeCharacters
		{
			get { return _r4x6IncludeCharacters; }
			set
			{
				if (_r4x6IncludeCharacters == value)
					return;

				_dirty = true;
				_r4x6IncludeCharacters = value;
			}
		}

		public Int16 A3x5IncludeNotes
		{
			get { return _a3x5IncludeNotes; }
			set
			{
				if (_a3x5IncludeNotes == value)
					return;

				_dirty = true;
				_a3x5IncludeNotes = value;
			}
		}

		public Int16 A3x5IncludeCharacters
		{
			get { return _a3x5IncludeCharacters; }
			set
			{
				if (_a3x5IncludeCharacters == value)
					return;

				_dirty = true;
				_a3x5IncludeCharacters = value;
			}
		}

		public Int16 ABCIncludeNotes
		{
			get { return _aBCIncludeNotes; }
			set
			{
				if (_aBCIncludeNotes == value)
					return;

				_dirty = true;
				_aBCIncludeNotes = value;
			}
		}

		public Int16 ABCIncludeCharacters
		{
			get { return _aBCIncludeCharacters; }
			set
			{
				if (_aBCIncludeCharacters == value)
					return;

				_dirty = true;
				_aBCIncludeCharacters = value;
			}
		}

		/// <summary>
		/// The equality check on a Single is exact, so even a tiny difference in the assigned
		/// percentage marks the screenplay dirty.
		/// </summary>
		public Single GreenlightChecklistPercentageHorizontal
		{
			get { return _greenlightChecklistPercentageHorizontal; }
			set
			{
				if (_greenlightChecklistPercentageHorizontal == value)
					return;

				_dirty = true;
				_greenlightChecklistPercentageHorizontal = value;
			}
		}

		public Single GreenlightChecklistPercentageVertical
		{
			get { return _greenlightChecklistPercentageVertical; }
			set
			{
				if (_greenlightChecklistPercentageVertical == value)
					return;

				_dirty = true;
				_greenlightChecklistPercentageVertical = value;
			}
		}

		public Int16 BeatSectionShowing
		{
			get { return _beatSectionShowing; }
			set
			{
				if (_beatSectionShowing == value)
					return;

				_dirty = true;
				_beatSectionShowing = value;
			}
		}

		public Int32 BeatSectionCharacterID
		{
			get { return _beatSectionCharacterID; }
			set
			{
				if (_beatSectionCharacterID == value)
					return;

				_dirty = true;
				_beatSectionCharacterID = value;
			}
		}

		public Int32 BeatSectionLocationID
		{
			get { return _beatSectionLocationID; }
			set
			{
				if (_beatSectionLocationID == value)
					return;

				_dirty = true;
				_beatSectionLocationID = value;
			}
		}
		#endregion

		/// <summary>
		/// Assigns fields directly, so the object starts clean with _dirty false. Fields not listed
		/// keep their type defaults: the ABC include flags are 0 while the other card-size flags
		/// start at 1, the filter and big-scene IDs are 0, and both dates are DateTime.MinValue.
		/// </summary>
		public Screenplay()
		{
			_screenplayID = 0;
			_screenplayGUID = String.Empty;
			_rensaVanVersion = String.Empty;
			_screenplayTitle = String.Empty;
			_pageCount = 0;
			_generalNotes = String.Empty;
			_genre = String.Empty;
			_progressStage = 0;
			_ownerSerialNumber = String.Empty;
			_ownerFirstName = String.Empty;
			_ownerLastName = String.Empty;
			_returnDestination = 0;
			_reviewType = 0;
			// A fresh screenplay gets a 1840 by 720 board and a general-notes area of 1900 by
			// 1600. These values apply until a database row overrides them.
			_boardWidth = 1840;
			_boardHeight = 720;
			_windowState = 0;
			_boardListSortMethod = 1;
			_boardZoomFactor = 0;
			_logLineSplitterDistance = 0;
			_generalNotesSplitterDistance = 0;
			_beatsSplitterDistance = 0;
			_boardSplitterDistance = 0;
			_parentWindowHeight = 0;
			_parentWindowWidth = 0;
			_generalNotesHeight = 1600;
			_generalNotesWidth = 1900;
			_boardView = 1;
			_standardFontSetting = 1;
			_r3x5IncludeNotes = 1;
			_r3x5IncludeCharacters = 1;
			_r4x6IncludeNotes = 1;
			_r4x6IncludeCharacters = 1;
			_a3x5IncludeNotes = 1;
			_a3x5IncludeCharacters = 1;
			_greenlightChecklistPercentageHorizontal = 0.01f;
			_greenlightChecklistPercentageVertical = 0.01f;
			_beatSectionShowing = 0;
			_beatSectionCharacterID = 0;
			_beatSectionLocationID = 0;
			_fileIsReadOnly = false;

			// All nine collections exist from construction, so the Load methods can call Clear or
			// Add on them without null checks.
			Characters = new List<Character>();
			Loglines = new List<Logline>();
			Beats = new List<Beat>();
			SceneLocations = new List<SceneLocation>();
			SceneSetups = new List<SceneSetup>();
			ScenePayoffs = new List<ScenePayoff>();
			SceneCards = new List<SceneCard>();
			AttachedObjects = new List<AttachedObject>();
			StickyNotes = new List<StickyNote>();
		}

		/// <summary>
		/// Loads the header fields from the Screenplay table into the private fields and keeps db
		/// as the connection for all later queries.
		/// </summary>
		public void InitWithDatabase(SqliteConnection db)
		{
			// The connection is stored before the query runs, so it stays set even if the read
			// below throws.
			_database = db;

			var cmd = new SqliteCommand("SELECT ScreenplayID,ScreenplayGUID,RensaVanVersion,ScreenplayTitle,PageCount,GeneralNotes,Genre,CreateDate,ProgressStage,OwnerSerialNumber,OwnerFirstName,OwnerLastName,ReturnDestination,ReviewType,BoardWidth,BoardHeight,WindowState,BoardZoomFactor,LogLineSplitterDistance,GeneralNotesSplitterDistance,BeatsSplitterDistance,BoardSplitterDistance,ParentWindowHeight,ParentWindowWidth,GeneralNotesHeight,LastModifiedDate,GeneralNotesWidth, BoardView,BigSceneView,BigSceneSceneCardID,BoardListSortMethod,BoardListFilterColorID,BoardListFilterCharacterID,BoardListFilterLocationID,StandardFontSetting,R3x5IncludeNotes,R3x5IncludeCharacters,R4x6IncludeNotes,R4x6IncludeCharacters,A3x5IncludeNotes,A3x5IncludeCharacters, ABCIncludeNotes,ABCIncludeCharacters,GreenlightChecklistPercentageHorizontal,GreenlightChecklistPercentageVertical, BeatSectionShowing,BeatSectionCharacterID,BeatSectionLocationID FROM Screenplay", _database);
			cmd.CommandType = CommandType.Text;

			try
			{
				var r = cmd.ExecuteReader ();
				// Each row overwrites the same fields, so if the table held several rows the last
				// one read would win. With no rows, the constructor defaults remain and the ID
				// stays 0.
				while (r.Read ()) {
					// Values go straight into fields rather than through the properties, which
					// keeps the load from marking the object dirty. A NULL text column becomes an
					// empty string, but a NULL numeric or date column makes Convert throw.
					_screenplayID = Convert.ToInt32(r["ScreenplayID"]);
					_screenplayGUID = Convert.ToString(r["ScreenplayGUID"]);
					_rensaVanVersion = Convert.ToString(r["RensaVanVersion"]);
					_screenplayTitle = Convert.ToString(r["ScreenplayTitle"]);
					_pageCount = Convert.ToInt16(r["PageCount"]);
					_generalNotes = Convert.ToString(r["GeneralNotes"]);
					_genre = Convert.ToString(r["Genre"]);
					_createDate = Convert.ToDateTime(r["CreateDate"]);
					_progressStage = Convert.ToInt16(r["ProgressStage"]);
					_ownerSerialNumber = Convert.ToString(r["OwnerSerialNumber"]);
					_ownerFirstName = Convert.ToString(r["OwnerFirstName"]);
					_ownerLastName = Convert.ToString(r["OwnerLastName"]);
					_returnDestination = Convert.ToInt16(r["ReturnDestination"]);
					_reviewType = Convert.ToInt16(r["ReviewType"]);
					_boardWidth = Convert.ToInt32(r["BoardWidth"]);
					_boardHeight = Convert.ToInt32(r["BoardHeight"]);
					_windowState = Convert.ToInt32(r["WindowState"]);
					_boardZoomFactor = Convert.ToInt16(r["BoardZoomFactor"]);
					_logLineSplitterDistance = Convert.ToInt16(r["LogLineSplitterDistance"]);
					_generalNotesSplitterDistance = Convert.ToInt16(r["GeneralNotesSplitterDistance"]);
					_beatsSplitterDistance = Convert.ToInt16(r["BeatsSplitterDistance"]);
					_boardSplitterDistance = Convert.ToInt16(r["BoardSplitterDistance"]);
					_parentWindowHeight = Convert.ToInt32(r["ParentWindowHeight"]);
					_parentWindowWidth = Convert.ToInt32(r["ParentWindowWidth"]);
					_generalNotesHeight = Convert.ToInt32(r["GeneralNotesHeight"]);
					_generalNotesWidth = Convert.ToInt32(r["GeneralNotesWidth"]);
					_lastModifiedDate = Convert.ToDateTime(r["LastModifiedDate"]);
					_boardView = Convert.ToInt16(r["BoardView"]);
					_bigSceneView = Convert.ToInt16(r["BigSceneView"]);
					_bigSceneSceneCardID = Convert.ToInt32(r["BigSceneSceneCardID"]);
					_boardListSortMethod = Convert.ToInt16(r["BoardListSortMethod"]);
					_boardListFilterColorID = Convert.ToInt32(r["BoardListFilterColorID"]);
					_boardListFilterCharacterID = Convert.ToInt32(r["BoardListFilterCharacterID"]);
					_boardListFilterLocationID = Convert.ToInt32(r["BoardListFilterLocationID"]);
					_standardFontSetting = Convert.ToInt16(r["StandardFontSetting"]);
					_r3x5IncludeNotes = Convert.ToInt16(r["R3x5IncludeNotes"]);
					_r3x5IncludeCharacters = Convert.ToInt16(r["R3x5IncludeCharacters"]);
					_r4x6IncludeNotes = Convert.ToInt16(r["R4x6IncludeNotes"]);
					_r4x6IncludeCharacters = Convert.ToInt16(r["R4x6IncludeCharacters"]);
					_a3x5IncludeNotes = Convert.ToInt16(r["A3x5IncludeNotes"]);
					_a3x5IncludeCharacters = Convert.ToInt16(r["A3x5IncludeCharacters"]);
					_aBCIncludeNotes = Convert.ToInt16(r["ABCIncludeNotes"]);
					_aBCIncludeCharacters = Convert.ToInt16(r["ABCIncludeCharacters"]);
					_greenlightChecklistPercentageHorizontal = Convert.ToSingle(r["GreenlightChecklistPercentageHorizontal"]);
					_greenlightChecklistPercentageVertical = Convert.ToSingle(r["GreenlightChecklistPercentageVertical"]);
					_beatSectionShowing = Convert.ToInt16(r["BeatSectionShowing"]);
					_beatSectionCharacterID = Convert.ToInt32(r["BeatSectionCharacterID"]);
					_beatSectionLocationID = Convert.ToInt32(r["BeatSectionLocationID"]);

					//Fix some possibly bad logic
					if (_boardZoomFactor == 0)
						_boardZoomFactor = 1;

					// Keeps only the ID that matches the visible beat section. For example,
					// showing 2 with character 5 and location 7 leaves character 0 and location 7;
					// showing 0 clears both.
					if (_beatSectionShowing != 1)
						_beatSectionCharacterID = 0;

					if (_beatSectionShowing != 2)
						_beatSectionLocationID = 0;

					// Only negative splitter distances are replaced, with 10, 10, 25 and 60 in
					// that order; a stored 0 is kept. These corrections live only in memory until
					// something else dirties and saves the row.
					if (_logLineSplitterDistance < 0)
						_logLineSplitterDistance = 10;

					if (_generalNotesSplitterDistance < 0)
						_generalNotesSplitterDistance = 10;

					if (_beatsSplitterDistance < 0)
						_beatsSplitterDistance = 25;

					if (_boardSplitterDistance < 0)
						_boardSplitterDistance = 60;

					// Clearing the flag here means the in-memory corrections above are not counted
					// as unsaved edits.
					_dirty = false;
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				// The message goes to the console and the original exception is rethrown to the
				// caller.
				Console.Write(e.Message);
				throw;
			}
			finally 
			{
				cmd.Dispose();
			}
		}


		/// <summary>
		/// Inserts this object's current field values as a new Screenplay row, adopts db as the
		/// connection, and takes the database-assigned key as ScreenplayID.
		/// </summary>
		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;

			// ScreenplayID is left out of the column list so SQLite assigns it. The trailing
			// SELECT in the same command text returns the rowid of the row just inserted.
			var cmd = new SqliteCommand("INSERT INTO Screenplay (ScreenplayGUID,RensaVanVersion,ScreenplayTitle,PageCount,GeneralNotes,Genre,CreateDate,ProgressStage,OwnerSerialNumber,OwnerFirstName,OwnerLastName,ReturnDestination,ReviewType,BoardWidth,BoardHeight,WindowState,BoardZoomFactor,LogLineSplitterDistance,GeneralNotesSplitterDistance,BeatsSplitterDistance,BoardSplitterDistance,ParentWindowHeight,ParentWindowWidth,GeneralNotesHeight,LastModifiedDate,GeneralNotesWidth,BoardView,BigSceneView,BigSceneSceneCardID,BoardListSortMethod,BoardListFilterColorID,BoardListFilterCharacterID,BoardListFilterLocationID,StandardFontSetting,R3x5IncludeNotes,R3x5IncludeCharacters,R4x6IncludeNotes,R4x6IncludeCharacters,A3x5IncludeNotes,A3x5IncludeCharacters, ABCIncludeNotes,ABCIncludeCharacters,GreenlightChecklistPercentageHorizontal,GreenlightChecklistPercentageVertical,BeatSectionShowing,BeatSectionCharacterID,BeatSectionLocationID )"
				+ "VALUES (@ScreenplayGUID,@RensaVanVersion,@ScreenplayTitle,@PageCount,@GeneralNotes,@Genre,@CreateDate,@ProgressStage,@OwnerSerialNumber,@OwnerFirstName,@OwnerLastName,@ReturnDestination,@ReviewType,@BoardWidth,@BoardHeight,@WindowState,@BoardZoomFactor,@LogLineSplitterDistance,@GeneralNotesSplitterDistance,@BeatsSplitterDistance,@BoardSplitterDistance,@ParentWindowHeight,@ParentWindowWidth,@GeneralNotesHeight,@LastModifiedDate,@GeneralNotesWidth,@BoardView,@BigSceneView,@BigSceneSceneCardID,@BoardListSortMethod,@BoardListFilterColorID,@BoardListFilterCharacterID,@BoardListFilterLocationID,@StandardFontSetting,@R3x5IncludeNotes,@R3x5IncludeCharacters,@R4x6IncludeNotes,@R4x6IncludeCharacters,@A3x5IncludeNotes,@A3x5IncludeCharacters, @ABCIncludeNotes,@ABCIncludeCharacters,@GreenlightChecklistPercentageHorizontal,@GreenlightChecklistPercentageVertical,@BeatSectionShowing,@BeatSectionCharacterID,@BeatSectionLocationID );"
				+ "SELECT last_insert_rowid() from Screenplay"
				, _database);

			AddParameters(ref cmd);

			// ExecuteScalar runs both statements and yields the value from the SELECT; Convert
			// turns it into the new ID.
			Int32 ID = Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Dispose();
			_screenplayID = ID;
			// The fresh row now matches memory, so pending changes are cleared and a following
			// Save will not rewrite it.
			_dirty = false;
		}

		/// <summary>
		/// Writes every header field back to this screenplay's row with one UPDATE, but only when a
		/// property setter has changed something since the last load, insert or save.
		/// </summary>
		public void Save()
		{
			// A call with nothing changed touches no database state and returns at once.
			if (!dirty)
				return;

			var cmd = new SqliteCommand();
			cmd.Connection = _database;

			try 
			{
				// The row is chosen by the numeric _screenplayID appended to the text. An object
				// that was never loaded or inserted still has ID 0 and targets a row with that
				// key.
				cmd.CommandText = "UPDATE Screenplay SET "
					+ "ScreenplayGUID = @ScreenplayGUID,"
					+ "RensaVanVersion = @RensaVanVersion,"
					+ "ScreenplayTitle = @ScreenplayTitle,"
					+ "PageCount = @PageCount,"
					+ "GeneralNotes = @GeneralNotes,"
					+ "Genre = @Genre,"
					+ "CreateDate = @CreateDate,"
					+ "ProgressStage = @ProgressStage,"
					+ "OwnerSerialNumber = @OwnerSerialNumber,"
					+ "OwnerFirstName = @OwnerFirstName,"
					+ "OwnerLastName = @OwnerLastName,"
					+ "ReturnDestination = @ReturnDestination,"
					+ "ReviewType = @ReviewType,"
					+ "BoardWidth = @BoardWidth,"
					+ "BoardHeight = @BoardHeight,"
					+ "WindowState = @WindowState,"
					+ "BoardZoomFactor = @BoardZoomFactor,"
					+ "LogLineSplitterDistance = @LogLineSplitterDistance,"
					+ "GeneralNotesSplitterDistance = @GeneralNotesSplitterDistance,"
					+ "BeatsSplitterDistance = @BeatsSplitterDistance,"
					+ "BoardSplitterDistance = @BoardSplitterDistance,"
					+ "ParentWindowHeight = @ParentWindowHeight,"
					+ "ParentWindowWidth = @ParentWindowWidth, "
					+ "GeneralNotesHeight = @GeneralNotesHeight, "
					+ "LastModifiedDate = @LastModifiedDate,"
					+ "GeneralNotesWidth = @GeneralNotesWidth, "
					+ "BoardView = @BoardView,"
					+ "BigSceneView = @BigSceneView,"
					+ "BigSceneSceneCardID = @BigSceneSceneCardID,"
					+ "BoardListSortMethod = @BoardListSortMethod,"
					+ "BoardListFilterColorID = @BoardListFilterColorID,"
					+ "BoardListFilterCharacterID = @BoardListFilterCharacterID,"
					+ "BoardListFilterLocationID = @BoardListFilterLocationID,"
					+ "StandardFontSetting = @StandardFontSetting,"
					+ "R3x5IncludeNotes = @R3x5IncludeNotes,"
					+ "R3x5IncludeCharacters = @R3x5IncludeCharacters,"
					+ "R4x6IncludeNotes = @R4x6IncludeNotes,"
					+ "R4x6IncludeCharacters = @R4x6IncludeCharacters,"
					+ "A3x5IncludeNotes = @A3x5IncludeNotes, "
					+ "A3x5IncludeCharacters = @A3x5IncludeCharacters,"
					+ "ABCIncludeNotes = @ABCIncludeNotes,"
					+ "ABCIncludeCharacters = @ABCIncludeCharacters,"
					+ "GreenlightChecklistPercentageHorizontal = @GreenlightChecklistPercentageHorizontal,"
					+ "GreenlightChecklistPercentageVertical = @GreenlightChecklistPercentageVertical,"
					+ "BeatSectionShowing = @BeatSectionShowing,"
					+ "BeatSectionCharacterID = @BeatSectionCharacterID,"
					+ "BeatSectionLocationID = @BeatSectionLocationID"
					+ " WHERE ScreenplayID = " + _screenplayID;

				// Binds the same named values the INSERT uses. The parameter names here must match
				// those produced by AddParameters.
				AddParameters(ref cmd);

				Int32 rowCount = cmd.ExecuteNonQuery();
				cmd.Dispose();

				// Reached only if ExecuteNonQuery succeeded. A failing update rethrows with the
				// flag still set, so a later Save will try again.
				_dirty = false;
			}
			catch
			{
				throw;
			} 
		}

		/// <summary>
		/// Adds one named, typed parameter per header column for both the INSERT and the UPDATE.
		/// Adding a column means editing this method and both SQL strings together. ScreenplayID is
		/// not bound here because it is the row key.
		/// </summary>
		private void AddParameters (ref SqliteCommand command)
		{
			command.Parameters.Add ("@ScreenplayGUID", DbType.String);
			command.Parameters["@ScreenplayGUID"].Value = _screenplayGUID;

			command.Parameters.Add ("@RensaVanVersion", DbType.String);
			command.Parameters["@RensaVanVersion"].Value = _rensaVanVersion;

			command.Parameters.Add ("@ScreenplayTitle", DbType.String);
			command.Parameters["@ScreenplayTitle"].Value = _screenplayTitle;

			command.Parameters.Add ("@PageCount", DbType.Int16);
			command.Parameters["@PageCount"].Value = _pageCount;

			command.Parameters.Add ("@GeneralNotes", DbType.String);
			command.Parameters["@GeneralNotes"].Value = _generalNotes;

			command.Parameters.Add ("@Genre", DbType.String);
			command.Parameters["@Genre"].Value = _genre;

			command.Parameters.Add ("@CreateDate", DbType.Date);
			command.Parameters["@CreateDate"].Value = _createDate;

			command.Parameters.Add ("@ProgressStage", DbType.Int16);
			command.Parameters["@ProgressStage"].Value = _progressStage;

			command.Parameters.Add ("@OwnerSerialNumber", DbType.String);
			command.Parameters["@OwnerSerialNumber"].Value = _ownerSerialNumber;

			command.Parameters.Add ("@OwnerFirstName", DbType.String);
			command.Parameters["@OwnerFirstName"].Value = _ownerFirstName;

			command.Parameters.Add ("@OwnerLastName", DbType.String);
			command.Parameters["@OwnerLastName"].Value = _ownerLastName;

			command.Parameters.Add ("@ReturnDestination", DbType.Int16);
			command.Parameters["@ReturnDestination"].Value = _returnDestination;

			command.Parameters.Add ("@ReviewType", DbType.Int16);
			command.Parameters["@ReviewType"].Value = _reviewType;

			command.Parameters.Add ("@BoardWidth", DbType.Int32);
			command.Parameters["@BoardWidth"].Value = _boardWidth;

			command.Parameters.Add ("@BoardHeight", DbType.Int32);
			command.Parameters["@BoardHeight"].Value = _boardHeight;

			command.Parameters.Add ("@WindowState", DbType.Int16);
			command.Parameters["@WindowState"].Value = _windowState;

			command.Parameters.Add ("@BoardZoomFactor", DbType.Int16);
			command.Parameters["@BoardZoomFactor"].Value = _boardZoomFactor;

			command.Parameters.Add ("@LogLineSplitterDistance", DbType.Single);
			command.Parameters["@LogLineSplitterDistance"].Value = _logLineSplitterDistance;

			command.Parameters.Add ("@GeneralNotesSplitterDistance", DbType.Single);
			command.Parameters["@GeneralNotesSplitterDistance"].Value = _generalNotesSplitterDistance;

			command.Parameters.Add ("@BeatsSplitterDistance", DbType.Single);
			command.Parameters["@BeatsSplitterDistance"].Value = _beatsSplitterDistance;

			command.Parameters.Add ("@BoardSplitterDistance", DbType.Single);
			command.Parameters["@BoardSplitterDistance"].Value = _boardSplitterDistance;

			command.Parameters.Add ("@ParentWindowHeight", DbType.Int32);
			command.Parameters["@ParentWindowHeight"].Value = _parentWindowHeight;

			command.Parameters.Add ("@ParentWindowWidth", DbType.Int32);
			command.Parameters["@ParentWindowWidth"].Value = _parentWindowWidth;

			command.Parameters.Add ("@GeneralNotesHeight", DbType.Int32);
			command.Parameters["@GeneralNotesHeight"].Value = _generalNotesHeight;

			command.Parameters.Add ("@LastModifiedDate", DbType.DateTime);
			command.Parameters["@LastModifiedDate"].Value = _lastModifiedDate;

			command.Parameters.Add ("@GeneralNotesWidth", DbType.Int32);
			command.Parameters["@GeneralNotesWidth"].Value = _generalNotesWidth;

			command.Parameters.Add ("@BoardView", DbType.Int16);
			command.Parameters["@BoardView"].Value = _boardView;

			command.Parameters.Add ("@BigSceneView", DbType.Int16);
			command.Parameters["@BigSceneView"].Value = _bigSceneView;

			command.Parameters.Add ("@BigSceneSceneCardID", DbType.Int32);
			command.Parameters["@BigSceneSceneCardID"].Value = _bigSceneSceneCardID;

			command.Parameters.Add ("@BoardListSortMethod", DbType.Int16);
			command.Parameters["@BoardListSortMethod"].Value = _boardListSortMethod;

			command.Parameters.Add ("@BoardListFilterColorID", DbType.Int32);
			command.Parameters["@BoardListFilterColorID"].Value = _boardListFilterColorID;

			command.Parameters.Add ("@BoardListFilterCharacterID", DbType.Int32);
			command.Parameters["@BoardListFilterCharacterID"].Value = _boardListFilterCharacterID;

			command.Parameters.Add ("@BoardListFilterLocationID", DbType.Int32);
			command.Parameters["@BoardListFilterLocationID"].Value = _boardListFilterLocationID;

			command.Parameters.Add ("@StandardFontSetting", DbType.Int16);
			command.Parameters["@StandardFontSetting"].Value = _standardFontSetting;

			command.Parameters.Add ("@R3x5IncludeNotes", DbType.Int16);
			command.Parameters["@R3x5IncludeNotes"].Value = _r3x5IncludeNotes;

			command.Parameters.Add ("@R3x5IncludeCharacters", DbType.Int16);
			command.Parameters["@R3x5IncludeCharacters"].Value = _r3x5IncludeCharacters;

			command.Parameters.Add ("@R4x6IncludeNotes", DbType.Int16);
			command.Parameters["@R4x6IncludeNotes"].Value = _r4x6IncludeNotes;

			command.Parameters.Add ("@R4x6IncludeCharacters", DbType.Int16);
			command.Parameters["@R4x6IncludeCharacters"].Value = _r4x6IncludeCharacters;

			command.Parameters.Add ("@A3x5IncludeNotes", DbType.Int16);
			command.Parameters["@A3x5IncludeNotes"].Value = _a3x5IncludeNotes;

			command.Parameters.Add ("@A3x5IncludeCharacters", DbType.Int16);
			command.Parameters["@A3x5IncludeCharacters"].Value = _a3x5IncludeCharacters;

			command.Parameters.Add ("@ABCIncludeNotes", DbType.Int16);
			command.Parameters["@ABCIncludeNotes"].Value = _aBCIncludeNotes;

			command.Parameters.Add ("@ABCIncludeCharacters", DbType.Int16);
			command.Parameters["@ABCIncludeCharacters"].Value = _aBCIncludeCharacters;

			command.Parameters.Add ("@GreenlightChecklistPercentageHorizontal", DbType.Single);
			command.Parameters["@GreenlightChecklistPercentageHorizontal"].Value = _greenlightChecklistPercentageHorizontal;

			command.Parameters.Add ("@GreenlightChecklistPercentageVertical", DbType.Single);
			command.Parameters["@GreenlightChecklistPercentageVertical"].Value = _greenlightChecklistPercentageVertical;

			command.Parameters.Add ("@BeatSectionShowing", DbType.Int16);
			command.Parameters["@BeatSectionShowing"].Value = _beatSectionShowing;

			command.Parameters.Add ("@BeatSectionCharacterID", DbType.Int32);
			command.Parameters["@BeatSectionCharacterID"].Value = _beatSectionCharacterID;

			command.Parameters.Add ("@BeatSectionLocationID", DbType.Int32);
			command.Parameters["@BeatSectionLocationID"].Value = _beatSectionLocationID;
		}
			
		/// <summary>
		/// Replaces Characters with one Character per row whose ScreenplayID matches this
		/// screenplay. Each object reads its own data through InitWithID on the shared connection.
		/// </summary>
		public void LoadCharacters()
		{
			Characters.Clear();

			// The ID is bound as a parameter, so the list reflects whatever _screenplayID holds at
			// call time. With 0, only rows stored under 0 match.
			var cmd = new SqliteCommand("SELECT CharacterID FROM Character WHERE ScreenplayID = @ScreenplayID", _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@ScreenplayID", DbType.Int32);
			cmd.Parameters["@ScreenplayID"].Value = _screenplayID;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new Character();
					// Only the key is read here; the rest of each record is fetched by the object
					// itself, one query per row.
					temp.InitWithID(Convert.ToInt32(r["CharacterID"]), _database);
					Characters.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Same flow as LoadCharacters: the list is cleared, then filled with one SceneLocation per
		/// row belonging to this screenplay's ID.
		/// </summary>
		public void LoadSceneLocations()
		{
			SceneLocations.Clear();

			var cmd = new SqliteCommand("SELECT SceneLocationID FROM SceneLocation WHERE ScreenplayID = @ScreenplayID", _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@ScreenplayID", DbType.Int32);
			cmd.Parameters["@ScreenplayID"].Value = _screenplayID;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new SceneLocation();
					temp.InitWithID(Convert.ToInt32(r["SceneLocationID"]), _database);
					SceneLocations.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Unlike the character and location loads, this reads every row of SceneSetup without a
		/// screenplay filter.
		/// </summary>
		public void LoadSceneSetups()
		{
			SceneSetups.Clear();

			var cmd = new SqliteCommand("SELECT SceneSetupID FROM SceneSetup", _database);
			cmd.CommandType = CommandType.Text;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new SceneSetup();
					temp.InitWithID(Convert.ToInt32(r["SceneSetupID"]), _database);
					SceneSetups.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// OnBoard is written into the SQL text as a number, so 1 gives WHERE OnBoard = 1. The list
		/// is cleared first and filled only with cards whose OnBoard column equals that value.
		/// </summary>
		public void LoadSceneCards(Int32 OnBoard)
		{
			SceneCards.Clear();

			var cmd = new SqliteCommand("SELECT SceneCardID FROM SceneCard WHERE OnBoard = " + OnBoard.ToString(), _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@ScreenplayID", DbType.Int32);
			cmd.Parameters["@ScreenplayID"].Value = _screenplayID;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new SceneCard();
					temp.InitWithID(Convert.ToInt32(r["SceneCardID"]), _database);
					SceneCards.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Refills the given card's own SceneCardCharacters collection from rows keyed by its
		/// SceneCardID. The screenplay's lists are left untouched.
		/// </summary>
		public void LoadSceneCardCharactersForSceneCard(SceneCard sc)
		{
			sc.SceneCardCharacters.Clear();

			var cmd = new SqliteCommand("SELECT SceneCardCharacterID FROM SceneCardCharacter WHERE SceneCardID = @SceneCardID", _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@SceneCardID", DbType.Int32);
			cmd.Parameters["@SceneCardID"].Value = sc.SceneCardID;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new SceneCardCharacter();
					temp.InitWithID(Convert.ToInt32(r["SceneCardCharacterID"]), _database);
					sc.SceneCardCharacters.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Gathers the setups attached to one card into sceneCard.SceneCardSetups. Rows detached by
		/// DeleteSceneCardWithID carry SceneCardID 0 and no longer appear here.
		/// </summary>
		public void LoadSceneCardSetupsForSceneCard(SceneCard sceneCard)
		{
			sceneCard.SceneCardSetups.Clear();

			var cmd = new SqliteCommand("SELECT SceneSetupID FROM SceneSetup WHERE SceneCardID = @SceneCardID", _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@SceneCardID", DbType.Int32);
			cmd.Parameters["@SceneCardID"].Value = sceneCard.SceneCardID;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new SceneSetup();
					temp.InitWithID(Convert.ToInt32(r["SceneSetupID"]), _database);
					sceneCard.SceneCardSetups.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Same pattern for payoffs: the card's SceneCardPayoffs is cleared and refilled from
		/// ScenePayoff rows that point at its SceneCardID.
		/// </summary>
		public void LoadSceneCardPayoffsForSceneCard(SceneCard sceneCard)
		{
			sceneCard.SceneCardPayoffs.Clear();

			var cmd = new SqliteCommand("SELECT ScenePayoffID FROM ScenePayoff WHERE SceneCardID = @SceneCardID", _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@SceneCardID", DbType.Int32);
			cmd.Parameters["@SceneCardID"].Value = sceneCard.SceneCardID;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new ScenePayoff();
					temp.InitWithID(Convert.ToInt32(r["ScenePayoffID"]), _database);
					sceneCard.SceneCardPayoffs.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Clears and refills the card's SceneCardObjects from SceneCardObject rows with the card's
		/// ID. DeleteSceneCardWithID removes these rows outright.
		/// </summary>
		public void LoadSceneCardObjectsForSceneCard(SceneCard sceneCard)
		{
			sceneCard.SceneCardObjects.Clear();

			var cmd = new SqliteCommand("SELECT SceneCardObjectID FROM SceneCardObject WHERE SceneCardID = @SceneCardID", _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@SceneCardID", DbType.Int32);
			cmd.Parameters["@SceneCardID"].Value = sceneCard.SceneCardID;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new SceneCardObject();
					temp.InitWithID(Convert.ToInt32(r["SceneCardObjectID"]), _database);
					sceneCard.SceneCardObjects.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Reads every ScenePayoff row, whether attached to a card or not, into ScenePayoffs after
		/// clearing it.
		/// </summary>
		public void LoadScenePayoffs()
		{
			ScenePayoffs.Clear();

			var cmd = new SqliteCommand("SELECT ScenePayoffID FROM ScenePayoff", _database);
			cmd.CommandType = CommandType.Text;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new ScenePayoff();
					temp.InitWithID(Convert.ToInt32(r["ScenePayoffID"]), _database);
					ScenePayoffs.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Clears Loglines, then loads one Logline per row of the whole Logline table. The
		/// CommandType is left at its default here.
		/// </summary>
		public void LoadLoglines()
		{
			Loglines.Clear();

			var cmd = new SqliteCommand("SELECT LoglineID FROM Logline", _database);

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new Logline();
					temp.InitWithID(Convert.ToInt32(r["LoglineID"]), _database);
					Loglines.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Beats is not cleared first, so the loaded beats are appended after whatever the list
		/// already holds.
		/// </summary>
		public void LoadBeats()
		{
			// ORDER BY BeatNumber puts Beats in story order. Callers can rely on list position
			// following BeatNumber.
			var cmd = new SqliteCommand("SELECT BeatID FROM Beat ORDER BY BeatNumber", _database);

			try
			{
				cmd.CommandType = CommandType.Text;

				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new Beat();
					temp.InitWithID(Convert.ToInt32(r["BeatID"]), _database);
					Beats.Add(temp);
				}
				r.Close();
				r.Dispose();

			}

			catch
			{
				// Any failure ends the load quietly, with no message; the beats added before the
				// failure stay in the list.
				return;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Runs a fresh query on every read and returns a new Logline object each time. Callers
		/// that need it more than once should keep the result, as UpdateProgress does.
		/// </summary>
		public Logline CurrentLogline
		{
			get 
			{
				Logline currentLogline =  null;
				var cmd = new SqliteCommand("SELECT LoglineID FROM Logline WHERE ScreenplayID = @ScreenplayID AND CurrentLoglineFlag = 1", _database);
				cmd.CommandType = CommandType.Text;

				cmd.Parameters.Add ("@ScreenplayID", DbType.Int32);
				cmd.Parameters["@ScreenplayID"].Value = _screenplayID;

				try
				{
					var r = cmd.ExecuteReader ();
					// If several rows carry CurrentLoglineFlag = 1 for this screenplay, each
					// replaces the previous one and the last row read is returned.
					while (r.Read ()) {
						currentLogline = new Logline();
						currentLogline.InitWithID(Convert.ToInt32(r["LoglineID"]), _database);
					}
					r.Close();
					r.Dispose();
				}

				catch (Exception e)
				{
					Console.Write(e.Message);
					throw;
				}

				finally 
				{
					cmd.Dispose();
				}

				// Stays null when no logline is flagged current, and UpdateProgress checks for
				// that case.
				return currentLogline;
			}

		}

		/// <summary>
		/// Appends attached objects in ascending AttachedObjectID order without clearing the list
		/// first.
		/// </summary>
		public void LoadAttachedObjects()
		{
			var cmd = new SqliteCommand("SELECT AttachedObjectID FROM AttachedObject order by AttachedObjectID ", _database);
			cmd.CommandType = CommandType.Text;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new AttachedObject();
					temp.InitWithID(Convert.ToInt32(r["AttachedObjectID"]), _database);
					AttachedObjects.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception) //under some circumstances this will fail, so just quietly absord it and return what we have.
			{
				return;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Appends one StickyNote per row of the StickyNote table. The list is not cleared first,
		/// and errors are logged and rethrown.
		/// </summary>
		public void LoadStickyNotes()
		{
			var cmd = new SqliteCommand("SELECT StickyNoteID FROM StickyNote", _database);
			cmd.CommandType = CommandType.Text;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					var temp = new StickyNote();
					temp.InitWithID(Convert.ToInt32(r["StickyNoteID"]), _database);
					StickyNotes.Add(temp);
				}
				r.Close();
				r.Dispose();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Finds the checklist question with the given QuestionNumber and returns it as a newly
		/// initialised object; the result is never null unless an exception is thrown.
		/// </summary>
		public GreenlightChecklistQuestion GreenlightQuestion(int question)
		{
			GreenlightChecklistQuestion returnQuestion = null;

			var cmd = new SqliteCommand("SELECT GreenlightChecklistQuestionID FROM GreenlightChecklistQuestion WHERE QuestionNumber = @QuestionNumber", _database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@QuestionNumber", DbType.Int16);
			cmd.Parameters["@QuestionNumber"].Value = question;

			try
			{			
				// ExecuteScalar returns the ID from the first matching row. If it yields null,
				// Convert.ToInt32 gives 0 and that ID is still passed to InitWithID.
				Int32 GLID = Convert.ToInt32(cmd.ExecuteScalar());
				//This is a single scalar; no need to close and destroy
				returnQuestion = new GreenlightChecklistQuestion();
				returnQuestion.InitWithID(GLID, _database);
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}

			return returnQuestion;
		}
			
		/// <summary>
		/// Recomputes ProgressStage from the beats, title, current logline and genre, then saves
		/// the row.
		/// </summary>
		public void UpdateProgress()
		{
			//First see if we have all beats filled in
			var cmd = new SqliteCommand("SELECT Count(BeatID) FROM Beat WHERE Description = ''", _database);
			cmd.CommandType = CommandType.Text;

			// Starts true so that a zero count, including the case of a screenplay with no beats
			// at all, counts as fully filled.
			Boolean allBeatsfilled = true;

			try
			{
				var r = cmd.ExecuteReader ();
				while (r.Read ()) {
					if (Convert.ToInt32(r[0]) > 0)
						allBeatsfilled = false;
				}
				r.Close();
				r.Dispose();

				// Read once into a local because each access to CurrentLogline runs its own query.
				Logline currentLogline = CurrentLogline;
				// Stage 2 wins whenever no beat has an empty description. Otherwise stage 1 needs
				// a non-empty title, genre and current logline text. For example, 3 empty beats
				// with title, logline and "Superhero" set give stage 1, and a missing title gives
				// 0.
				if (allBeatsfilled)
					ProgressStage = 2;
				else if (ScreenplayTitle.Length > 0 && currentLogline != null && currentLogline.LogLine.Length > 0 && Genre.Length > 0)
					ProgressStage = 1;
				else
					ProgressStage = 0;

				// The ProgressStage setter sets dirty only on a change, so this Save writes the
				// row only if the stage moved or other edits are pending.
				Save();
			}

			catch (Exception e)
			{
				Console.Write(e.Message);
				throw;
			}

			finally 
			{
				cmd.Dispose();
			}
		}

		/// <summary>
		/// Removes one scene card. The card's own Delete runs first, and then direct SQL clears any
		/// rows still referring to the ID. Objects and character links are deleted, while setups
		/// and payoffs survive, detached with SceneCardID 0.
		/// </summary>
		public void DeleteSceneCardWithID(Int32 sceneCardID)
		{
			SceneCard sceneCard = new SceneCard();
			// The card is loaded by ID so that its Delete call has the card's data to work with.
			sceneCard.InitWithID(sceneCardID, database);

			//Take care of the collections
			sceneCard.Delete();

			//Double check that we get rid of all references in the database to this sceneCardID
			var cmd = new SqliteCommand ("DELETE FROM SceneCard WHERE SceneCardID = " + sceneCardID.ToString(), database);
			cmd.ExecuteNonQuery ();

			// One command object is reused by swapping CommandText, and the statements run one
			// after another in the order shown.
			cmd.CommandText = "DELETE FROM SceneCardObject WHERE SceneCardID = " + sceneCardID.ToString ();
			cmd.ExecuteNonQuery ();

			cmd.CommandText = "DELETE FROM SceneCardCharacter WHERE SceneCardID = " + sceneCardID.ToString ();
			cmd.ExecuteNonQuery ();

			// Setups and payoffs are detached rather than deleted. They then show up in the
			// whole-table loads but in no card's collections.
			cmd.CommandText = "UPDATE SceneSetup SET SceneCardID = 0 WHERE SceneCardID = " + sceneCardID.ToString ();
			cmd.ExecuteNonQuery ();

			cmd.CommandText = "UPDATE ScenePayoff SET SceneCardID = 0 WHERE SceneCardID = " + sceneCardID.ToString ();
			cmd.ExecuteNonQuery ();
			cmd.Dispose ();
		}

		/// <summary>
		/// Returns the Beat whose BeatNumber matches, built through InitWithID on the shared
		/// connection.
		/// </summary>
		public Beat BeatForBeatNumber(Int32 beatNumber)
		{
			var cmd = new SqliteCommand ("SELECT BeatID FROM Beat WHERE BeatNumber = " + beatNumber.ToString(), database);
			cmd.CommandType = CommandType.Text;
			Beat returnBeat = new Beat();

			// If the lookup yields null, Convert.ToInt32 gives 0 and a Beat is still built from ID
			// 0 rather than returning null.
			returnBeat.InitWithID(Convert.ToInt32(cmd.ExecuteScalar()), database);
			cmd.Dispose();
			return returnBeat;
		}

		/// <summary>
		/// Uses the same empty-description count as UpdateProgress, but only reports whether at
		/// least one beat is blank and changes no state.
		/// </summary>
		public Boolean AnyBeatsNotFilledIn()
		{
			var cmd = new SqliteCommand ("SELECT COUNT(BeatID) FROM Beat WHERE Description = ''", database);
			cmd.CommandType = CommandType.Text;

			Int16 count = Convert.ToInt16 (cmd.ExecuteScalar ());
			cmd.Dispose ();

			if (count > 0)
				return true;

			return false;
		}

		/// <summary>
		/// Looks up a script element by its exact ElementType text and returns an initialised
		/// ScriptElement. A null result from the query becomes ID 0, as in BeatForBeatNumber.
		/// </summary>
		public ScriptElement ScriptElementForType(String elementType)
		{
			var cmd = new SqliteCommand ("SELECT ScriptElementID FROM ScriptElement WHERE ElementType = @ElementType", database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@ElementType", DbType.String);
			cmd.Parameters ["@ElementType"].Value = elementType;

			// Only the first matching ID is used if several rows share the same ElementType.
			Int32 returnID = Convert.ToInt32(cmd.ExecuteScalar());
			ScriptElement returnElement = new ScriptElement();
			returnElement.InitWithID (returnID, database);
			cmd.Dispose ();

			return returnElement;
		}

		/// <summary>
		/// Reports whether any scene card references the given colour code in any of its six legend
		/// slots.
		/// </summary>
		public Boolean ColorCodeInUse(RensaVan.ColorCode colorCode)
		{
			var cmd = new SqliteCommand ("SELECT COUNT(*) FROM SceneCard WHERE ColorLegend1ID = @ColorLegendID OR ColorLegend2ID = @ColorLegendID OR ColorLegend3ID = @ColorLegendID OR ColorLegend4ID = @ColorLegendID OR ColorLegend5ID =  @ColorLegendID OR ColorLegend6ID = @ColorLegendID", database);
			cmd.CommandType = CommandType.Text;

			cmd.Parameters.Add ("@ColorLegendID", DbType.Int16);
			cmd.Parameters ["@ColorLegendID"].Value = colorCode.ColorCodeID;

			// Counts cards, not slot matches, so a card using the code in two slots still counts
			// once. For example, one card with ColorLegend3ID equal to the code's ID gives 1, and
			// the method returns true.
			Int32 count = Convert.ToInt32 (cmd.ExecuteScalar ());
			cmd.Dispose ();

			if (count > 0)
				return true;

			return false;
		}
	}
}

/*
 * Holds one scene card row in memory and moves it to and from the SceneCard table of a SQLite
 * database, along with three IComparer classes that order cards. Each public data setter compares
 * the new value with the stored one and raises the dirty flag only on a real change; Save turns
 * that flag into an UPDATE and clears it, and InitWithID, both inserts and Delete also clear it.
 * InitWithID and both insert methods store the connection they are given, and Save and Delete
 * reuse that stored connection, so one of those three, or the database setter, must run first. The
 * insert and update paths share AddParameters, so their SQL placeholders must match the names it
 * binds. The comparers order cards by beat section and then by sort order, by horizontal fraction,
 * or by start time with the beat ordering as tie-breaker.
 */
using System;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace RensaVan
{
	/// <summary>
	/// The record's key is _sceneCardID. It stays 0 until InitWithID or an insert sets it, and Save
	/// and Delete build their WHERE clause from it.
	/// </summary>
	public class SceneCard
	{
		//fields
		private	bool				_dirty;
		/// <summary>
		/// Connection used by Save and Delete. It is only stored here and is never opened or closed
		/// by this class, so the caller owns its lifetime.
		/// </summary>
		private	SqliteConnection	_database;
		private	int					_sceneCardID;
		private	int					_screenplayID;
		private	string				_heading;
		private	int					_sceneLocationID;
		private	string				_description;
		private	string				_notes;
		private	string				_script;
		private	string				_emotionalChange;
		private	short				_emotionalChangeType;
		private	string				_conflict;
		private	short				_beatCardNumber;
		private	short				_pageNumber;
		private	int					_positionLeft;
		private	int					_positionTop;
		/// <summary>
		/// Horizontal position as a fraction. InitWithID replaces any loaded value above 1.0 with
		/// 0.96, and one comparer orders cards by this value within a beat section.
		/// </summary>
		private	float				_percentageHorizontal;
		private float				_percentageVertical;
		private short				_onBoard;
		private short				_sortOrder;
		/// <summary>
		/// The constructor does not set either date, so a new card holds DateTime.MinValue in both
		/// until a setter, InitWithID or Copy assigns them.
		/// </summary>
		private DateTime			_startDateTime;
		private DateTime			_endDateTime;
		private int					_colorLegend1ID;
		private int					_colorLegend2ID;
		private int					_colorLegend3ID;
		private int					_colorLegend4ID;
		private int					_colorLegend5ID;
		private int					_colorLegend6ID;
		private	string				_sceneNumber;
		private short				_currentBeatSection;

		//properties
		public bool dirty
		{
			get { return _dirty; }
			// Assigning true makes the next Save write the row even when no property changed;
			// assigning false makes Save skip pending changes.
			set { _dirty = value; }
		}

		/// <summary>
		/// Unlike the data setters, replacing the connection does not mark the card dirty.
		/// </summary>
		public SqliteConnection database
		{
			get {return _database; }
			set {_database = value; }
		}

		/// <summary>
		/// The constructor creates these four lists empty. No method in this class fills, saves or
		/// deletes them, and Copy does not carry them over.
		/// </summary>
		public List<SceneCardCharacter> SceneCardCharacters {get; private set;}
		public List<SceneSetup> SceneCardSetups {get; private set;}
		public List<ScenePayoff> SceneCardPayoffs {get; private set;}
		public List<SceneCardObject> SceneCardObjects {get; private set;}

		public int SceneCardID
		{
			get{ return _sceneCardID;}
			// Changing the key marks the card dirty. Save then updates the row whose SceneCardID
			// equals the new value, not the row that was loaded.
			set { if(_sceneCardID != value){_dirty = true; _sceneCardID = value;}}
		}
		public int ScreenplayID
		{
			get{ return _screenplayID;}
			set { if(_screenplayID != value){_dirty = true; _screenplayID = value;}}
		}

		public string Heading
		{
			get{ return _heading;}
			// String setters use C# string equality, which compares contents. Assigning an equal
			// string from another object leaves the card clean, while null and empty count as
			// different values.
			set { if(_heading != value){_dirty = true; _heading = value;}}
		}

		public int SceneLocationID
		{
			get{ return _sceneLocationID;}
			set { if(_sceneLocationID != value){_dirty = true; _sceneLocationID = value;}}
		}

		public string Description
		{
			get{ return _description;}
			set { if(_description != value){_dirty = true; _description = value;}}
		}

		public string Notes
		{
			get{ return _notes;}
			set { if(_notes != value){_dirty = true; _notes = value;}}
		}

		public string Script
		{
			get{ return _script;}
			set { if(_script != value){_dirty = true; _script = value;}}
		}

		public string EmotionalChange
		{
			get{ return _emotionalChange;}
			set { if(_emotionalChange != value){_dirty = true; _emotionalChange = value;}}
		}

		public short EmotionalChangeType
		{
			get{ return _emotionalChangeType;}
			set { if(_emotionalChangeType != value){_dirty = true; _emotionalChangeType = value;}}
		}

		public string Conflict
		{
			get{ return _conflict;}
			set { if (_conflict != value){_dirty = true; _conflict = value;}}
		}

		public short BeatCardNumber
		{
			get{ return _beatCardNumber;}
			set { if(_beatCardNumber != value){_dirty = true; _beatCardNumber = value;}}
		}

		public short PageNumber
		{
			get{ return _pageNumber;}
			set { if(_pageNumber != value){_dirty = true; _pageNumber = value;}}
		}

		public int PositionLeft
		{
			get{ return _positionLeft;}
			set { if(_positionLeft != value){_dirty = true; _positionLeft = value;}}
		}

		public int PositionTop
		{
			get{ return _positionTop;}
			set { if(_positionTop != value){_dirty = true; _positionTop = value;}}
		}

		public float PercentageHorizontal
		{
			get{ return _percentageHorizontal;}
			// Float comparison is exact, so going from 0.5f to 0.50001f counts as a change and
			// marks the card dirty.
			set { if(_percentageHorizontal != value){_dirty = true; _percentageHorizontal = value; }}
		}

		public float PercentageVertical
		{
			get{ return _percentageVertical;}
			set { if(_percentageVertical != value){_dirty = true; _percentageVertical = value;}}
		}

		public short OnBoard
		{
			get{ return _onBoard;}
			set { if(_onBoard != value){_dirty = true; _onBoard = value;}}
		}

		public short SortOrder
		{
			get{ return _sortOrder;}
			set { if(_sortOrder != value){_dirty = true; _sortOrder = value;}}
		}

		public DateTime StartDateTime
		{
			get{ return _startDateTime;}
			set { if(_startDateTime != value){_dirty = true; _startDateTime = value;}}
		}

		public DateTime EndDateTime
		{
			get{ return _endDateTime;}
			set { if(_endDateTime != value){_dirty = true; _endDateTime = value;}}
		}

		public int ColorLegend1ID
		{
			get{ return _colorLegend1ID;}
			set { if(_colorLegend1ID != value){_dirty = true; _colorLegend1ID = value;}}
		}

		public int ColorLegend2ID
		{
			get{ return _colorLegend2ID;}
			set { if(_colorLegend2ID != value){_dirty = true; _colorLegend2ID = value;}}
		}

		public int ColorLegend3ID
		{
			get{ return _colorLegend3ID;}
			set { if(_colorLegend3ID != value){_dirty = true; _colorLegend3ID = value;}}
		}

		public int ColorLegend4ID
		{
			get{ return _colorLegend4ID;}
			set { if(_colorLegend4ID != value){_dirty = true; _colorLegend4ID = value;}}
		}

		public int ColorLegend5ID
		{
			get{ return _colorLegend5ID;}
			set { if(_colorLegend5ID != value){_dirty = true; _colorLegend5ID = value;}}
		}

		public int ColorLegend6ID
		{
			get{ return _colorLegend6ID;}
			set { if(_colorLegend6ID != value){_dirty = true; _colorLegend6ID = value;}}
		}

		public string SceneNumber
		{
			get{ return _sceneNumber;}
			set { if(_sceneNumber != value){_dirty = true; _sceneNumber = value;}}
		}

		public short CurrentBeatSection
		{
			get { return _currentBeatSection; }
			set { if (_currentBeatSection != value) { _dirty = true; _currentBeatSection = value; } }
		}

		//constructor
		public SceneCard ()
		{
			//fields
			_sceneCardID = 0;
			// _dirty keeps its default of false, so a freshly built card is clean and Save does
			// nothing until a setter changes a value.
			_screenplayID = 0;
			// A new card starts with a placeholder heading. The other text fields start as empty
			// strings rather than null.
			_heading = "SCENE HEADING";
			_sceneLocationID = 0;
			_description = string.Empty;
			_notes = string.Empty;
			_script = string.Empty;
			_emotionalChange = string.Empty;
			_emotionalChangeType = 0;
			_conflict = string.Empty;
			_beatCardNumber = 0;
			_pageNumber = 0;
			_positionLeft = 0;
			_positionTop = 0;
			_percentageHorizontal = 0.0f;
			_percentageVertical = 0.0f;
			_onBoard = 0;
			_sortOrder = 0;
			_colorLegend1ID = 0;
			_colorLegend2ID = 0;
			_colorLegend3ID = 0;
			_colorLegend4ID = 0;
			_colorLegend5ID = 0;
			_colorLegend6ID = 0;
			_sceneNumber = string.Empty;
			_currentBeatSection = 0;

			//data nodes
			SceneCardCharacters = new List<SceneCardCharacter> ();
			SceneCardSetups = new List<SceneSetup>();
			SceneCardPayoffs = new List<ScenePayoff>();
			SceneCardObjects = new List<SceneCardObject>();

		}

		//public methods

		public void InitWithID (int ID, SqliteConnection db)
		{
		    // The connection and ID are stored before the query runs, so they are kept even if no
		    // row matches.
		    _database = db;
			_sceneCardID = ID;
			// The integer key is concatenated into the SQL text. A NULL text column reads back as
			// an empty string through Convert.ToString, but a NULL in a numeric or date column
			// makes its Convert call throw.
			var sql = "SELECT ScreenplayID,Heading,SceneLocationID,Description,Notes,Script,EmotionalChange,EmotionalChangeType,Conflict,BeatCardNumber,PageNumber,PositionLeft,PositionTop,PercentageHorizontal,PercentageVertical,OnBoard,SortOrder,StartDateTime,EndDateTime,ColorLegend1ID,ColorLegend2ID,ColorLegend3ID,ColorLegend4ID,ColorLegend5ID,ColorLegend6ID,SceneNumber,CurrentBeatSection FROM SceneCard WHERE SceneCardID = " + ID.ToString ();							
			var command = new SqliteCommand (sql, _database);
			command.CommandType = System.Data.CommandType.Text;

			try {
				SqliteDataReader reader;
				reader = command.ExecuteReader();
				// If no row matches, the loop body never runs. Every field except the ID then
				// keeps its earlier value, and _dirty is left as it was.
				while(reader.Read())
				{
					// Fields are written directly rather than through the setters, so loading does
					// not mark the card dirty.
					_screenplayID = Convert.ToInt32(reader["ScreenplayID"]);
					_heading = Convert.ToString(reader["Heading"]);
					_sceneLocationID = Convert.ToInt32(reader["SceneLocationID"]);

					_description = Convert.ToString(reader["Description"]);
					_notes = Convert.ToString(reader["Notes"]);
					_script = Convert.ToString(reader["Script"]);
					_emotionalChange = Convert.ToString(reader["EmotionalChange"]);
					// Short columns go through Convert.ToInt16, which throws OverflowException for
					// stored values outside -32768 to 32767. The catch below then logs the message
					// and rethrows.
					_emotionalChangeType = Convert.ToInt16(reader["EmotionalChangeType"]);
					_conflict = Convert.ToString(reader["Conflict"]);
					_beatCardNumber = Convert.ToInt16(reader["BeatCardNumber"]);
					_pageNumber = Convert.ToInt16(reader["PageNumber"]);
					_positionLeft = Convert.ToInt32(reader["PositionLeft"]);
					_positionTop = Convert.ToInt32(reader["PositionTop"]);

					_percentageHorizontal = Convert.ToSingle(reader["PercentageHorizontal"]);
					_percentageVertical = Convert.ToSingle(reader["PercentageVertical"]);

					// A stored 1.2 becomes 0.96, while 1.0 and anything below it pass unchanged.
					// The clamped value exists only in memory; it reaches the table only if
					// something later marks the card dirty and Save runs.
					if (_percentageHorizontal > 1.0f) {
						_percentageHorizontal = 0.96f;
					}

					_percentageVertical = Convert.ToSingle(reader["PercentageVertical"]);
					_onBoard = Convert.ToInt16(reader["OnBoard"]);
					_sortOrder = Convert.ToInt16(reader["SortOrder"]);
					_startDateTime = Convert.ToDateTime(reader["StartDateTime"]);
					_endDateTime = Convert.ToDateTime(reader["EndDateTime"]);
					_colorLegend1ID = Convert.ToInt32(reader["ColorLegend1ID"]);
					_colorLegend2ID = Convert.ToInt32(reader["ColorLegend2ID"]);
					_colorLegend3ID = Convert.ToInt32(reader["ColorLegend3ID"]);
					_colorLegend4ID = Convert.ToInt32(reader["ColorLegend4ID"]);
					_colorLegend5ID = Convert.ToInt32(reader["ColorLegend5ID"]);
					_colorLegend6ID = Convert.ToInt32(reader["ColorLegend6ID"]);
					_sceneNumber = Convert.ToString(reader["SceneNumber"]);
					_currentBeatSection = Convert.ToInt16(reader["CurrentBeatSection"]);

					// Clearing the flag here makes a freshly loaded card clean, even if it was
					// dirty before the call.
					_dirty = false;
				}
				reader.Close();
				reader.Dispose();
			}
			catch (Exception e)
			{
				// The message is written to the console and the exception is rethrown unchanged,
				// so callers still see the failure. The finally block disposes the command in
				// either case.
				Console.Write(e.Message);
				throw;               
			}
			finally
			{
				command.Dispose ();				
			}		
		}

		public void InsertIntoDatabase (SqliteConnection db)
		{
			_database = db;
			// The trailing SELECT returns the rowid SQLite assigned to the inserted row.
			// ExecuteScalar hands back its first value, which becomes the card's key.
			var sql = "INSERT INTO SceneCard (ScreenplayID,Heading,SceneLocationID,Description,Notes,Script,EmotionalChange,EmotionalChangeType,Conflict,BeatCardNumber,PageNumber,PositionLeft,PositionTop,PercentageHorizontal,PercentageVertical,OnBoard,SortOrder,StartDateTime,EndDateTime,ColorLegend1ID,ColorLegend2ID,ColorLegend3ID,ColorLegend4ID,ColorLegend5ID,ColorLegend6ID,SceneNumber,CurrentBeatSection) " +
					  "VALUES (@ScreenplayID,@Heading,@SceneLocationID,@Description,@Notes,@Script,@EmotionalChange,@EmotionalChangeType,@Conflict,@BeatCardNumber,@PageNumber,@PositionLeft,@PositionTop,@PercentageHorizontal,@PercentageVertical,@OnBoard,@SortOrder,@StartDateTime,@EndDateTime,@ColorLegend1ID,@ColorLegend2ID,@ColorLegend3ID,@ColorLegend4ID,@ColorLegend5ID,@ColorLegend6ID,@SceneNumber,@CurrentBeatSection);SELECT last_insert_rowid() from SceneCard";

			var command = new SqliteCommand (sql, _database);

			// Binds every column except SceneCardID, which SQLite assigns on this path.
			AddParameters(ref command);

			_sceneCardID = Convert.ToInt32 (command.ExecuteScalar ());
			// If the insert throws, _sceneCardID and _dirty keep their earlier values.
			_dirty = false;
			command.Dispose ();
		}

		public void InsertIntoDatabaseWithID (int sceneCardID, SqliteConnection db)
		{
			_database = db;
			_sceneCardID = sceneCardID;

			// The caller's key is written into the VALUES list as a literal. It is read from
			// SceneCardID, which the line above has already set.
			var sql = "INSERT INTO SceneCard (SceneCardID,ScreenplayID,Heading,SceneLocationID,Description,Notes,Script,EmotionalChange,EmotionalChangeType,Conflict,BeatCardNumber,PageNumber,PositionLeft,PositionTop,PercentageHorizontal,PercentageVertical,OnBoard,SortOrder,StartDateTime,EndDateTime,ColorLegend1ID,ColorLegend2ID,ColorLegend3ID,ColorLegend4ID,ColorLegend5ID,ColorLegend6ID,SceneNumber,CurrentBeatSection) " +
				"VALUES (" + SceneCardID.ToString() + ",@ScreenplayID,@Heading,@SceneLocationID,@Description,@Notes,@Script,@EmotionalChange,@EmotionalChangeType,@Conflict,@BeatCardNumber,@PageNumber,@PositionLeft,@PositionTop,@PercentageHorizontal,@PercentageVertical,@OnBoard,@SortOrder,@StartDateTime,@EndDateTime,@ColorLegend1ID,@ColorLegend2ID,@ColorLegend3ID,@ColorLegend4ID,@ColorLegend5ID,@ColorLegend6ID,@SceneNumber,@CurrentBeatSection);SELECT last_insert_rowid() from SceneCard";

			var command = new SqliteCommand (sql, _database);
			AddParameters(ref command);

			// The result of the trailing SELECT is not read, so the card keeps the key that was
			// passed in.
			command.ExecuteNonQuery ();

			_dirty = false;
			command.Dispose ();
		}

		public void Save() 
		{
			// Nothing is sent while the card is clean. Values written straight to fields, or
			// changed and then followed by setting dirty to false, are therefore not saved.
			if (dirty) 
			{
				var command = new SqliteCommand (); 
				command.Connection = _database;

				try {                
					// Every data column is rewritten, not only the changed ones. The WHERE clause
					// uses the current _sceneCardID, so a card whose ID is still 0 matches only a
					// row keyed 0.
					var sql = "UPDATE SceneCard SET ScreenplayID = @ScreenplayID,Heading = @Heading,SceneLocationID = @SceneLocationID,Description = @Description,Notes = @Notes,Script = @Script,EmotionalChange = @EmotionalChange,EmotionalChangeType = @EmotionalChangeType,Conflict = @Conflict,BeatCardNumber = @BeatCardNumber,PageNumber = @PageNumber,PositionLeft = @PositionLeft,PositionTop = @PositionTop,PercentageHorizontal = @PercentageHorizontal,PercentageVertical = @PercentageVertical,OnBoard = @OnBoard,SortOrder = @SortOrder,StartDateTime = @StartDateTime,EndDateTime = @EndDateTime,ColorLegend1ID = @ColorLegend1ID,ColorLegend2ID = @ColorLegend2ID,ColorLegend3ID = @ColorLegend3ID,ColorLegend4ID = @ColorLegend4ID,ColorLegend5ID = @ColorLegend5ID,ColorLegend6ID = @ColorLegend6ID,SceneNumber = @SceneNumber, CurrentBeatSection = @CurrentBeatSection " +
						"WHERE SceneCardID = " + _sceneCardID.ToString();
	  
					command.CommandText = sql;
					AddParameters(ref command);

					command.ExecuteNonQuery();

					// This line is reached only when the UPDATE succeeds. If it throws, the flag
					// stays true, so a later Save tries again.
					_dirty = false;
				}
				catch 
				{
					throw;               
				}
				finally 
				{
					command.Dispose ();
				}
			}		
		}

		public void Delete () 
		{
			//create and execute command to delete this record from the database

			var command = new SqliteCommand ();
			// Uses the connection stored by InitWithID, an insert or the database setter, so one
			// of those must have run before Delete.
			command.Connection = _database;

			try {
				var sql = "DELETE FROM SceneCard WHERE SceneCardID = " + _sceneCardID.ToString ();
				command.CommandText = sql;
				command.ExecuteNonQuery ();

				// Only the dirty flag is reset. The in-memory values and _sceneCardID are kept, so
				// the same object could be written back with InsertIntoDatabaseWithID using its
				// old key.
				_dirty = false;
			}
			catch {
				throw;
			}
			finally
			{
				command.Dispose ();
			}		
		}

		private void AddParameters(ref SqliteCommand command) {
			command.Parameters.Add("@ScreenplayID", System.Data.DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;
			command.Parameters.Add("@Heading", System.Data.DbType.String);
			command.Parameters["@Heading"].Value = _heading;
			command.Parameters.Add("@SceneLocationID", System.Data.DbType.Int32);
			command.Parameters["@SceneLocationID"].Value = _sceneLocationID;
			command.Parameters.Add("@Description", System.Data.DbType.String);
			command.Parameters["@Description"].Value = _description;
			command.Parameters.Add("@Notes", System.Data.DbType.String);
			command.Parameters["@Notes"].Value = _notes;
			command.Parameters.Add("@Script", System.Data.DbType.String);
			command.Parameters["@Script"].Value = _script;
			command.Parameters.Add("@EmotionalChange", System.Data.DbType.String);
			command.Parameters["@EmotionalChange"].Value = _emotionalChange;
			command.Parameters.Add("@EmotionalChangeType", System.Data.DbType.Int16);
			command.Parameters["@EmotionalChangeType"].Value = _emotionalChangeType;
			command.Parameters.Add("@Conflict", System.Data.DbType.String);
			command.Parameters["@Conflict"].Value = _conflict;
			command.Parameters.Add("@BeatCardNumber", System.Data.DbType.Int16);
			command.Parameters["@BeatCardNumber"].Value = _beatCardNumber;
			command.Parameters.Add("@PageNumber", System.Data.DbType.Int16);
			command.Parameters["@PageNumber"].Value = _pageNumber;
			command.Parameters.Add("@PositionLeft", System.Data.DbType.Int32);
			command.Parameters["@PositionLeft"].Value = _positionLeft;
			command.Parameters.Add("@PositionTop", System.Data.DbType.Int32);
			command.Parameters["@PositionTop"].Value = _positionTop;
			// The two fractions are bound as single-precision values, the same type InitWithID
			// reads back with Convert.ToSingle.
			command.Parameters.Add("@PercentageHorizontal", System.Data.DbType.Single);
			command.Parameters["@PercentageHorizontal"].Value = _percentageHorizontal;
			command.Parameters.Add("@PercentageVertical", System.Data.DbType.Single);
			command.Parameters["@PercentageVertical"].Value = _percentageVertical;
			command.Parameters.Add("@OnBoard", System.Data.DbType.Int16);
			command.Parameters["@OnBoard"].Value = _onBoard;
			command.Parameters.Add("@SortOrder", System.Data.DbType.Int16);
			command.Parameters["@SortOrder"].Value = _sortOrder;
			// Dates are bound as DateTime values, which InitWithID reads back with
			// Convert.ToDateTime.
			command.Parameters.Add("@StartDateTime", System.Data.DbType.DateTime);
			command.Parameters["@StartDateTime"].Value = _startDateTime;
			command.Parameters.Add("@EndDateTime", System.Data.DbType.DateTime);
			command.Parameters["@EndDateTime"].Value = _endDateTime;
			command.Parameters.Add("@ColorLegend1ID", System.Data.DbType.Int32);
			command.Parameters["@ColorLegend1ID"].Value = _colorLegend1ID;
			command.Parameters.Add("@ColorLegend2ID", System.Data.DbType.Int32);
			command.Parameters["@ColorLegend2ID"].Value = _colorLegend2ID;
			command.Parameters.Add("@ColorLegend3ID", System.Data.DbType.Int32);
			command.Parameters["@ColorLegend3ID"].Value = _colorLegend3ID;
			command.Parameters.Add("@ColorLegend4ID", System.Data.DbType.Int32);
			command.Parameters["@ColorLegend4ID"].Value = _colorLegend4ID;
			command.Parameters.Add("@ColorLegend5ID", System.Data.DbType.Int32);
			command.Parameters["@ColorLegend5ID"].Value = _colorLegend5ID;
			command.Parameters.Add("@ColorLegend6ID", System.Data.DbType.Int32);
			command.Parameters["@ColorLegend6ID"].Value = _colorLegend6ID;
			command.Parameters.Add("@SceneNumber", System.Data.DbType.String);
			command.Parameters["@SceneNumber"].Value = _sceneNumber;
			command.Parameters.Add("@CurrentBeatSection", System.Data.DbType.Int16);
			command.Parameters["@CurrentBeatSection"].Value = _currentBeatSection;

		}

	    /// <summary>
	    /// Copies each data field onto the target through its public setters, so the target becomes
	    /// dirty if any value differs. SceneCardID, the connection and the four lists are not
	    /// copied, so a later Save on the target updates the target's own row. The target must not
	    /// be null.
	    /// </summary>
	    public void Copy(ref SceneCard CopyToSceneCard)
	    {
            CopyToSceneCard.BeatCardNumber = _beatCardNumber;
	        CopyToSceneCard.ColorLegend1ID = _colorLegend1ID;
            CopyToSceneCard.ColorLegend2ID = _colorLegend2ID;
            CopyToSceneCard.ColorLegend3ID = _colorLegend3ID;
            CopyToSceneCard.ColorLegend4ID = _colorLegend4ID;
            CopyToSceneCard.ColorLegend5ID = _colorLegend5ID;
            CopyToSceneCard.ColorLegend6ID = _colorLegend6ID;
            CopyToSceneCard.Conflict = _conflict;
            CopyToSceneCard.CurrentBeatSection = _currentBeatSection;
            CopyToSceneCard.Description = _description;
            CopyToSceneCard.EmotionalChange = _emotionalChange;
            CopyToSceneCard.EmotionalChangeType = _emotionalChangeType;
            CopyToSceneCard.EndDateTime = _endDateTime;
            CopyToSceneCard.Heading = _heading;
            CopyToSceneCard.Notes = _notes;
            CopyToSceneCard.OnBoard = _onBoard;
            CopyToSceneCard.PageNumber = _pageNumber;
            CopyToSceneCard.PercentageHorizontal = _percentageHorizontal;
            CopyToSceneCard.PercentageVertical = _percentageVertical;
            CopyToSceneCard.PositionLeft = _positionLeft;
            CopyToSceneCard.PositionTop = _positionTop;
            CopyToSceneCard.SceneLocationID = _sceneLocationID;
            CopyToSceneCard.SceneNumber = _sceneNumber;
            CopyToSceneCard.ScreenplayID = _screenplayID;
            CopyToSceneCard.Script = _script;
            CopyToSceneCard.SortOrder = _sortOrder;
            CopyToSceneCard.StartDateTime = _startDateTime;
        }
    }

	/// <summary>
	/// Orders cards by CurrentBeatSection ascending, then by SortOrder ascending within a section.
	/// For two section 2 cards with SortOrder 5 and 3, Compare returns 1, which puts the SortOrder
	/// 3 card first; any section 1 card comes before both. Neither argument is checked for null.
	/// </summary>
	public class SortSceneCardsByCurrentBeat : IComparer<SceneCard>
	{
		public int Compare(SceneCard mySceneCard, SceneCard inSceneCard)
		{
            if (mySceneCard.CurrentBeatSection == inSceneCard.CurrentBeatSection)
            {
                // Equal SortOrder values within one section return 0.
                if (mySceneCard.SortOrder == inSceneCard.SortOrder)
                {
                    return 0;
                }
                if (mySceneCard.SortOrder > inSceneCard.SortOrder)
                {
                    return 1;
                }
                return -1;
            }
            // The sections differ at this point, so only greater or less remains and the else
            // branch needs no equality case.
            if ((mySceneCard.CurrentBeatSection > inSceneCard.CurrentBeatSection))
            {
                return 1;
            }
            else
            {
                return -1;
            }
		}
	}

    /// <summary>
    /// Uses the same section ordering, but within a section cards run left to right by
    /// PercentageHorizontal, so 0.25 comes before 0.6. Only exactly equal fractions tie.
    /// </summary>
    public class SortSceneCardsByCurrentBeatLeftPercentage : IComparer<SceneCard>
    {
        public int Compare(SceneCard mySceneCard, SceneCard inSceneCard)
        {
            if (mySceneCard.CurrentBeatSection == inSceneCard.CurrentBeatSection)
            {
                // Equal horizontal fractions within one section return 0.
                if (mySceneCard.PercentageHorizontal == inSceneCard.PercentageHorizontal)
                {
                    return 0;
                }
                if (mySceneCard.PercentageHorizontal > inSceneCard.PercentageHorizontal)
                {
                    return 1;
                }
                return -1;
            }
            if ((mySceneCard.CurrentBeatSection > inSceneCard.CurrentBeatSection))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Orders by StartDateTime first. When two start times are exactly equal, including two cards
    /// that both still hold DateTime.MinValue, the beat section and then SortOrder decide.
    /// </summary>
    public class SortSceneCardsByStartTime : IComparer<SceneCard>
    {
        public int Compare(SceneCard mySceneCard, SceneCard inSceneCard)
        {
            var compareValue = DateTime.Compare(mySceneCard.StartDateTime, inSceneCard.StartDateTime);
            if (compareValue == 0)
            {
                // The beat comparer holds no state, so creating a fresh one for each tie gives the
                // same result every time.
                var beatsorter = new SortSceneCardsByCurrentBeat();
                return beatsorter.Compare(mySceneCard, inSceneCard);
            }
            return compareValue;
        }
    }
}

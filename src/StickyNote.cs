/*
 * Maps one row of the StickyNote table to an object and back, and orders notes by color and then
 * by title. A new note starts with constructor defaults. It is then either filled from its row by
 * InitWithID or written as a new row by InsertIntoDatabase, and both of these store the connection
 * that Save and Delete use, so one of them, or setting database, must come first. Each column
 * property's setter marks the note dirty only when the value actually changes, and Save skips the
 * UPDATE when nothing is dirty.
 */
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace RensaVan
{
	public class StickyNote
	{
		/// <summary>
		/// True after any column property change since the last load, insert or successful save;
		/// Save checks it to avoid a needless UPDATE.
		/// </summary>
		private bool		_dirty;
		/// <summary>
		/// Set by InitWithID or InsertIntoDatabase and reused by Save and Delete; nothing in this
		/// class opens or closes it.
		/// </summary>
		private SqliteConnection	_database;

		private int		_stickyNoteID;
		private int		_screenplayID;
		private string		_title;
		private string		_note;
		private string		_textNote;
		private int		_positionLeft;
		private int		_positionTop;
		private float		_percentageHorizontal;
		private float		_percentageVertical;
		private int		_sizeHeight;
		private int		_sizeWidth;
		/// <summary>
		/// Stored as a short; SortStickyNotesByColor orders notes by this value before it looks at
		/// the title.
		/// </summary>
		private short		_color;
		
		//	AutomaticProperty GetSet
		public bool dirty
		{
			get
			{return _dirty;}
			set
			{_dirty = value;}
		}

		//	AutomaticProperty GetSet
		public SqliteConnection database
		{
			get
			{return _database;}
			set
			{_database = value;}
		}
		
		//	AutomaticProperty GetSet for data column StickyNoteID
		public int StickyNoteID
		{
			get
			{return _stickyNoteID;}
			// Changing the ID through this property marks the note dirty, so the next Save writes
			// the current fields to the row with the new ID rather than to the row the note was
			// loaded from.
			set
			{
				if(_stickyNoteID == value)
				{return;}

				_dirty = true;
				_stickyNoteID = value;
			}
		}

		//	AutomaticProperty GetSet for data column ScreenplayID
		public int ScreenplayID
		{
			get
			{return _screenplayID;}
			set
			{
				if(_screenplayID == value)
				{return;}

				_dirty = true;
				_screenplayID = value;
			}
		}

		//	AutomaticProperty GetSet for data column Title
		public string Title
		{
			get
			{return _title;}
			set
			{
				if(_title == value)
				{return;}

				_dirty = true;
				_title = value;
			}
		}

		//	AutomaticProperty GetSet for data column Note
		public string Note
		{
			get
			{return _note;}
			set
			{
				if(_note == value)
				{return;}

				_dirty = true;
				_note = value;
			}
		}

		//	AutomaticProperty GetSet for data column TextNote
		public string TextNote
		{
			get
			{return _textNote;}
			set
			{
				if(_textNote == value)
				{return;}

				_dirty = true;
				_textNote = value;
			}
		}

		//	AutomaticProperty GetSet for data column PositionLeft
		public int PositionLeft
		{
			get
			{return _positionLeft;}
			set
			{
				if(_positionLeft == value)
				{return;}

				_dirty = true;
				_positionLeft = value;
			}
		}
		
		//	AutomaticProperty GetSet for data column PositionTop
		public int PostiionTop
		{
			// Exposes the PositionTop column under this property name; InitWithID, AddParameters
			// and the SQL text all use the column name PositionTop.
			get
			{return _positionTop;}
			set
			{
				if(_positionTop == value)
				{return;}

				_dirty = true;
				_positionTop = value;
			}
		}
		
		//	AutomaticProperty GetSet for data column PercentageHorizontal
		public float PercentageHorizontal
		{
			get
			{return _percentageHorizontal;}
			set
			{
				if(_percentageHorizontal == value)
				{return;}
				
				_dirty = true;
				_percentageHorizontal = value;
			}
		}

		//	AutomaticProperty GetSet for data column PercentageVertical
		public float PercentageVertical
		{
			get
			{return _percentageVertical;}
			set
			{
				if(_percentageVertical == value)
				{return;}
				
				_dirty = true;
				_percentageVertical = value;
			}
		}
		
		//	AutomaticProperty GetSet for data column SizeHeight
		public int SizeHeight
		{
			get
			{return _sizeHeight;}
			set
			{
				if(_sizeHeight == value)
				{return;}

				_dirty = true;
				_sizeHeight = value;
			}
		}
		
		//	AutomaticProperty GetSet for data column SizeWidth
		public int SizeWidth
		{
			get
			{return _sizeWidth;}
			set
			{
				if(_sizeWidth == value)
				{return;}

				_dirty = true;
				_sizeWidth = value;
			}
		}

		//	AutomaticProperty GetSet for data column Color
		public short Color
		{
			get
			{return _color;}
			set
			{
				if(_color == value)
				{return;}

				_dirty = true;
				_color = value;
			}
		}
		
		//	Constructor
		public StickyNote()
		{
			_stickyNoteID = 0;
			_screenplayID = 0;
			_title = string.Empty;
			_note = string.Empty;
			_textNote = string.Empty;
			_positionLeft = 0;
			_positionTop = 0;
			_percentageHorizontal = 0.0f;
			_percentageVertical = 0.0f;
			// The fields are set directly, so none of these defaults marks the note dirty; a note
			// that is inserted without changes is written with height 148, width 311 and color 1.
			_sizeHeight = 148;
			_sizeWidth = 311;
			_color = 1;
		}

		//	Public
		public void InitWithID(int ID,SqliteConnection db)
		{
			_database = db;
			// The ID is assigned before the query, so if no row matches, the note keeps this ID
			// with its earlier field values and an unchanged dirty flag.
			_stickyNoteID = ID;
            SqliteCommand sqlCommand = new SqliteCommand("SELECT ScreenplayID,Title,Note,TextNote,PositionLeft,PositionTop,PercentageHorizontal,PercentageVertical,SizeHeight,SizeWidth,Color FROM StickyNote WHERE StickyNoteID = " + ID.ToString(),_database);
			sqlCommand.CommandType = System.Data.CommandType.Text;
			
			try
			{
				SqliteDataReader reader;
				reader = sqlCommand.ExecuteReader();
				
 				// One row is expected; if several matched, the last one read would win. Each read
 				// clears dirty because the fields now match the stored row.
 				while(reader.Read())
 				{
					_screenplayID = Convert.ToInt32(reader["ScreenplayID"]);
					_title = Convert.ToString(reader["Title"]);
					_note = Convert.ToString(reader["Note"]);
					_textNote = Convert.ToString(reader["TextNote"]);
					_positionLeft = Convert.ToInt32(reader["PositionLeft"]);
					_positionTop = Convert.ToInt32(reader["PositionTop"]);
					_percentageHorizontal = Convert.ToSingle(reader["PercentageHorizontal"]);
					_percentageVertical = Convert.ToSingle(reader["PercentageVertical"]);
					_sizeHeight = Convert.ToInt32(reader["SizeHeight"]);
					_sizeWidth = Convert.ToInt32(reader["SizeWidth"]);
					_color = Convert.ToInt16(reader["Color"]);
 					_dirty = false;
						
				}
				reader.Close();
				reader.Dispose();
			}
			catch(Exception e)
			{
				Console.Write(e.Message);
				throw;
			}
			finally
			{
				sqlCommand.Dispose();
			}
		}
		
		//	Public
		//	This method is responsible for inserting a record from the database.
		public void InsertIntoDatabase(SqliteConnection db)
		{
			//	Save the connection
			_database = db;
			
			// The batch inserts the row and then selects last_insert_rowid(). Because the SELECT
			// reads FROM StickyNote, it repeats that value once per table row, and the first value
			// returned by ExecuteScalar becomes the new StickyNoteID.
			SqliteCommand sqlCommand = new SqliteCommand("INSERT INTO StickyNote (ScreenplayID,Title,Note,TextNote,PositionLeft,PositionTop,PercentageHorizontal,PercentageVertical,SizeHeight,SizeWidth,Color) VALUES (@ScreenplayID,@Title,@Note,@TextNote,@PositionLeft,@PositionTop,@PercentageHorizontal,@PercentageVertical,@SizeHeight,@SizeWidth,@Color);SELECT last_insert_rowid() from StickyNote",_database);
			AddParameters(ref sqlCommand);
			_stickyNoteID = Convert.ToInt32(sqlCommand.ExecuteScalar());
 			_dirty = false;
 			
 			sqlCommand.Dispose();
		}
		
		//	Public
		//	This method is responsible for saving a record to the database
		public void Save()
		{
			// A clean note returns without touching the database, so repeated Save calls after a
			// successful write issue no further UPDATE.
			if(dirty == false)
				return;
            	
           	SqliteCommand sqlCommand = new SqliteCommand();
			sqlCommand.Connection = _database;
           	
			try
			{
				string sqlString = "UPDATE StickyNote SET ScreenplayID = @ScreenplayID,Title = @Title,Note = @Note,TextNote = @TextNote,PositionLeft = @PositionLeft,PositionTop = @PositionTop,PercentageHorizontal = @PercentageHorizontal,PercentageVertical = @PercentageVertical,SizeHeight = @SizeHeight,SizeWidth = @SizeWidth,Color = @Color WHERE StickyNoteID = " + _stickyNoteID;
				sqlCommand.CommandText = sqlString;
				
				AddParameters(ref sqlCommand);         		

				sqlCommand.ExecuteNonQuery();
				// Cleared only after the UPDATE succeeds; if ExecuteNonQuery throws, the note
				// stays dirty and a later Save retries the same write.
				_dirty = false;
			}
			catch
			{
				throw;
			}
			finally
			{
				sqlCommand.Dispose();
			}
		}
		
		//	Public
		//	This method is responsible for deleting the record for the current object from the database.
		public void Delete()
		{
			SqliteCommand sqlCommand = new SqliteCommand();
			sqlCommand.Connection = _database;
			
 			try
 			{
				// Runs whether or not the note is dirty. Clearing dirty afterwards makes a
				// following Save do nothing; the object keeps its ID and field values.
				string sqlString = "DELETE FROM StickyNote WHERE StickyNoteID = " + _stickyNoteID.ToString();
				sqlCommand.CommandText = sqlString;
				sqlCommand.ExecuteNonQuery();
				_dirty = false;	
			}
			catch
			{
				throw;
			}
			finally
			{
				sqlCommand.Dispose();
			}
		}
		
		//	This method is responsible for setting all of the parameters for the Command object when inserting or updating the record.
		private void AddParameters(ref SqliteCommand command)
		{

			// These names must match the @ placeholders in both the INSERT and the UPDATE texts,
			// so a column added to either statement needs a matching parameter here.
			command.Parameters.Add("@ScreenplayID",System.Data.DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;
			command.Parameters.Add("@Title",System.Data.DbType.String);
			command.Parameters["@Title"].Value = _title;
			command.Parameters.Add("@Note",System.Data.DbType.String);
			command.Parameters["@Note"].Value = _note;
			command.Parameters.Add("@TextNote",System.Data.DbType.String);
			command.Parameters["@TextNote"].Value = _textNote;
			command.Parameters.Add("@PositionLeft",System.Data.DbType.Int32);
			command.Parameters["@PositionLeft"].Value = _positionLeft;
			command.Parameters.Add("@PositionTop",System.Data.DbType.Int32);
			command.Parameters["@PositionTop"].Value = _positionTop;
			command.Parameters.Add("@PercentageHorizontal",System.Data.DbType.Single);
			command.Parameters["@PercentageHorizontal"].Value = _percentageHorizontal;
			command.Parameters.Add("@PercentageVertical",System.Data.DbType.Single);
			command.Parameters["@PercentageVertical"].Value = _percentageVertical;
			command.Parameters.Add("@SizeHeight",System.Data.DbType.Int32);
			command.Parameters["@SizeHeight"].Value = _sizeHeight;
			command.Parameters.Add("@SizeWidth",System.Data.DbType.Int32);
			command.Parameters["@SizeWidth"].Value = _sizeWidth;
			command.Parameters.Add("@Color",System.Data.DbType.Int16);
			command.Parameters["@Color"].Value = _color;
		}
	}

	//	This class sorts Sticky Notes by Color
	//	1st order by Color
	//	2nd order by Title
	public class SortStickyNotesByColor : IComparer<StickyNote>
	{    
		//	Compare Method
	    public int Compare(StickyNote myStickyNote,StickyNote inStickyNote) 
        {
			// Notes with equal colors fall back to String.CompareTo on Title; for example, two
			// color-2 notes titled "Act" and "Beat" give a negative result, so "Act" sorts first.
			if (myStickyNote.Color == inStickyNote.Color) 
			{
				return myStickyNote.Title.CompareTo(inStickyNote.Title);
			}
			else
			{
				// Different colors give only 1 or -1, and a lower color number comes first: color
				// 1 compared with color 3 returns -1.
				if(myStickyNote.Color > inStickyNote.Color)
				{return 1;}
				else
				{return -1;}
			}
        }
	}
}

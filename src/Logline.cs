using System;
using Mono.Data.Sqlite;
using System.Data;

namespace RensaVan
{
	/*
	 * This object holds all logline information based on the database structure.  
	 * The primary key is the id which is required in order to save any changes to the database.
	 * All values can be accessed through public properties.
	 * The object knows how to load, save and delete itself as well.
	 * The dirty flag is used internally to determine if anything needs to be saved.
	 */
	public class Logline
	{
		private bool _dirty; // flag used to check if anything has changed from the database
		private SqliteConnection _database;

		private int _loglineID;
		private int _screenplayID;
		private string _logline;
		private short _currentLoglineFlag;

		public bool dirty
		{
			get { return _dirty; }
			set { _dirty = value; }
		}

		public SqliteConnection database
		{
			get { return _database; }
			set { _database = value; }
		}

		public int LoglineID
		{
			get { return _loglineID; }
			set 
			{
				// The dirty flag is set only on a real change, so unchanged objects cost no
				// UPDATE.
				if (_loglineID == value)
					return;

				_dirty = true;
				_loglineID = value; 
			}
		}

		public int ScreenplayID
		{
			get { return _screenplayID; }
			set 
			{
				if(_screenplayID == value)
					return;

				_dirty = true;
				_screenplayID = value; 
			}
		}

		public string LogLine
		{
			get { return _logline; }
			set 
			{
				if(_logline == value)
					return;

				_dirty = true;
				_logline = value; 
			}
		}

		public short CurrentLoglineFlag
		{
			get { return _currentLoglineFlag; }
			set 
			{
				if(_currentLoglineFlag == value)
					return;

				_dirty = true;
				_currentLoglineFlag = value; 
			}
		}

		// constructor
		public Logline()
		{
			_loglineID = 0;
			_screenplayID = 0;
			_logline = string.Empty;
			// A new logline starts with its flag at zero, and the text starts empty rather than
			// null.
			_currentLoglineFlag = 0;
		}

		//**** used functions ****//
		// initializes an item from the database record with the given id
		public void InitWithID(int ID, SqliteConnection db)
		{
			_database = db;
			// Loading bypasses the setters and so does not mark the object dirty. A missing row
			// leaves the previous values in place.
			_loglineID = ID;

			SqliteCommand readCommand = new SqliteCommand("SELECT ScreenPlayID,Logline,CurrentLoglineFlag FROM Logline " +
				"WHERE LoglineID = @LoglineID", _database);
			readCommand.CommandType = CommandType.Text;
			readCommand.Parameters.Add("@LoglineID", DbType.Int32);
			readCommand.Parameters["@LoglineID"].Value = ID;

			try
			{
				SqliteDataReader r = readCommand.ExecuteReader();

				while(r.Read())
				{
					_screenplayID = Convert.ToInt32(r["ScreenplayID"]);
					_logline = Convert.ToString(r["Logline"]);
					// Convert.ToInt16 throws OverflowException for values outside the short range,
					// and that exception is logged and rethrown.
					_currentLoglineFlag = Convert.ToInt16(r["CurrentLoglineFlag"]);

					_dirty = false;
				}
				r.Close();
                r.Dispose();
			}
			catch(Exception e)
			{
				Console.Write(e.Message);
				throw;
			}
			finally
			{
				readCommand.Dispose();
			}
		}

		// Convenient function for creating a new Logline for the database 
		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;
			SqliteCommand c = new SqliteCommand("INSERT INTO Logline (ScreenplayID,Logline,CurrentLoglineFlag) " + 
				"VALUES (@ScreenplayID,@Logline,@CurrentLoglineFlag);SELECT last_insert_rowid() FROM Logline", _database);
			AddParameters(ref c);

			// The new rowid becomes the object's id, which Save and Delete then use to find the
			// row.
			_loglineID = Convert.ToInt32(c.ExecuteScalar());
			_dirty = false;
			c.Dispose();
		}

		// Updates the record in the database with the current values in this object
		public void Save()
		{
			// Nothing is written unless a setter changed a value.
			if(!dirty) return; // nothing to save

			SqliteCommand c = new SqliteCommand();
			c.Connection = _database;

			try 
			{	
				string statement;
				statement = @"UPDATE Logline SET ScreenplayID = @ScreenplayID, Logline = @Logline, "+
					"CurrentLoglineFlag = @CurrentLoglineFlag WHERE LoglineID = @LoglineID";

				c.CommandText = statement;
				AddParameters(ref c);
				c.Parameters.Add("@LoglineID", DbType.Int32);
				c.Parameters["@LoglineID"].Value = _loglineID;

				c.ExecuteNonQuery();
				_dirty = false;
			}
			catch
			{
				throw;
			}
			finally
			{
				c.Dispose();
			}
		}

		// Deletes the record from the database, but doesn't delete the in memory object
		public void Delete()
		{
			SqliteCommand c = new SqliteCommand();
			c.Connection = _database;

			try 
			{
				string statement;
				statement = "DELETE FROM Logline " +
					"WHERE LoglineID = @LoglineID";
				
				c.CommandText = statement;
				c.Parameters.Add("@LoglineID", DbType.Int32);
				c.Parameters["@LoglineID"].Value = _loglineID;
				c.ExecuteNonQuery();

				_dirty = false;
			}
			catch
			{
				throw;
			}
			finally
			{
				c.Dispose();
			}
		}

		/// <summary>
		/// Used by both the INSERT and the UPDATE, so the parameter names must match the
		/// placeholders in each.
		/// </summary>
		private void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@ScreenplayID", DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;

			command.Parameters.Add("@Logline", DbType.String);
			command.Parameters["@Logline"].Value = _logline;

			command.Parameters.Add("@CurrentLoglineFlag", DbType.Int16);
			command.Parameters["@CurrentLoglineFlag"].Value = _currentLoglineFlag;
		}
	}
}

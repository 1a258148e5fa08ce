using System;
using Mono.Data.Sqlite;
using System.Data;

namespace RensaVan
{
	/*
	 * This object holds all greenlight checklist information based on the database structure.  
	 * The primary key is the id which is required in order to save any changes to the database.
	 * All values can be accessed through public properties.
	 * The object knows how to load, save and delete itself as well.
	 * The dirty flag is used internally to determine if anything needs to be saved.
	 */
	public class GreenlightChecklistQuestion
	{
		private bool _dirty; // flag used to check if anything has changed from the database
		private SqliteConnection _database;

		private int _greenlightChecklistQuestionID;
		private int _screenplayID;
		private short _questionNumber;
		private string _answer;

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

		public int GreenlightChecklistQuestionID
		{
			get { return _greenlightChecklistQuestionID; }
			set 
			{
				// A changed value marks the object dirty. Assigning an equal value leaves the flag
				// untouched, so Save stays a no-op.
				if (_greenlightChecklistQuestionID == value)
					return;

				_dirty = true;
				_greenlightChecklistQuestionID = value; 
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

		public short QuestionNumber
		{
			get { return _questionNumber; }
			set 
			{
				if(_questionNumber == value)
					return;

				_dirty = true;
				_questionNumber = value; 
			}
		}

		public string Answer
		{
			get { return _answer; }
			set 
			{
				if(_answer == value)
					return;

				_dirty = true;
				_answer = value; 
			}
		}

		// constructor
		public GreenlightChecklistQuestion()
		{
			_greenlightChecklistQuestionID = 0;
			_screenplayID = 0;
			_questionNumber = 0;
			// The answer starts empty instead of null, so code reading it before a load gets an
			// empty string.
			_answer = string.Empty;
		}

		//**** used functions ****//
		// initializes an item from the database record with the given id
		public void InitWithID(int ID, SqliteConnection db)
		{
			_database = db;
			// Fields are assigned directly, so loading leaves the dirty flag untouched. If no row
			// matches the id, the old values remain.
			_greenlightChecklistQuestionID = ID;

			SqliteCommand readCommand = new SqliteCommand("SELECT ScreenPlayID,QuestionNumber,Answer FROM GreenlightChecklistQuestion WHERE GreenlightChecklistQuestionID = @GreenlightChecklistQuestionID", _database);
			readCommand.CommandType = CommandType.Text;
			readCommand.Parameters.Add("@GreenlightChecklistQuestionID", DbType.Int32);
			readCommand.Parameters["@GreenlightChecklistQuestionID"].Value = ID;

			try
			{
				SqliteDataReader r = readCommand.ExecuteReader();

				while(r.Read())
				{
					_screenplayID = Convert.ToInt32(r["ScreenplayID"]);
                    // Throws OverflowException if the stored number does not fit in a short. The
                    // exception is logged and then rethrown.
                    _questionNumber = Convert.ToInt16(r["QuestionNumber"]);
                    _answer = Convert.ToString(r["Answer"]);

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

		// Convenient function for creating a new GreenlightChecklistQuestion for the database 
		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;

            SqliteCommand c = new SqliteCommand("INSERT INTO GreenlightChecklistQuestion (ScreenplayID,QuestionNumber,Answer) " + 
				"VALUES (@ScreenplayID,@QuestionNumber,@Answer);SELECT last_insert_rowid() " +
                "FROM GreenlightChecklistQuestion", _database);
			AddParameters(ref c);

			// The object's id becomes the database-assigned rowid, replacing whatever id was set
			// before the insert.
			_greenlightChecklistQuestionID = Convert.ToInt32(c.ExecuteScalar());
			_dirty = false;
			c.Dispose();
		}

		// Updates the record in the database with the current values in this object
		public void Save()
		{
			// Returns without touching the database when nothing changed since the last load,
			// insert or save.
			if(!dirty) return; // nothing to save

			SqliteCommand c = new SqliteCommand();
			c.Connection = _database;

			try 
			{	
				string statement;
                statement = "UPDATE GreenlightChecklistQuestion SET ScreenplayID = @ScreenplayID, QuestionNumber = @QuestionNumber, " +
				             "Answer = @Answer WHERE GreenlightChecklistQuestionID = @GreenlightChecklistQuestionID";

				c.CommandText = statement;
				AddParameters(ref c);
				c.Parameters.Add("@GreenlightChecklistQuestionID", DbType.Int32);
				c.Parameters["@GreenlightChecklistQuestionID"].Value = _greenlightChecklistQuestionID;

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
                statement = "DELETE FROM GreenlightChecklistQuestion " +
					"WHERE GreenlightChecklistQuestionID = @GreenlightChecklistQuestionID";
				
				c.CommandText = statement;
				c.Parameters.Add("@GreenlightChecklistQuestionID", DbType.Int32);
				c.Parameters["@GreenlightChecklistQuestionID"].Value = _greenlightChecklistQuestionID;
				c.ExecuteNonQuery();

				// The object keeps its id and values after the row is gone, and can be inserted
				// again as a new record.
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
		/// These parameter names must match the placeholders in both the INSERT and the UPDATE
		/// statements.
		/// </summary>
		private void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@ScreenplayID", DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;

            command.Parameters.Add("@QuestionNumber", DbType.Int16);
            command.Parameters["@QuestionNumber"].Value = _questionNumber;

			command.Parameters.Add("@Answer", DbType.String);
			command.Parameters["@Answer"].Value = _answer;
		}
	}
}

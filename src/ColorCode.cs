/*
 * Maps one row of the ColorCode table to an object holding a screenplay id, a description and four
 * short color channel values. InitWithID or InsertIntoDatabase must run first, or the database
 * property be set, since they store the connection that Save and Delete later use. Each property
 * setter that changes a value raises the dirty flag, and loading, inserting, saving and deleting
 * clear it. Save therefore issues an UPDATE only when something changed since the last database
 * round trip, and AddParameters binds the shared column values for both the INSERT and the UPDATE.
 */
using System;
using Mono.Data.Sqlite;
using System.Data;

namespace RensaVan
{
	public class ColorCode
	{
		private bool _dirty; // flag used to check if anything has changed from the database
		/// <summary>
		/// Connection stored by InitWithID or InsertIntoDatabase; Save and Delete build their
		/// commands on it without opening it, so it must already be usable.
		/// </summary>
		private SqliteConnection _database;

		private int _colorCodeID;
		private int _screenplayID;
		private string _description;
		private short _redValue;
		private short _greenValue;
		private short _blueValue;
		private short _alphaValue;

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

		/// <summary>
		/// Changing the id also marks the object dirty, and Save then targets the row with the new
		/// id rather than the one it was loaded from.
		/// </summary>
		public int ColorCodeID
		{
			get { return _colorCodeID; }
			set 
			{
				// Assigning an equal value leaves the dirty flag untouched; each setter repeats
				// this check, and for Description the string comparison is by content.
				if(_colorCodeID == value)
					return;

				_dirty = true;
				_colorCodeID = value; 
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

		public string Description
		{
			get { return _description; }
			set 
			{
				if(_description == value)
					return;
				
				_dirty = true;
				_description = value; 
			}
		}

		public short RedValue
		{
			get { return _redValue; }
			set 
			{
				if(_redValue == value)
					return;
				
				_dirty = true;
				_redValue = value; 
			}
		}

		public short GreenValue
		{
			get { return _greenValue; }
			set 
			{
				if(_greenValue == value)
					return;
				
				_dirty = true;
				_greenValue = value; 
			}
		}

		public short BlueValue
		{
			get { return _blueValue; }
			set 
			{
				if(_blueValue == value)
					return;
				
				_dirty = true;
				_blueValue = value; 
			}
		}

		public short AlphaValue
		{
			get { return _alphaValue; }
			set 
			{
				if(_alphaValue == value)
					return;
				
				_dirty = true;
				_alphaValue = value; 
			}
		}

		// constructor
		public ColorCode()
		{
			// An id of 0 is what InsertIntoDatabase turns into NULL so the database picks the id;
			// a fresh object is not dirty, so Save does nothing until a property changes.
			_colorCodeID = 0;
			_screenplayID = 0;
			_description = "";
			_redValue = 0;
			_greenValue = 0;
			_blueValue =0;
			_alphaValue = 255;
		}

		//**** used functions ****//
		// initializes an item from the database record with the given id
		public void InitWithID(int ID, SqliteConnection db)
		{
			_database = db;
			_colorCodeID = ID;

			SqliteCommand readCommand = new SqliteCommand("SELECT ScreenplayID,Description,RedValue,GreenValue,BlueValue,AlphaValue " +
                                                                    "FROM ColorCode WHERE ColorCodeID = @ColorCodeID", _database);
			readCommand.CommandType = CommandType.Text;
			readCommand.Parameters.Add("@ColorCodeID", DbType.Int32);
			readCommand.Parameters["@ColorCodeID"].Value = ID;

			try
			{
				SqliteDataReader r = readCommand.ExecuteReader();

				// At most one row is expected for the id; if none matches, the fields keep their
				// earlier values and the dirty flag is not reset.
				while(r.Read())
				{
					_screenplayID = Convert.ToInt32(r["ScreenplayID"]);
					_description = Convert.ToString(r["Description"]);
					_redValue = Convert.ToInt16(r["RedValue"]);
					_greenValue = Convert.ToInt16(r["GreenValue"]);
					_blueValue = Convert.ToInt16(r["BlueValue"]);
					_alphaValue = Convert.ToInt16(r["AlphaValue"]);

					_dirty = false;
				}
				r.Close();
                r.Dispose();
			}
			catch(Exception e)
			{
				// The message goes to the console and the same exception is rethrown to the
				// caller.
				Console.Write(e.Message);
				throw;
			}
			finally
			{
				readCommand.Dispose();
			}
		}

		// Convenient function for creating a new ColorCode for the database 
		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;
			// The trailing SELECT yields last_insert_rowid() once per table row; ExecuteScalar
			// keeps only the first value, and every row carries the same id.
			SqliteCommand c = new SqliteCommand("INSERT INTO ColorCode (ColorCodeID,ScreenplayID,Description,RedValue,GreenValue,BlueValue,AlphaValue) " + 
				                                    "VALUES (NULLIF(@ColorCodeID,0),@ScreenplayID,@Description,@RedValue,@GreenValue,@BlueValue,@AlphaValue);SELECT last_insert_rowid() FROM ColorCode", _database);
			AddParameters(ref c);
			c.Parameters.Add("@ColorCodeID", DbType.Int32);
			c.Parameters["@ColorCodeID"].Value = _colorCodeID;

			// An id set earlier is kept; a new code (id 0) gets the next id from the database.
			// Either way the object then holds the stored id and is treated as saved.
			_colorCodeID = Convert.ToInt32(c.ExecuteScalar());
			_dirty = false;
			c.Dispose();
		}

		// Updates the record in the database with the current values in this object
		public void Save()
		{
			// Setting the public dirty property to true forces the UPDATE even when no property
			// changed.
			if(!dirty) return; // nothing to save

			SqliteCommand c = new SqliteCommand();
			c.Connection = _database;

			try 
			{	
				string statement;
				statement = @"UPDATE ColorCode SET ScreenplayID = @ScreenplayID," + 
                    "Description = @Description," + 
                    "RedValue = @RedValue," +
                    "GreenValue = @GreenValue," +
                    "BlueValue = @BlueValue," +
                    "AlphaValue = @AlphaValue" +
                    " WHERE ColorCodeID = @ColorCodeID";

				c.CommandText = statement;
				AddParameters(ref c);
				c.Parameters.Add("@ColorCodeID", DbType.Int32);
				c.Parameters["@ColorCodeID"].Value = _colorCodeID;

				c.ExecuteNonQuery();
				_dirty = false;
			}
			catch(SystemException)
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
				statement = "DELETE FROM ColorCode " +
					"WHERE ColorCodeID = @ColorCodeID";
				
				c.CommandText = statement;
				c.Parameters.Add("@ColorCodeID", DbType.Int32);
				c.Parameters["@ColorCodeID"].Value = _colorCodeID;
				c.ExecuteNonQuery();

				// With the flag cleared, a later Save skips the UPDATE unless a property is
				// changed first.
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

		private void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@ScreenplayID", DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;

			command.Parameters.Add("@Description", DbType.String);
			command.Parameters["@Description"].Value = _description;

			command.Parameters.Add("@RedValue", DbType.Int16);
			command.Parameters["@RedValue"].Value = _redValue;

			command.Parameters.Add("@GreenValue", DbType.Int16);
			command.Parameters["@GreenValue"].Value = _greenValue;

			command.Parameters.Add("@BlueValue", DbType.Int16);
			command.Parameters["@BlueValue"].Value = _blueValue;

			command.Parameters.Add("@AlphaValue", DbType.Int16);
			command.Parameters["@AlphaValue"].Value = _alphaValue;
		}
	}
}

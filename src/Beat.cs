/*
 * Maps one row of the SQLite Beat table onto an object. Change-checking setters raise a dirty
 * flag, and InitWithID or InsertIntoDatabase loads or creates the row, stores the connection and
 * leaves the object clean. Save writes the three data columns back only while dirty, and Save and
 * Delete both key on BeatID over that stored connection.
 */
using System;

using Mono.Data.Sqlite;
using System.Data;


namespace RensaVan
{
	public class Beat
	{
		bool _dirty;
		public bool dirty
		{
			get{ return _dirty; }
			set{ _dirty = value; }
		}
		SqliteConnection _database;
		public SqliteConnection database
		{
			get{return _database;}
			set{_database = value;}
		}
		
		int _beatID;
		public int BeatID
		{
			get { return _beatID; }
			set 
			{ 
				// Assigning an unchanged value returns early, so the object stays clean and Save
				// remains a no-op.
				if(_beatID == value)
					return;
				_dirty = true;
				_beatID = value; 
			}
		}
		
		int _screenplayID;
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

		short _beatNumber;
		public short BeatNumber
		{
			get { return _beatNumber; }
			set 
			{ 
				if(_beatNumber == value)
					return;
				_dirty = true;
				_beatNumber = value; 
			}
		}
		

		string _description;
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
		
		public Beat ()
		{
			_beatID = 0;
			_screenplayID = 0;
			_beatNumber = 0;
			_description = "";
		}
		
		/// <summary>
		/// Loads by BeatID, setting fields directly so the object stays clean. If no row matches,
		/// only BeatID changes; the other fields and the flag keep their values. Errors are printed
		/// and rethrown.
		/// </summary>
		public void InitWithID(int ID, SqliteConnection db)
		{
			_database = db;

			_beatID = ID;
			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT ScreenPlayID,BeatNumber,Description FROM Beat WHERE BeatID = " + ID.ToString(), _database);
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader r = cmd.ExecuteReader();
				
				while (r.Read())
				{
				    _screenplayID = Convert.ToInt32(r["ScreenplayID"]);
				    // Convert.ToInt16 throws OverflowException for a stored BeatNumber outside
				    // -32768..32767.
				    _beatNumber = Convert.ToInt16(r["BeatNumber"]);					
				    _description = Convert.ToString(r["Description"]);
					
					_dirty = false;
				}
				r.Close();
				r.Dispose();
			}
			catch(Exception ex)
			{
				Console.Write(ex.Message);
				throw;
			}
			finally
			{
				cmd.Dispose();
			}
		}
		
		/// <summary>
		/// Inserts the current values and replaces BeatID with the rowid SQLite assigned, read back
		/// through last_insert_rowid() in the same command.
		/// </summary>
		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;
			SqliteCommand cmd;			
			cmd = new SqliteCommand("INSERT INTO Beat (ScreenplayID,BeatNumber,Description) VALUES (@ScreenplayID,@BeatNumber,@Description);SELECT last_insert_rowid() FROM Beat", _database);

			AddParameters(ref cmd);
			
			_beatID = Convert.ToInt32(cmd.ExecuteScalar());
			_dirty = false;			
			
			cmd.Dispose();
		}
		
		/// <summary>
		/// The flag is cleared only after the UPDATE returns, so a failure leaves it set for
		/// another attempt.
		/// </summary>
		public void Save()
		{
			if (!dirty)
				return;
			
			SqliteCommand cmd;			
			cmd = new SqliteCommand();
			cmd.Connection = _database;

			try
			{
				string strSQL = "UPDATE Beat SET ScreenplayID = @ScreenplayID, BeatNumber = @BeatNumber, Description = @Description WHERE BeatID = " + _beatID;
				cmd.CommandText = strSQL;			
			
				AddParameters(ref cmd);
			
				cmd.ExecuteNonQuery();
		
				_dirty = false;				
			}
			catch
			{
			    throw;
			}
			finally
			{
				cmd.Dispose();
			}		
		}
		
		public void Delete()
		{
			SqliteCommand cmd;			
			cmd = new SqliteCommand();
			cmd.Connection = _database;
			
			try
			{
				string strSQL = "DELETE FROM Beat WHERE BeatID = " + _beatID;
				cmd.CommandText = strSQL;
	
				cmd.ExecuteNonQuery();
				
				_dirty = false;
			}
			catch
			{
			    throw;
			}
			finally
			{
				cmd.Dispose();	
			}			
		}
		
		/// <summary>
		/// Binds the three named parameters used by both the INSERT and the UPDATE; their names
		/// must match those placeholders.
		/// </summary>
		void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@ScreenplayID", DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;

			command.Parameters.Add("@BeatNumber", DbType.Int16);
			command.Parameters["@BeatNumber"].Value = _beatNumber;			
			
			command.Parameters.Add("@Description", DbType.String);
			command.Parameters["@Description"].Value = _description;			
		}		
	}
}

/*
 * Keeps one scene payoff row in memory and moves it to and from the ScenePayoff table of an SQLite
 * connection, with a comparer that orders payoffs. InitWithID loads the row and also looks up the
 * SceneSetup row that points back at this payoff. Property setters raise the dirty flag only on a
 * real change, and Save writes only while that flag is up. InitWithID and both insert methods
 * store the connection on the object, so Save and Delete need one of them first, or the database
 * property set. The comparer reads SceneCard rows through that stored connection.
 */
namespace RensaVan
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	using Mono.Data.Sqlite;

	//
	// This class contains all the information there is to know about a scene payoff
	//
	public class ScenePayoff
	{
		/// <summary>
		/// True while a persisted field differs from what was last loaded or written; Save does
		/// nothing while it is false.
		/// </summary>
		private bool 					_dirty;
		
		private SqliteConnection 		_database;
		
		/// <summary>
		/// Row key: 0 until InitWithID, an insert or the setter gives it a value.
		/// </summary>
		private int						_scenePayoffID;
		private int						_sceneCardID;
		private string					_description;
		/// <summary>
		/// Read from the SceneSetup table, not from the ScenePayoff row, so Save and the inserts
		/// never write it.
		/// </summary>
		private int						_sceneSetupID;
		
		//---------------------
		// Dirty flag property
		//---------------------
		public bool dirty
		{
			set
			{
				_dirty = value;
			}
			get
			{
				return _dirty;
			}
		}

		//-------------------------
		// Database Access property
		//-------------------------
		public SqliteConnection database
		{
			set
			{
				_database = value;
			}
			get
			{
				return _database;
			}
		}

		//-----------------------
		// Payoff ID Access Property
		//-----------------------
		public int ScenePayoffID
		{
			set
			{
				// Assigning the current value leaves the dirty flag alone, so a redundant
				// assignment does not trigger an UPDATE.
				if (_scenePayoffID == value)
				return;
				
				_dirty = true;
				_scenePayoffID = value;
			}
			get
			{
				return _scenePayoffID;
			}
		}
		
		//---------------
		// SceneCard ID Access Property
		//---------------
		public int SceneCardID
		{
			set
			{
				if (_sceneCardID == value)
				return;
				
				_dirty = true;
				_sceneCardID = value;
			}
			get
			{
				return _sceneCardID;
			}
		}

		//----------------
		// Description Access Property
		//----------------
		public string Description
		{
			set
			{
				if (_description == value)
				return;
				
				_dirty = true;
				_description = value;
			}
			get
			{
				return _description;
			}
		}

		//---------------
		// Scene Setup ID Access Property
		//---------------
		public int SceneSetupID
		{
			set
			{
				// Unlike the other ID setters this does not raise the dirty flag, since no write
				// path stores this value.
				_sceneSetupID = value;
			}
			get
			{
				return _sceneSetupID;
			}
		}

		public ScenePayoff()
		{
			_scenePayoffID	= 0;
			_sceneCardID = 0;
			_description = string.Empty;
			_sceneSetupID = 0;
		}

		public void InitWithID(int ID, SqliteConnection db)
		{	
			_database 	= db; 
			_scenePayoffID  = ID;

			// The int is appended as text, so ID 7 gives "WHERE ScenePayoffID = 7".
			SqliteCommand cmd = new SqliteCommand("SELECT SceneCardID,ScenePayoff FROM ScenePayoff WHERE ScenePayoffID = " + ID.ToString() , _database);
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader myReader = cmd.ExecuteReader();
				// With no matching row the loop never runs: the card ID and description keep their
				// earlier values and the dirty flag is not cleared. With several rows, the last
				// one read wins.
				while(myReader.Read())
				{
					_sceneCardID = Convert.ToInt32(myReader["SceneCardID"]);
					_description = Convert.ToString(myReader["ScenePayoff"]);
					_dirty = false;
				}
				myReader.Close(); 
				myReader.Dispose();
			}
			catch (Exception ep)  
			{
				// The message is printed and the same exception rethrown, so the caller still sees
				// the failure, while finally disposes the command either way.
				System.Console.Write(ep.Message);
				throw;
			}
			finally   
			{
				// Free up resources by calling Dispose
				cmd.Dispose();
			}
			
			// Finds the setup whose ScenePayoffID is this payoff. If several match, the last one
			// read is kept. If none match, _sceneSetupID keeps its old value, which is 0 on a
			// fresh object.
			cmd = new SqliteCommand("SELECT SceneSetupID FROM SceneSetup WHERE ScenePayoffID = " + ID.ToString() , _database);
			try
			{
				SqliteDataReader myReader = cmd.ExecuteReader();
				while(myReader.Read())
				{
					_sceneSetupID = Convert.ToInt32(myReader["SceneSetupID"]);
				}
				myReader.Close(); 
				myReader.Dispose();
			}
			catch (Exception eSetup)  
			{
				System.Console.Write(eSetup.Message);
				throw;
			}
			finally   
			{
				// Free up resources by calling Dispose
				cmd.Dispose();
			}
		}

		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database 	= db; 
			// The INSERT returns no rows, so ExecuteScalar yields the value from the SELECT. That
			// value is the rowid SQLite just assigned, repeated once per table row, and the first
			// copy is taken.
			SqliteCommand myCommand = new SqliteCommand("INSERT INTO ScenePayoff (SceneCardID,ScenePayoff) VALUES (@SceneCardID,@ScenePayoff);SELECT last_insert_rowid() from ScenePayoff", _database);
			AddParameters(ref myCommand);

			// Initialize the _scenetableID with the last_insert_rowid
			_scenePayoffID = Convert.ToInt32(myCommand.ExecuteScalar());
			// The object now matches its new row, so a following Save is skipped.
			_dirty = false;
			myCommand.Dispose();
		}
		
		// ---------------------------
		// Inserts the ScenePayoff into the database with a specific ID
		// ---------------------------
		//
		public void InsertIntoDatabaseWithID(int payoffID, SqliteConnection db)
		{
			_database = db; 
			_scenePayoffID = payoffID;

			// The key comes from the caller rather than from SQLite. This suits recreating a row
			// under a known ID.
			SqliteCommand myCommand = new SqliteCommand("INSERT INTO ScenePayoff (ScenePayoffID,SceneCardID,ScenePayoff) VALUES (" + payoffID.ToString() + ",@SceneCardID,@ScenePayoff)", _database);
			AddParameters(ref myCommand);
			myCommand.ExecuteNonQuery();

			_dirty = false;
			myCommand.Dispose();
		}

		// ---------------------------
		// This function saves the Payoff info into its entry in the SQL database
		// ---------------------------
		public void Save()
		{
			if (dirty == false)
				return;

			SqliteCommand myCommand = new SqliteCommand();
			myCommand.Connection	= _database;

			try
			{
				// The WHERE clause uses the current _scenePayoffID, so changing that ID through
				// its setter makes Save target the row with the new ID.
				string sql =  	"UPDATE ScenePayoff"
						+ " SET SceneCardID = @SceneCardID"
						+ ",ScenePayoff = @ScenePayoff"
						+ " WHERE ScenePayoffID = " + _scenePayoffID.ToString();
				
				myCommand.CommandText = sql;
				AddParameters(ref myCommand);
				myCommand.ExecuteNonQuery();
				_dirty = false;
			}
			catch
			{
				throw;
			}
		}

		//// ---------------------------------------------------
		//// This function deletes the Payoff info in its SQL entry
		//// ---------------------------------------------------
		public void Delete()
		{
			SqliteCommand myCommand = new SqliteCommand();
			myCommand.Connection	= _database;
			try
			{	
				// Runs whether or not the object is dirty, and touches only this table; SceneSetup
				// rows that point at this payoff are left as they are.
				string sql =  "DELETE FROM ScenePayoff WHERE ScenePayoffID = " + _scenePayoffID.ToString();
				myCommand.CommandText = sql;
				myCommand.ExecuteNonQuery();
				_dirty = false;
			}
			catch
			{
				throw;
			}
			finally    
			{
				// Free up resources by calling Dispose
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// The parameter names must match the @ placeholders in the INSERT and UPDATE texts. Every
		/// caller passes a freshly built command, so no name is added twice.
		/// </summary>
		private void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@SceneCardID", DbType.Int32); 	
			command.Parameters["@SceneCardID"].Value = _sceneCardID;
			command.Parameters.Add("@ScenePayoff", DbType.String); 	
			command.Parameters["@ScenePayoff"].Value = _description;
		}
		
		//----------------------------
		// Copy the desired members over
		public void Copy (ref ScenePayoff CopyToScenePayoff)
		{
			// Goes through the setters, so the target turns dirty only where a value differs; IDs
			// are not copied, so the target keeps its own row.
			CopyToScenePayoff.SceneCardID = _sceneCardID;
			CopyToScenePayoff.Description = _description;
		}	
	}
	
	//----------------------------------------------------------------
	//
	// Sorted by Scene Card or by ScenePayoff description
	//
	//----------------------------------------------------------------
	public class SortScenePayoffsBySceneCardID : IComparer<ScenePayoff>
	{
		/// <summary>
		/// Payoffs with card 0 come before those with a card, and payoffs on the same card are
		/// ordered by description. For different cards, both SceneCard rows are loaded and ordered
		/// by SortOrder, with ties broken by description. Example: card 3 with SortOrder 5 against
		/// card 8 with SortOrder 2 returns 1, so card 3's payoff sorts later. Each such comparison
		/// costs two database reads.
		/// </summary>
		public int Compare (ScenePayoff myScenePayoff, ScenePayoff inScenePayoff)
		{
			// Is the scene just list by Scene Card
			if (myScenePayoff.SceneCardID > 0 && inScenePayoff.SceneCardID == 0)
				return 1;
			else if (myScenePayoff.SceneCardID == 0 && inScenePayoff.SceneCardID > 0)
				return -1;
			else if (myScenePayoff.SceneCardID == inScenePayoff.SceneCardID)
				return myScenePayoff.Description.CompareTo(inScenePayoff.Description);

			// If different scenes find out their seuqence order
			SceneCard myCard = new SceneCard();
			// Both cards are read through the second payoff's connection, so it must be set.
			myCard.InitWithID(myScenePayoff.SceneCardID,inScenePayoff.database);
			
			SceneCard inCard = new SceneCard();
			inCard.InitWithID(inScenePayoff.SceneCardID,inScenePayoff.database);
			
			if (myCard.SortOrder == inCard.SortOrder)
				return myScenePayoff.Description.CompareTo(inScenePayoff.Description);
			else if (myCard.SortOrder > inCard.SortOrder)
				return 1;
			else
				return -1;
		}
	}
}

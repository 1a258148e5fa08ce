/*
 * Keeps one scene setup row in memory and syncs it with the SceneSetup table; a setup belongs to a
 * scene card and carries a ScenePayoffID linking it to a payoff. InitWithID loads the row, setters
 * raise the dirty flag only on a real change, and Save issues an UPDATE only while that flag is
 * up. InsertIntoDatabase and InsertIntoDatabaseWithID create the row, and Delete removes it. These
 * methods use the connection that InitWithID or an insert stored, so one of those, or the database
 * property, must come before Save or Delete. The comparer orders setups by their cards' SortOrder,
 * loading cards from the database.
 */
namespace RensaVan
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	using Mono.Data.Sqlite;

	//
	// This class contains all the information there is to know about a scene setup
	//
	public class SceneSetup
	{
		/// <summary>
		/// True while a persisted field differs from the stored row; Save skips the database while
		/// it is false.
		/// </summary>
		private bool 					_dirty;
		
		private SqliteConnection 		_database;
		
		private int						_sceneSetupID;
		private int						_sceneCardID;
		private string					_description;
		/// <summary>
		/// Persisted with the setup row; ScenePayoff.InitWithID searches this column to find a
		/// payoff's setup.
		/// </summary>
		private int						_scenePayoffID;
		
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
		// Setup ID Access Property
		//-----------------------
		public int SceneSetupID
		{
			set
			{
				// Assigning the current value leaves the dirty flag alone, so a redundant
				// assignment does not trigger an UPDATE.
				if (_sceneSetupID == value)
				return;
				
				_dirty = true;
				_sceneSetupID = value;
			}
			get
			{
				return _sceneSetupID;
			}
		}
		
		//-----------------------
		// SceneCard ID Access Property
		//-----------------------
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

		//-----------------------
		// Description Access Property
		//-----------------------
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

		//-----------------------
		// Payoff ID Access Property
		//-----------------------
		public int ScenePayoffID
		{
			set
			{
				// Unlike ScenePayoff.SceneSetupID, this setter raises the dirty flag, because Save
				// writes this column.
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

		public SceneSetup()
		{
			_sceneSetupID	= 0;
			_sceneCardID = 0;
			_description = string.Empty;
			_scenePayoffID = 0;
		}

		public void InitWithID(int ID, SqliteConnection db)
		{	
			_database 	= db; 
			_sceneSetupID  = ID;

			// The int is appended as text, so ID 12 gives "WHERE SceneSetupID = 12".
			SqliteCommand cmd = new SqliteCommand("SELECT SceneCardID,SceneSetup,ScenePayoffID FROM SceneSetup WHERE SceneSetupID = " + ID.ToString() , _database);
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader myReader = cmd.ExecuteReader();
				// With no matching row the fields keep their earlier values and dirty stays as it
				// was. With several rows, the last one read wins.
				while(myReader.Read())
				{
					_sceneCardID = Convert.ToInt32(myReader["sceneCardID"]);
					_description = Convert.ToString(myReader["SceneSetup"]);
					_scenePayoffID = Convert.ToInt32(myReader["ScenePayoffID"]);
					_dirty = false;
				}
				myReader.Close(); 
				myReader.Dispose();
			}
			catch (Exception ep)  
			{
				// Prints and rethrows the same exception; finally still disposes the command.
				System.Console.Write(ep.Message);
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
			// The INSERT returns no rows, so ExecuteScalar returns the rowid from the SELECT,
			// which repeats it once per table row, and the first copy is taken.
			SqliteCommand myCommand = new SqliteCommand("INSERT INTO SceneSetup (SceneCardID,SceneSetup,ScenePayoffID) VALUES (@SceneCardID,@SceneSetup,@ScenePayoffID);SELECT last_insert_rowid() from SceneSetup", _database);
			AddParameters(ref myCommand);

			// Initialize the _scenetableID with the last_insert_rowid
			_sceneSetupID = Convert.ToInt32(myCommand.ExecuteScalar());
			// The fields now match the new row, so a following Save is skipped.
			_dirty = false;
			myCommand.Dispose();
		}
		
		public void InsertIntoDatabaseWithID(int setupID, SqliteConnection db)
		{
			_database 			= db; 
			// The key is taken from the caller. ExecuteNonQuery runs the command, so the key set
			// here is what the object keeps.
			_sceneSetupID		=	setupID; 

			SqliteCommand myCommand = new SqliteCommand("INSERT INTO SceneSetup (SceneSetupID,SceneCardID,SceneSetup,ScenePayoffID) VALUES (" + setupID.ToString() + ",@SceneCardID,@SceneSetup,@ScenePayoffID);SELECT last_insert_rowid() from SceneSetup", _database);
			AddParameters(ref myCommand);
			myCommand.ExecuteNonQuery();

			_dirty = false;
			myCommand.Dispose();
		}
		// ---------------------------
		// This function saves the Setup info into its entry in the SQL database
		// ---------------------------
		public void Save()
		{
			// Returns before building a command when nothing changed.
			if (dirty == false)
				return;

			SqliteCommand myCommand = new SqliteCommand();
			myCommand.Connection	= _database;

			try
			{
				// The WHERE clause uses the current _sceneSetupID, so a changed ID sends the
				// UPDATE to that row.
				string sql =  	"UPDATE SceneSetup"
						+ " SET SceneCardID = @SceneCardID"
						+ ",SceneSetup = @SceneSetup"
						+ ",ScenePayoffID = @ScenePayoffID"
						+ " WHERE SceneSetupID = " + _sceneSetupID.ToString();
				
				myCommand.CommandText = sql;
				AddParameters(ref myCommand);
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

		//// ---------------------------------------------------
		//// This function deletes the Setup info in its SQL entry
		//// ---------------------------------------------------
		public void Delete()
		{
			SqliteCommand myCommand = new SqliteCommand();
			myCommand.Connection	= _database;
			try
			{	
				// Runs regardless of the dirty flag, and removes only the setup row; the linked
				// payoff row stays.
				string sql =  "DELETE FROM SceneSetup WHERE SceneSetupID = " + _sceneSetupID.ToString();
				myCommand.CommandText = sql;
				myCommand.ExecuteNonQuery();
				// Cleared so a later Save does not send an UPDATE for the removed row.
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
		/// The parameter names match the placeholders in the INSERT and UPDATE texts. Each caller
		/// builds a new command, so no name is bound twice.
		/// </summary>
		private void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@SceneCardID", DbType.Int32); 	
			command.Parameters["@SceneCardID"].Value = _sceneCardID;
			command.Parameters.Add("@SceneSetup", DbType.String); 	
			command.Parameters["@SceneSetup"].Value = _description;
			command.Parameters.Add("@ScenePayoffID", DbType.Int16); 	
			command.Parameters["@ScenePayoffID"].Value = _scenePayoffID;
		}
		
		public void Copy (ref SceneSetup CopyToSceneSetup)
		{
			// Goes through the setters, so the target's dirty flag rises only where a value
			// differs. SceneSetupID is not copied, so the target keeps its own row.
			CopyToSceneSetup.SceneCardID = _sceneCardID;
			CopyToSceneSetup.Description = _description;
			CopyToSceneSetup.ScenePayoffID = _scenePayoffID;
		}			
	}
	
	//----------------------------------------------------------------
	//
	// Sorted by Scene Card or by SceneSetup description
	//
	//----------------------------------------------------------------
	public class SortSceneSetupsBySceneCardID : IComparer<SceneSetup>
	{
		/// <summary>
		/// Setups with card 0 sort first, and those on the same card sort by description. Different
		/// cards are ordered by SortOrder, ties by description. Example: card 4 with SortOrder 1
		/// against card 9 with SortOrder 6 returns -1, so card 4's setup sorts earlier.
		/// </summary>
		public int Compare (SceneSetup mySceneSetup, SceneSetup inSceneSetup)
		{
			// Is the scene just list by Scene Card
			if (mySceneSetup.SceneCardID > 0 && inSceneSetup.SceneCardID == 0)
				return 1;
			else if (mySceneSetup.SceneCardID == 0 && inSceneSetup.SceneCardID > 0)
				return -1;
			else if (mySceneSetup.SceneCardID == inSceneSetup.SceneCardID)
				return mySceneSetup.Description.CompareTo(inSceneSetup.Description);

			// If different scenes find out their seuqence order
			SceneCard myCard = new SceneCard();
			// Both cards are read through the first setup's connection.
			myCard.InitWithID(mySceneSetup.SceneCardID,mySceneSetup.database);
			
			SceneCard inCard = new SceneCard();
			inCard.InitWithID(inSceneSetup.SceneCardID,mySceneSetup.database);
			
			if (myCard.SortOrder == inCard.SortOrder)
				return mySceneSetup.Description.CompareTo(inSceneSetup.Description);
			else if (myCard.SortOrder > inCard.SortOrder)
				return 1;
			else
				return -1;
		}
	}
}

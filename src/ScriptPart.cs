using System;
using Mono.Data.Sqlite;

namespace RensaVan
{
	/// <summary>
	/// One row of the ScriptPart table, with the same dirty tracking and reuse of the stored
	/// connection as ScriptElement.
	/// </summary>
	public class ScriptPart
	{									
		private bool		_dirty;
		private SqliteConnection	_database;

		private int		_scriptPartID;
		private int		_sceneCardID;
		private short		_sortOrder;
		private int		_elementTypeID;
		private string		_scriptText;
		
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
		
		//	AutomaticProperty GetSet for data column ScriptPartID
		public int ScriptPartID
		{
			get
			{return _scriptPartID;}
			set
			{
				// An unchanged value returns early, so dirty means at least one column really
				// differs from what was last loaded or saved.
				if(_scriptPartID == value)
				{return;}
				
				_dirty = true;
				_scriptPartID = value;
			}
		}

		//	AutomaticProperty GetSet for data column SceneCardID
		public int SceneCardID
		{
			get
			{return _sceneCardID;}
			set
			{
				if(_sceneCardID == value)
				{return;}
				
				_dirty = true;
				_sceneCardID = value;
			}
		}

		//	AutomaticProperty GetSet for data column SortOrder
		public short SortOrder
		{
			get
			{return _sortOrder;}
			set
			{
				if(_sortOrder == value)
				{return;}
				
				_dirty = true;
				_sortOrder = value;
			}
		}

		//	AutomaticProperty GetSet for data column ElementTypeID
		public int ElementTypeID
		{
			get
			{return _elementTypeID;}
			set
			{
				if(_elementTypeID == value)
				{return;}
				
				_dirty = true;
				_elementTypeID = value;
			}
		}

		//	AutomaticProperty GetSet for data column ScriptText
		public string ScriptText
		{
			get
			{return _scriptText;}
			set
			{
				if(_scriptText == value)
				{return;}
				
				_dirty = true;
				_scriptText = value;
			}
		}
		
		//	Constructor
		public ScriptPart()
		{
			_scriptPartID = 0;
			_sceneCardID = 0;
			_sortOrder = 0;
			_elementTypeID = 0;
			_scriptText = string.Empty;
		}
		
		//	Public
		public void InitWithID(int ID,SqliteConnection db)
		{
			// Set directly so the load does not raise dirty. If no row matches, the other fields
			// keep their prior values.
			_database = db;
			_scriptPartID = ID;
			
			SqliteCommand sqlCommand = new SqliteCommand("SELECT SceneCardID,SortOrder,ElementTypeID,ScriptText FROM ScriptPart WHERE ScriptPartID = " + ID.ToString(),_database);
			sqlCommand.CommandType = System.Data.CommandType.Text;
			
			try
			{
				SqliteDataReader reader;
				reader = sqlCommand.ExecuteReader();
				
 				while(reader.Read())
 				{
					_sceneCardID = Convert.ToInt32(reader["SceneCardID"]);
					// SortOrder is a short, so a stored value outside -32768..32767, such as
					// 40000, makes Convert.ToInt16 throw an OverflowException.
					_sortOrder = Convert.ToInt16(reader["SortOrder"]);
					_elementTypeID = Convert.ToInt32(reader["ElementTypeID"]);
					// A NULL ScriptText becomes an empty string, but a NULL in any numeric column
					// throws.
					_scriptText = Convert.ToString(reader["ScriptText"]);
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
			
			// The rowid is read back in the same command. Each table row gives the same value and
			// ExecuteScalar takes the first.
			SqliteCommand sqlCommand = new SqliteCommand("INSERT INTO ScriptPart (SceneCardID,SortOrder,ElementTypeID,ScriptText) VALUES (@SceneCardID,@SortOrder,@ElementTypeID,@ScriptText);SELECT last_insert_rowid() from ScriptPart",_database);
			AddParameters(ref sqlCommand);
			// The new ID goes to the field, not the property, so the insert leaves the object
			// clean.
			_scriptPartID = Convert.ToInt32(sqlCommand.ExecuteScalar());
 			_dirty = false;
 			
 			sqlCommand.Dispose();
		}
		
		//	Public
		//	This method is responsible for saving a record to the database
		public void Save()
		{
			if(dirty == false)
				return;
            	
           	SqliteCommand sqlCommand = new SqliteCommand();
			sqlCommand.Connection = _database;
           	
			try
			{
				string sqlString = "UPDATE ScriptPart SET SceneCardID = @SceneCardID,SortOrder = @SortOrder,ElementTypeID = @ElementTypeID,ScriptText = @ScriptText WHERE ScriptPartID = " + _scriptPartID;
				sqlCommand.CommandText = sqlString;
				
				AddParameters(ref sqlCommand);         		

				sqlCommand.ExecuteNonQuery();
				// Reached only if ExecuteNonQuery did not throw. An ID with no matching row
				// updates nothing but still clears dirty.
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
				string sqlString = "DELETE FROM ScriptPart WHERE ScriptPartID = " + _scriptPartID.ToString();
				sqlCommand.CommandText = sqlString;
				sqlCommand.ExecuteNonQuery();
				// The object keeps its ID and text after the row is gone.
				_dirty = false;	
			}
			catch
			{
				throw;
			}
		}
		
		//	Private
		//	This method is responsible for setting all of the parameters for the Command object when inserting or updating the record.
		private void AddParameters(ref SqliteCommand command)
		{

			// SortOrder is sent as Int16 to match the short field. Save and InsertIntoDatabase
			// both depend on these exact parameter names.
			command.Parameters.Add("@SceneCardID",System.Data.DbType.Int32);
			command.Parameters["@SceneCardID"].Value = _sceneCardID;
			command.Parameters.Add("@SortOrder",System.Data.DbType.Int16);
			command.Parameters["@SortOrder"].Value = _sortOrder;
			command.Parameters.Add("@ElementTypeID",System.Data.DbType.Int32);
			command.Parameters["@ElementTypeID"].Value = _elementTypeID;
			command.Parameters.Add("@ScriptText",System.Data.DbType.String);
			command.Parameters["@ScriptText"].Value = _scriptText;
		}
	}
}

using System;
using Mono.Data.Sqlite;

namespace RensaVan
{
	/// <summary>
	/// One row of the ScriptElement table. The dirty flag marks changes not yet written. Save and
	/// Delete reuse the connection given to InitWithID or InsertIntoDatabase.
	/// </summary>
	public class ScriptElement
	{									
		private bool		_dirty;
		private SqliteConnection	_database;

		private int		_scriptElementID;
		private string		_elementType;
		private float		_leftIndent;
		private float		_rightIndent;
		private string		_alignment;
		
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
		
		//	AutomaticProperty GetSet for data column ScriptElementID
		public int ScriptElementID
		{
			get
			{return _scriptElementID;}
			set
			{
				// Assigning the current value returns early, so only a real change sets dirty and
				// lets Save skip objects that have not changed.
				if(_scriptElementID == value)
				{return;}
				
				_dirty = true;
				_scriptElementID = value;
			}
		}

		//	AutomaticProperty GetSet for data column ElementType
		public string ElementType
		{
			get
			{return _elementType;}
			set
			{
				if(_elementType == value)
				{return;}
				
				_dirty = true;
				_elementType = value;
			}
		}

		//	AutomaticProperty GetSet for data column LeftIndent
		public float LeftIndent
		{
			get
			{return _leftIndent;}
			set
			{
				if(_leftIndent == value)
				{return;}
				
				_dirty = true;
				_leftIndent = value;
			}
		}

		//	AutomaticProperty GetSet for data column RightIndent
		public float RightIndent
		{
			get
			{return _rightIndent;}
			set
			{
				if(_rightIndent == value)
				{return;}
				
				_dirty = true;
				_rightIndent = value;
			}
		}

		//	AutomaticProperty GetSet for data column Alignment
		public string Alignment
		{
			get
			{return _alignment;}
			set
			{
				if(_alignment == value)
				{return;}
				
				_dirty = true;
				_alignment = value;
			}
		}
		
		//	Constructor
		public ScriptElement()
		{
			_scriptElementID = 0;
			_elementType = string.Empty;
			_leftIndent = 0.0f;
			_rightIndent = 0.0f;
			_alignment = string.Empty;
		}
		
		//	Public
		public void InitWithID(int ID,SqliteConnection db)
		{
			// Fields are set directly instead of through the properties, so loading never marks
			// the object dirty.
			_database = db;
			_scriptElementID = ID;
			
			SqliteCommand sqlCommand = new SqliteCommand("SELECT ElementType,LeftIndent,RightIndent,Alignment FROM ScriptElement WHERE ScriptElementID = " + ID.ToString(),_database);
			sqlCommand.CommandType = System.Data.CommandType.Text;
			
			try
			{
				SqliteDataReader reader;
				reader = sqlCommand.ExecuteReader();
				
 				// If no row has this ID the loop body never runs: the fields keep their previous
 				// values and dirty is left unchanged.
 				while(reader.Read())
 				{
					// Convert.ToString turns a NULL column into an empty string, but a NULL indent
					// makes Convert.ToSingle throw.
					_elementType = Convert.ToString(reader["ElementType"]);
					_leftIndent = Convert.ToSingle(reader["LeftIndent"]);
					_rightIndent = Convert.ToSingle(reader["RightIndent"]);
					_alignment = Convert.ToString(reader["Alignment"]);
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
			
			// The SELECT returns one row per table row, each holding the new rowid. ExecuteScalar
			// reads only the first, so with 3 rows after the insert it still yields one ID.
			SqliteCommand sqlCommand = new SqliteCommand("INSERT INTO ScriptElement (ElementType,LeftIndent,RightIndent,Alignment) VALUES (@ElementType,@LeftIndent,@RightIndent,@Alignment);SELECT last_insert_rowid() from ScriptElement",_database);
			AddParameters(ref sqlCommand);
			_scriptElementID = Convert.ToInt32(sqlCommand.ExecuteScalar());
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
				string sqlString = "UPDATE ScriptElement SET ElementType = @ElementType,LeftIndent = @LeftIndent,RightIndent = @RightIndent,Alignment = @Alignment WHERE ScriptElementID = " + _scriptElementID.ToString();
				sqlCommand.CommandText = sqlString;
				
				AddParameters(ref sqlCommand);         		

				sqlCommand.ExecuteNonQuery();
				// This is cleared only after the update succeeds. If the update throws, dirty
				// stays true and a later Save writes again.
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
				// The ID and field values stay in memory. Because dirty is cleared, Save does
				// nothing afterwards until a property changes.
				string sqlString = "DELETE FROM ScriptElement WHERE ScriptElementID = " + _scriptElementID.ToString();
				sqlCommand.CommandText = sqlString;
				sqlCommand.ExecuteNonQuery();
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

			// The ID is not a parameter: the INSERT lets SQLite assign it and the UPDATE puts it
			// in the WHERE clause. These names must match the placeholders in both statements.
			command.Parameters.Add("@ElementType",System.Data.DbType.String);
			command.Parameters["@ElementType"].Value = _elementType;
			command.Parameters.Add("@LeftIndent",System.Data.DbType.Single);
			command.Parameters["@LeftIndent"].Value = _leftIndent;
			command.Parameters.Add("@RightIndent",System.Data.DbType.Single);
			command.Parameters["@RightIndent"].Value = _rightIndent;
			command.Parameters.Add("@Alignment",System.Data.DbType.String);
			command.Parameters["@Alignment"].Value = _alignment;
		}
	}
}

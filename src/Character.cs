/*
 * Maps rows of the Character and CharacterObject tables in a SQLite database to in-memory objects.
 * Each class follows the same lifecycle. InitWithID loads an existing row, InsertIntoDatabase
 * writes a new row and takes back its generated ID, Save writes an UPDATE only when the dirty flag
 * is set, and Delete removes the row. Property setters raise the dirty flag only on a real change,
 * while loads and writes clear it. A connection must first be given through InitWithID,
 * InsertIntoDatabase or the database property before Save, Delete, LoadCharacterObjects or
 * CharacterImageObject can run. SortCharactersByName orders characters by name without regard to
 * case.
 */
using System;
using Mono.Data.Sqlite;
using System.Collections.Generic;

namespace RensaVan
{
	// classes used to store individual characters.
	public class Character
	{
		//the Dirty flag tells the program whether any of the data have been changed since the last save 
		private bool _dirty;
		/// <summary>
		/// The setter assigns without comparing, so a caller can force the flag to true to make
		/// Save write, or to false to make Save skip pending changes.
		/// </summary>
		public bool dirty { get { return _dirty; } set { _dirty = value; } }

		//points to our live SQLite database 
		private SqliteConnection _database;
		/// <summary>
		/// Every query in the class runs on this connection; it stays null until InitWithID,
		/// InsertIntoDatabase or this setter assigns it.
		/// </summary>
		public SqliteConnection database { get { return _database; } set { _database = value; } }

		private Int32 _characterID;
		/// <summary>
		/// Each setter compares before assigning, so writing the current value (for example
		/// CharacterName = "Ann" when it is already "Ann") leaves dirty untouched. Changing
		/// CharacterID also retargets Save and Delete, whose WHERE clauses use _characterID.
		/// </summary>
		public Int32 CharacterID { get { return _characterID; } set { if (_characterID == value) return; _dirty = true; _characterID = value; } }

		//The ScreenplayID variable is an index into the part of the database that stores screenplays
		private Int32 _screenplayID;
		/// <summary>
		/// Written by both the INSERT and the UPDATE through AddParameters, alongside the text
		/// fields below.
		/// </summary>
		public Int32 ScreenplayID { get { return _screenplayID; } set { if (_screenplayID == value) return; _dirty = true; _screenplayID = value; } }

		private string _characterName;
		public string CharacterName { get { return _characterName; } set { if (_characterName == value) return; _dirty = true; _characterName = value; } }

		private string _age;
		public string Age { get { return _age; } set { if (_age == value) return; _dirty = true; _age = value; } }

		private string _gender;
		public string Gender { get { return _gender; } set { if (_gender == value) return; _dirty = true; _gender = value; } }

		/// <summary>
		/// Maps Gender to a number: "" or "U" gives 0, "F" gives 1, "M" gives 2. Any other value,
		/// including lowercase "f" (string == is case-sensitive) or null, falls through to 0.
		/// </summary>
		public int GenderIndex
		{
			get
			{
				if (Gender == "" || Gender == "U")
					return 0;
				else if (Gender == "F")
					return 1;
				else if (Gender == "M")
					return 2;
				return 0;
			}
		}


		private string _description;
		public string Description { get { return _description; } set { if (_description == value) return; _dirty = true; _description = value; } }

		private string _wants;
		public string Wants { get { return _wants; } set { if (_wants == value) return; _dirty = true; _wants = value; } }

		private string _needs;
		public string Needs { get { return _needs; } set { if (_needs == value) return; _dirty = true; _needs = value; } }

		private string _notes;
		public string Notes { get { return _notes; } set { if (_notes == value) return; _dirty = true; _notes = value; } }

		private string _needsFixing1;
		/// <summary>
		/// The six NeedsFixing properties each pair with a matching Notes property, and every one
		/// maps to a column of the same name in the Character table.
		/// </summary>
		public string NeedsFixing1 { get { return _needsFixing1; } set { if (_needsFixing1 == value) return; _dirty = true; _needsFixing1 = value; } }

		private string _needsFixing1Notes;
		public string NeedsFixing1Notes { get { return _needsFixing1Notes; } set { if (_needsFixing1Notes == value) return; _dirty = true; _needsFixing1Notes = value; } }

		private string _needsFixing2;
		public string NeedsFixing2 { get { return _needsFixing2; } set { if (_needsFixing2 == value) return; _dirty = true; _needsFixing2 = value; } }

		private string _needsFixing2Notes;
		public string NeedsFixing2Notes { get { return _needsFixing2Notes; } set { if (_needsFixing2Notes == value) return; _dirty = true; _needsFixing2Notes = value; } }

		private string _needsFixing3;
		public string NeedsFixing3 { get { return _needsFixing3; } set { if (_needsFixing3 == value) return; _dirty = true; _needsFixing3 = value; } }

		private string _needsFixing3Notes;
		public string NeedsFixing3Notes { get { return _needsFixing3Notes; } set { if (_needsFixing3Notes == value) return; _dirty = true; _needsFixing3Notes = value; } }

		private string _needsFixing4;
		public string NeedsFixing4 { get { return _needsFixing4; } set { if (_needsFixing4 == value) return; _dirty = true; _needsFixing4 = value; } }

		private string _needsFixing4Notes;
		public string NeedsFixing4Notes { get { return _needsFixing4Notes; } set { if (_needsFixing4Notes == value) return; _dirty = true; _needsFixing4Notes = value; } }

		private string _needsFixing5;
		public string NeedsFixing5 { get { return _needsFixing5; } set { if (_needsFixing5 == value) return; _dirty = true; _needsFixing5 = value; } }

		private string _needsFixing5Notes;
		public string NeedsFixing5Notes { get { return _needsFixing5Notes; } set { if (_needsFixing5Notes == value) return; _dirty = true; _needsFixing5Notes = value; } }

		private string _needsFixing6;
		public string NeedsFixing6 { get { return _needsFixing6; } set { if (_needsFixing6 == value) return; _dirty = true; _needsFixing6 = value; } }

		private string _needsFixing6Notes;
		public string NeedsFixing6Notes { get { return _needsFixing6Notes; } set { if (_needsFixing6Notes == value) return; _dirty = true; _needsFixing6Notes = value; } }


		/// <summary>
		/// Empty after construction; it is filled only by LoadCharacterObjects, and the private
		/// setter keeps callers from replacing the list.
		/// </summary>
		public List<CharacterObject> CharacterObjects { get; private set; }

		public CharacterObject CharacterImageObject
		{
			get
			{
				// Runs a fresh query on every read and builds a new CharacterObject each time, so
				// two reads give two separate instances.
				SqliteCommand command = new SqliteCommand("SELECT CharacterObjectID FROM CharacterObject WHERE CharacterID = @CharacterID AND PrimaryDisplayFlag = 1", _database);
				command.Parameters.Add("@CharacterID", System.Data.DbType.Int32);
				command.Parameters["@CharacterID"].Value = CharacterID;

				// ExecuteScalar returns null when no row matches, and Convert.ToInt32(null) yields
				// 0, which is then taken to mean no primary object. If several rows carry the
				// flag, the scalar takes the first row returned.
				Int32 objectID = Convert.ToInt32(command.ExecuteScalar());
				command.Dispose();

				if (objectID == 0)
					return null;

				CharacterObject result = new CharacterObject();

				result.InitWithID(objectID, _database);

				return result;
			}
		}

		/// <summary>
		/// Starts every text field as an empty string rather than null, so comparisons, ToUpper in
		/// SortCharactersByName and the setters' equality checks work on a fresh object; _database
		/// stays null.
		/// </summary>
		public Character()
		{
			_characterID = 0;
			_characterName = String.Empty;
			_age = String.Empty;
			_gender = String.Empty;
			_description = String.Empty;
			_wants = String.Empty;
			_needs = String.Empty;
			_notes = String.Empty;
			_needsFixing1 = String.Empty;
			_needsFixing1Notes = String.Empty;
			_needsFixing2 = String.Empty;
			_needsFixing2Notes = String.Empty;
			_needsFixing3 = String.Empty;
			_needsFixing3Notes = String.Empty;
			_needsFixing4 = String.Empty;
			_needsFixing4Notes = String.Empty;
			_needsFixing5 = String.Empty;
			_needsFixing5Notes = String.Empty;
			_needsFixing6 = String.Empty;
			_needsFixing6Notes = String.Empty;
			CharacterObjects = new List<CharacterObject>();
		}

		/// <summary>
		/// Fields are assigned directly rather than through the setters so that loading does not
		/// raise the dirty flag.
		/// </summary>
		public void InitWithID(Int32 ID, SqliteConnection db)
		{
			_database = db;
			_characterID = ID;

			// If no row has this ID, the loop body never runs, so the text fields keep their
			// previous values and dirty is not cleared; _characterID still becomes ID.
			SqliteCommand command = new SqliteCommand("SELECT ScreenplayID,CharacterName,Age,Gender,Description,Notes,Wants,Needs,NeedsFixing1,NeedsFixing1Notes,NeedsFixing2,NeedsFixing2Notes,NeedsFixing3,NeedsFixing3Notes,NeedsFixing4,NeedsFixing4Notes,NeedsFixing5,NeedsFixing5Notes,NeedsFixing6,NeedsFixing6Notes FROM Character WHERE CharacterID = " + ID.ToString(), _database);
			command.CommandType = System.Data.CommandType.Text;

			try
			{
				SqliteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					// Convert.ToString turns a NULL column (DBNull) into an empty string, but
					// Convert.ToInt32 on a NULL ScreenplayID throws.
					_screenplayID = Convert.ToInt32(reader["ScreenplayID"]);
					_characterName = Convert.ToString(reader["CharacterName"]);
					_age = Convert.ToString(reader["Age"]);
					_gender = Convert.ToString(reader["Gender"]);
					_description = Convert.ToString(reader["Description"]);
					_wants = Convert.ToString(reader["Wants"]);
					_needs = Convert.ToString(reader["Needs"]);
					_notes = Convert.ToString(reader["Notes"]);
					_needsFixing1 = Convert.ToString(reader["NeedsFixing1"]);
					_needsFixing1Notes = Convert.ToString(reader["NeedsFixing1Notes"]);
					_needsFixing2 = Convert.ToString(reader["NeedsFixing2"]);
					_needsFixing2Notes = Convert.ToString(reader["NeedsFixing2Notes"]);
					_needsFixing3 = Convert.ToString(reader["NeedsFixing3"]);
					_needsFixing3Notes = Convert.ToString(reader["NeedsFixing3Notes"]);
					_needsFixing4 = Convert.ToString(reader["NeedsFixing4"]);
					_needsFixing4Notes = Convert.ToString(reader["NeedsFixing4Notes"]);
					_needsFixing5 = Convert.ToString(reader["NeedsFixing5"]);
					_needsFixing5Notes = Convert.ToString(reader["NeedsFixing5Notes"]);
					_needsFixing6 = Convert.ToString(reader["NeedsFixing6"]);
					_needsFixing6Notes = Convert.ToString(reader["NeedsFixing6Notes"]);

					// Cleared inside the loop, so it resets only when a row was actually read.
					_dirty = false; // ensure that the dirty flag isn't set

				}
				reader.Close();
				reader.Dispose();
			}
			catch (Exception error)
			{
				// The message is written to the console and the exception rethrown with its stack
				// intact; the finally block disposes the command on both paths.
				System.Console.Write(error.Message);
				throw;
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// Sends the INSERT and a SELECT of last_insert_rowid() as one batch. CharacterID is not in
		/// the column list, so SQLite assigns it, and ExecuteScalar returns that new ID.
		/// </summary>
		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;

			SqliteCommand command = new SqliteCommand("INSERT INTO Character (ScreenplayID,CharacterName,Age,Gender,Description,Notes,Wants,Needs,NeedsFixing1,NeedsFixing1Notes,NeedsFixing2,NeedsFixing2Notes,NeedsFixing3,NeedsFixing3Notes,NeedsFixing4,NeedsFixing4Notes,NeedsFixing5,NeedsFixing5Notes,NeedsFixing6,NeedsFixing6Notes) VALUES (@ScreenplayID,@CharacterName,@Age,@Gender,@Description,@Notes,@Wants,@Needs,@NeedsFixing1,@NeedsFixing1Notes,@NeedsFixing2,@NeedsFixing2Notes,@NeedsFixing3,@NeedsFixing3Notes,@NeedsFixing4,@NeedsFixing4Notes,@NeedsFixing5,@NeedsFixing5Notes,@NeedsFixing6,@NeedsFixing6Notes);SELECT last_insert_rowid() from Character", _database);
			AddParameters(ref command);

			_characterID = Convert.ToInt32(command.ExecuteScalar());
			// The stored row now matches the fields, so nothing is pending for Save.
			_dirty = false;
			command.Dispose();
		}

		/// <summary>
		/// Returns at once when nothing has changed. For a Character that was never inserted,
		/// _characterID is 0, and the UPDATE matches no row without raising an error.
		/// </summary>
		public void Save()
	 	{
			if (!dirty) return;

			SqliteCommand command = new SqliteCommand();

			command.Connection = _database;

			try
			{
				// The UPDATE uses the same parameter names as the INSERT, both filled by
				// AddParameters. A new column must be added to both statements, to AddParameters
				// and to InitWithID's SELECT.
				string SQLStatement = "UPDATE Character SET ScreenplayID = @ScreenplayID,CharacterName = @CharacterName,Age = @Age,Gender = @Gender,Description = @Description,Wants = @Wants,Needs = @Needs,Notes = @Notes,NeedsFixing1 = @NeedsFixing1,NeedsFixing1Notes = @NeedsFixing1Notes,NeedsFixing2 = @NeedsFixing2,NeedsFixing2Notes = @NeedsFixing2Notes,NeedsFixing3 = @NeedsFixing3,NeedsFixing3Notes = @NeedsFixing3Notes,NeedsFixing4 = @NeedsFixing4,NeedsFixing4Notes = @NeedsFixing4Notes,NeedsFixing5 = @NeedsFixing5,NeedsFixing5Notes = @NeedsFixing5Notes,NeedsFixing6 = @NeedsFixing6,NeedsFixing6Notes = @NeedsFixing6Notes WHERE CharacterID = " + _characterID.ToString();
				command.CommandText = SQLStatement;

				AddParameters(ref command);

				command.ExecuteNonQuery();
				// Reached only after ExecuteNonQuery succeeds. On an exception the flag stays set,
				// so a later Save tries again.
				_dirty = false;
			}
			catch
			{
				throw;
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// Removes only the Character row; CharacterObject rows with this CharacterID are not
		/// touched here. The in-memory fields stay as they were, and clearing dirty makes a
		/// following Save return early.
		/// </summary>
		public void Delete()
		{
			SqliteCommand command = new SqliteCommand();
			command.Connection = _database;

			try
			{
				string SQLStatement = "DELETE FROM Character WHERE CharacterID = " + _characterID.ToString();
				command.CommandText = SQLStatement;
				command.ExecuteNonQuery();
				_dirty = false;
			}
			catch
			{
				throw;
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// Binds each field to the placeholder of the same name with an explicit DbType. Every name
		/// here must appear in the INSERT and UPDATE text, and the reverse.
		/// </summary>
		private void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@ScreenplayID", System.Data.DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;
			command.Parameters.Add("@CharacterName", System.Data.DbType.String);
			command.Parameters["@CharacterName"].Value = _characterName;
			command.Parameters.Add("@Age", System.Data.DbType.String);
			command.Parameters["@Age"].Value = _age;
			command.Parameters.Add("@Gender", System.Data.DbType.String);
			command.Parameters["@Gender"].Value = _gender;
			command.Parameters.Add("@Description", System.Data.DbType.String);
			command.Parameters["@Description"].Value = _description;
			command.Parameters.Add("@Wants", System.Data.DbType.String);
			command.Parameters["@Wants"].Value = _wants;
			command.Parameters.Add("@Needs", System.Data.DbType.String);
			command.Parameters["@Needs"].Value = _needs;
			command.Parameters.Add("@Notes", System.Data.DbType.String);
			command.Parameters["@Notes"].Value = _notes;
			command.Parameters.Add("@NeedsFixing1", System.Data.DbType.String);
			command.Parameters["@NeedsFixing1"].Value = _needsFixing1;
			command.Parameters.Add("@NeedsFixing1Notes", System.Data.DbType.String);
			command.Parameters["@NeedsFixing1Notes"].Value = _needsFixing1Notes;
			command.Parameters.Add("@NeedsFixing2", System.Data.DbType.String);
			command.Parameters["@NeedsFixing2"].Value = _needsFixing2;
			command.Parameters.Add("@NeedsFixing2Notes", System.Data.DbType.String);
			command.Parameters["@NeedsFixing2Notes"].Value = _needsFixing2Notes;
			command.Parameters.Add("@NeedsFixing3", System.Data.DbType.String);
			command.Parameters["@NeedsFixing3"].Value = _needsFixing3;
			command.Parameters.Add("@NeedsFixing3Notes", System.Data.DbType.String);
			command.Parameters["@NeedsFixing3Notes"].Value = _needsFixing3Notes;
			command.Parameters.Add("@NeedsFixing4", System.Data.DbType.String);
			command.Parameters["@NeedsFixing4"].Value = _needsFixing4;
			command.Parameters.Add("@NeedsFixing4Notes", System.Data.DbType.String);
			command.Parameters["@NeedsFixing4Notes"].Value = _needsFixing4Notes;
			command.Parameters.Add("@NeedsFixing5", System.Data.DbType.String);
			command.Parameters["@NeedsFixing5"].Value = _needsFixing5;
			command.Parameters.Add("@NeedsFixing5Notes", System.Data.DbType.String);
			command.Parameters["@NeedsFixing5Notes"].Value = _needsFixing5Notes;
			command.Parameters.Add("@NeedsFixing6", System.Data.DbType.String);
			command.Parameters["@NeedsFixing6"].Value = _needsFixing6;
			command.Parameters.Add("@NeedsFixing6Notes", System.Data.DbType.String);
			command.Parameters["@NeedsFixing6Notes"].Value = _needsFixing6Notes;
		}
		/// <summary>
		/// Clears the list first so repeated calls replace rather than append. Each ID read builds
		/// a CharacterObject whose InitWithID issues its own query while this reader is still open.
		/// </summary>
		public void LoadCharacterObjects()
		{
			this.CharacterObjects.Clear();

			string SQLStatement = "SELECT CharacterObjectID FROM CharacterObject WHERE CharacterID = @CharacterID";
			SqliteCommand command = new SqliteCommand(SQLStatement, _database);
			command.CommandType = System.Data.CommandType.Text;
			command.Parameters.Add("@CharacterID", System.Data.DbType.Int32);
			command.Parameters["@CharacterID"].Value = _characterID;

			try
			{
				SqliteDataReader dataReader = command.ExecuteReader();

				while (dataReader.Read())
				{
					CharacterObject newObject = new CharacterObject();

					newObject.InitWithID(Convert.ToInt32(dataReader["CharacterObjectID"]), _database);

					this.CharacterObjects.Add(newObject);
				}
				dataReader.Close();
				dataReader.Dispose();
			}
			catch (Exception error)
			{
				System.Console.Write(error.Message);
				throw;
			}
			finally
			{
				command.Dispose();
			}
		}
	}

	/// <summary>
	/// Compares upper-cased names with String.Compare. For example "bob" against "Anna" becomes
	/// "BOB" against "ANNA", which gives a positive result, so Anna sorts first. A null
	/// CharacterName throws at ToUpper.
	/// </summary>
	public class SortCharactersByName : IComparer<Character>
	{
		public int Compare(Character myCharacter, Character inCharacter)
		{
			return String.Compare(myCharacter.CharacterName.ToUpper(), inCharacter.CharacterName.ToUpper());
		}
	}

	/// <summary>
	/// Holds one CharacterObject row, tied to a Character through CharacterID. It uses the same
	/// dirty-flag lifecycle as Character: load, insert, save only when changed, delete.
	/// </summary>
	public class CharacterObject
	{
		//the Dirty flag tells the program whether any of the data have been changed since the last save 
		private bool _dirty;
		public bool dirty { get { return _dirty; } set { _dirty = value; } }

		//points to our live SQLite database 
		private SqliteConnection _database;
		public SqliteConnection database { get { return _database; } set { _database = value; } }

		private Int32 _characterObjectID;
		public Int32 CharacterObjectID { get { return _characterObjectID; } set { if (_characterObjectID == value) return; _dirty = true; _characterObjectID = value; } }

		private Int32 _characterID;
		public Int32 CharacterID { get { return _characterID; } set { if (_characterID == value) return; _dirty = true; _characterID = value; } }

		private Int32 _attachedObjectID;
		public Int32 AttachedObjectID { get { return _attachedObjectID; } set { if (_attachedObjectID == value) return; _dirty = true; _attachedObjectID = value; } }

		private string _description;
		public string Description { get { return _description; } set { if (_description == value) return; _dirty = true; _description = value; } }

		private Int16 _primaryDisplayFlag;
		/// <summary>
		/// A value of 1 marks the row that Character.CharacterImageObject selects; it is stored as
		/// Int16 and bound with DbType.Int16.
		/// </summary>
		public Int16 PrimaryDisplayFlag { get { return _primaryDisplayFlag; } set { if (_primaryDisplayFlag == value) return; _dirty = true; _primaryDisplayFlag = value; } }

		public CharacterObject()
		{
			_characterObjectID = 0;
			_characterID = 0;
			_attachedObjectID = 0;
			_description = String.Empty;
			_primaryDisplayFlag = 0;
		}

		public void InitWithID(Int32 ID, SqliteConnection db)
		{
			_database = db;
			_characterObjectID = ID;

			// As in Character.InitWithID, a missing row leaves the fields unchanged and dirty as
			// it was, while _characterObjectID still takes the new ID.
			SqliteCommand command = new SqliteCommand("SELECT CharacterID,AttachedObjectID,Description,PrimaryDisplayFlag FROM CharacterObject WHERE CharacterObjectID = " + ID.ToString(), _database);
			command.CommandType = System.Data.CommandType.Text;

			try
			{
				SqliteDataReader reader = command.ExecuteReader();

				while (reader.Read())
				{
					_characterID = Convert.ToInt32(reader["CharacterID"]);
					_attachedObjectID = Convert.ToInt32(reader["AttachedObjectID"]);
					_description = Convert.ToString(reader["Description"]);
					// SQLite returns integers as 64-bit values, so Convert.ToInt16 throws
					// OverflowException if the stored flag is outside the Int16 range.
					_primaryDisplayFlag = Convert.ToInt16(reader["PrimaryDisplayFlag"]);
					_dirty = false; // ensure that the dirty flag isn't set

				}
				reader.Close();
				reader.Dispose();
			}
			catch (Exception error)
			{
				System.Console.Write(error.Message);
				throw;
			}
			finally
			{
				command.Dispose();
			}
		}

		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;

			// CharacterObjectID is left to SQLite, and the batched SELECT last_insert_rowid()
			// hands the new ID back through ExecuteScalar.
			SqliteCommand command = new SqliteCommand("INSERT INTO CharacterObject (CharacterID,AttachedObjectID,Description,PrimaryDisplayFlag) VALUES (@CharacterID,@AttachedObjectID,@Description,@PrimaryDisplayFlag);SELECT last_insert_rowid() from CharacterObject", _database);
			AddParameters(ref command);

			_characterObjectID = Convert.ToInt32(command.ExecuteScalar());
			_dirty = false;
			command.Dispose();
		}

		public void Save()
		{
			if (!dirty) return;

			SqliteCommand command = new SqliteCommand();

			command.Connection = _database;

			try
			{
				// The WHERE clause uses _characterObjectID, so changing CharacterObjectID before
				// Save updates a different row.
				string SQLStatement = "UPDATE CharacterObject SET CharacterID = @CharacterID,AttachedObjectID = @AttachedObjectID,Description = @Description, PrimaryDisplayFlag = @PrimaryDisplayFlag WHERE CharacterObjectID = " + _characterObjectID.ToString();
				command.CommandText = SQLStatement;

				AddParameters(ref command);

				command.ExecuteNonQuery();
				_dirty = false;
			}
			catch
			{
				throw;
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// Deletes the row by _characterObjectID and clears dirty; the fields stay in memory, so
		/// the object could still be re-inserted with InsertIntoDatabase.
		/// </summary>
		public void Delete()
		{
			try
			{
				SqliteCommand sqlCommand = new SqliteCommand("DELETE FROM CharacterObject WHERE CharacterObjectID = " + _characterObjectID.ToString(), _database);
				sqlCommand.ExecuteNonQuery();
				sqlCommand.Dispose();
				_dirty = false;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Supplies the four values shared by the INSERT and UPDATE statements; the names must
		/// match their placeholders exactly.
		/// </summary>
		private void AddParameters(ref SqliteCommand command)
		{
			command.Parameters.Add("@CharacterID", System.Data.DbType.Int32);
			command.Parameters["@CharacterID"].Value = _characterID;
			command.Parameters.Add("@AttachedObjectID", System.Data.DbType.Int32);
			command.Parameters["@AttachedObjectID"].Value = _attachedObjectID;
			command.Parameters.Add("@Description", System.Data.DbType.String);
			command.Parameters["@Description"].Value = _description;
			command.Parameters.Add("@PrimaryDisplayFlag", System.Data.DbType.Int16);
			command.Parameters["@PrimaryDisplayFlag"].Value = _primaryDisplayFlag;
		}
	}
}

/*
 * Maps one row of the SceneCardCharacter table onto an object with a dirty flag, and orders such
 * objects by the names of the characters they refer to. An instance is filled either from the
 * database by InitWithID or through its property setters. It is then written with
 * InsertIntoDatabase for a new row or Save for an existing one, and Delete removes the row. All
 * three commands run on the connection held in _database, so InitWithID, InsertIntoDatabase or the
 * database property must set it first. The comparer loads a Character for each side of every
 * comparison and hands both to SortCharactersByName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace RensaVan
{
    /// <summary>
    /// A Scene is where we test our hero and cause some big change in the plot.
    /// There may be many scenes produced while writing a screenplay.
    /// A SceneCard tracks information about an individual scene.
    /// </summary>
    public class SceneCardCharacter
    {
        //Private data
        bool								_dirty;
        /// <summary>
        /// Connection used by Save, Delete and the comparer. It is set by InitWithID,
        /// InsertIntoDatabase or the database property, and this class never opens or closes it.
        /// </summary>
        Mono.Data.Sqlite.SqliteConnection  _database;
        /// <summary>
        /// Row key. It stays 0 until InitWithID or InsertIntoDatabase assigns it, and Save and
        /// Delete target the row with this value.
        /// </summary>
        int								_sceneCardCharacterID;
        int								_sceneCardID;
        int								_characterID;
        string _description;

        //Public Properties
        public bool dirty
        {
            // True once a setter has changed a value since the last load or write; Save does
            // nothing while it is false.
            get { return _dirty; }
            set { _dirty = value; }
        }
        public Mono.Data.Sqlite.SqliteConnection database
        {
            get { return _database; }
            set { _database = value; }
        }
        public int SceneCardCharacterID
        {
            get { return _sceneCardCharacterID; }
            set
            {
                // Assigning the value already held leaves the flag as it is.
                if (_sceneCardCharacterID == value) return;

                _dirty = true;
                _sceneCardCharacterID = value;
            }
        }
        public int SceneCardID
        {
            get { return _sceneCardID; }
            set
            {
                if (_sceneCardID == value) return;

                _dirty = true;
                _sceneCardID = value;
            }
        }
        public int CharacterID
        {
            get { return _characterID; }
            set
            {
                if (_characterID == value) return;

                _dirty = true;
                _characterID = value;
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                // Strings compare by value here, so assigning "A" over "A" does not make a later
                // Save run.
                if (_description == value) return;

                _dirty = true;
                _description = value;
            }
        }

        /// <summary>
        /// Class constructor. Initialize with default values.
        /// </summary>
        public SceneCardCharacter()
        {
            // _dirty keeps its default of false, so a new object only becomes dirty once a setter
            // changes a value.
            _sceneCardCharacterID = 0;
            _sceneCardID = 0;
            _characterID = 0;
            _description = string.Empty;
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initialize the class with values from the database.
        /// </summary>
        public void InitWithID(int ID, Mono.Data.Sqlite.SqliteConnection db)
        {
            // The connection and key are kept even if no row matches. In that case the other
            // fields keep their earlier values and _dirty is left unchanged.
            _database = db;
            _sceneCardCharacterID = ID;


            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("SELECT SceneCardID,CharacterID,Description FROM SceneCardCharacter WHERE SceneCardCharacterID = " + ID.ToString(), _database);
            command.CommandType = System.Data.CommandType.Text;
            try
            {
                Mono.Data.Sqlite.SqliteDataReader reader = command.ExecuteReader();
                // Values go straight into the backing fields, so loading never marks the object
                // dirty. If several rows matched, the last one read would win.
                while (reader.Read())
                {
                    _sceneCardID = Convert.ToInt32(reader["SceneCardID"]);
                    // This column is read with Convert.ToInt16, so a stored value outside -32768
                    // to 32767 makes InitWithID throw an OverflowException.
                    _characterID = Convert.ToInt16(reader["CharacterID"]);
                    _description = Convert.ToString(reader["Description"]);

                    // Cleared only when a row was actually read.
                    _dirty = false;
                }
                reader.Close();
                reader.Dispose();
            }
            catch (Exception exception)
            {
                // The message goes to the console and the exception is rethrown unchanged, so
                // callers still see the failure.
                Console.Write(exception.Message);
                throw;
            }
            finally
            {
                command.Dispose();
            }
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Insert the current SceneCardCharacter into the database and set the SceneCardCharacterID.
        /// </summary>
        public void InsertIntoDatabase(Mono.Data.Sqlite.SqliteConnection db)
        {
            // Keeping db here lets a later Save or Delete run on the same connection.
            _database = db;
            // Two statements run in one command: the INSERT, then a SELECT whose first value
            // ExecuteScalar returns. last_insert_rowid() has the same value on every row that
            // SELECT yields, so taking the first row gives the new key.
            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("INSERT INTO SceneCardCharacter " +
                                                                                        "(SceneCardID,CharacterID,Description) " +
                                                                                        "VALUES " +
                                                                                        "(@SceneCardID,@CharacterID,@Description);" +
                                                                                        "SELECT last_insert_rowid() from SceneCardCharacter", _database);
            AddParameters(ref command);
            // For example, if the new row gets key 17, _sceneCardCharacterID becomes 17 and later
            // Save and Delete target row 17.
            _sceneCardCharacterID = Convert.ToInt32(command.ExecuteScalar());
            _dirty = false;
            command.Dispose();
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Update the values in the database.
        /// </summary>
        public void Save()
        {
            // Nothing is sent while the object is clean. Save only updates an existing row, so a
            // new object must first go through InsertIntoDatabase to get a key.
            if (dirty == false) { return; }

            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand();
            command.Connection = _database;
            try
            {
                // The field values go in as parameters from AddParameters; only the integer key is
                // written into the text.
                string sql = "UPDATE SceneCardCharacter SET SceneCardID = @SceneCardID," +
                                                            "CharacterID = @CharacterID, " +
                                                            "Description = @Description" +
                                                            " WHERE SceneCardCharacterID = " + _sceneCardCharacterID.ToString();

                command.CommandText = sql;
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
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Delete the values from the database.
        /// </summary>
        public void Delete()
        {
            // Delete ignores the dirty flag and removes the row with the current key. The object
            // keeps its fields, so InsertIntoDatabase could write them back as a new row.
            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand();
            command.Connection = _database;
            try
            {
                string sql = "DELETE FROM SceneCardCharacter WHERE SceneCardCharacterID = " + _sceneCardCharacterID.ToString();
                command.CommandText = sql;
                command.ExecuteNonQuery();
                // With the flag cleared, a following Save does nothing unless a setter changes a
                // value.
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
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Handle the name and value params correctly - avoids SQL injection attack and deals with ' characters in text.
        /// </summary>
        private void AddParameters(ref Mono.Data.Sqlite.SqliteCommand command)
        {
            // These names must match the @ placeholders in the INSERT and UPDATE texts. Each
            // command is built fresh, so each one gets the three parameters once.
            command.Parameters.Add("@SceneCardID", System.Data.DbType.Int32);
            command.Parameters["@SceneCardID"].Value = _sceneCardID;

            command.Parameters.Add("@CharacterID", System.Data.DbType.Int16);
            command.Parameters["@CharacterID"].Value = _characterID;

            command.Parameters.Add("@Description", System.Data.DbType.String);
            command.Parameters["@Description"].Value = _description;
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Copy the members to another object.
        /// </summary>
        public void Copy(ref SceneCardCharacter CopyToSceneCardCharacter)
        {
            // Values go through the target's setters, so the target becomes dirty only if one of
            // them differs. The key and connection are not copied, so the target keeps pointing at
            // its own row.
            CopyToSceneCardCharacter.SceneCardID = _sceneCardID;
            CopyToSceneCardCharacter.CharacterID = _characterID;
            CopyToSceneCardCharacter.Description = Description;
        }
    }
    /// <summary>
    /// Implement the IComparer interface so we can use .sort to order the items in a List.
    /// </summary>
    public class SortSceneCardCharactersByCharacterName : IComparer<SceneCardCharacter>
    {
        public int Compare(SceneCardCharacter mySceneCardCharacter, SceneCardCharacter inSceneCardCharacter)
        {
            // Load the characters so their names can be compared.
            Character myCharacter = new Character();
            // Each comparison loads two Character records, so a sort runs database reads for every
            // pair it compares.
            myCharacter.InitWithID(mySceneCardCharacter.CharacterID, mySceneCardCharacter.database);

            Character inCharacter = new Character();
            // Both lookups use the first argument's connection, so both items need to come from
            // the same database.
            inCharacter.InitWithID(inSceneCardCharacter.CharacterID, mySceneCardCharacter.database);

            // We have the characters, so do the comparison using the standard character comparer.
            SortCharactersByName sort = new SortCharactersByName();
            return (sort.Compare(myCharacter, inCharacter));
        }
    }
}

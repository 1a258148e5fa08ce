/*
 * Maps one row of the SceneLocationObject table onto an object with a dirty flag. Each row holds a
 * location key, an attached object key, a description and a short display flag. SceneLocation
 * finds these rows by SceneLocationID, listing them in LoadSceneLocationObjects and picking the
 * one with PrimaryDisplayFlag 1 in SceneLocationImageObject; both build instances through
 * InitWithID here. InsertIntoDatabase writes a new row and takes its key, Save updates it while
 * dirty, and Delete removes it. All of these use the connection kept in _database.
 */
using System;
using System.Data.SqlClient;

namespace RensaVan
{
    /// <summary>
    /// A Scene is where we test our hero and cause some big change in the plot.
    /// There may be many scenes produced while writing a screenplay.
    /// A SceneLocation tracks information about an individual scene.
    /// </summary>
    public class SceneLocationObject
    {
        //Private data
        bool								_dirty;
        /// <summary>
        /// Held connection for Save and Delete. When built by SceneLocation, it is the parent's
        /// connection.
        /// </summary>
        Mono.Data.Sqlite.SqliteConnection   _database;
        /// <summary>
        /// Row key. It is 0 until InitWithID or InsertIntoDatabase sets it, and the update and
        /// delete filter on it.
        /// </summary>
        int								_sceneLocationObjectID;
        int								_sceneLocationID;
        int								_attachedObjectID;
        string _description;
        /// <summary>
        /// SceneLocation treats a value of 1 as the primary display entry. Nothing here stops
        /// several rows from having it.
        /// </summary>
        short								_primaryDisplayFlag;

        //Public Properties
        public bool dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }
        public Mono.Data.Sqlite.SqliteConnection database
        {
            get { return _database; }
            set { _database = value; }
        }
        public int SceneLocationObjectID
        {
            get { return _sceneLocationObjectID; }
            set
            {
                // An equal value returns early, so the flag only turns true on a real change.
                if (_sceneLocationObjectID == value) return;

                _dirty = true;
                _sceneLocationObjectID = value;
            }
        }
        public int SceneLocationID
        {
            get { return _sceneLocationID; }
            set
            {
                if (_sceneLocationID == value) return;

                _dirty = true;
                _sceneLocationID = value;
            }
        }
        public int AttachedObjectID
        {
            get { return _attachedObjectID; }
            set
            {
                if (_attachedObjectID == value) return;

                _dirty = true;
                _attachedObjectID = value;
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value) return;

                _dirty = true;
                _description = value;
            }
        }
        public short PrimaryDisplayFlag
        {
            get { return _primaryDisplayFlag; }
            set
            {
                // Changing the flag marks the object dirty, but the new value only reaches the
                // database, and so the primary lookup in SceneLocation, after Save.
                if (_primaryDisplayFlag == value) return;

                _dirty = true;
                _primaryDisplayFlag = value;
            }
        }

        /// <summary>
        /// Class constructor. Initialize with default values.
        /// </summary>
        public SceneLocationObject()
        {
            // _dirty keeps its default of false, so nothing is written on Save until a setter
            // changes a value.
            _sceneLocationObjectID = 0;
            _sceneLocationID = 0;
            _attachedObjectID = 0;
            _description = string.Empty;
            _primaryDisplayFlag = 0;
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initialize the class with values from the database.
        /// </summary>
        public void InitWithID(int ID, Mono.Data.Sqlite.SqliteConnection db)
        {
            // The key and connection are kept even when no row matches; the other fields then keep
            // their previous values.
            _database = db;
            _sceneLocationObjectID = ID;


            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("SELECT SceneLocationID,AttachedObjectID,Description,PrimaryDisplayFlag FROM SceneLocationObject WHERE SceneLocationObjectID = " + ID.ToString(), _database);
            command.CommandType = System.Data.CommandType.Text;
            try
            {
                Mono.Data.Sqlite.SqliteDataReader reader = command.ExecuteReader();
                // Values go straight into the backing fields, so loading does not raise the dirty
                // flag. If more than one row matched, the last one would win.
                while (reader.Read())
                {
                    _sceneLocationID = Convert.ToInt32(reader["SceneLocationID"]);
                    _attachedObjectID = Convert.ToInt32(reader["AttachedObjectID"]);
                    _description = Convert.ToString(reader["Description"]);
                    // A stored flag outside -32768 to 32767 makes Convert.ToInt16 throw an
                    // OverflowException, which the catch below logs and rethrows.
                    _primaryDisplayFlag = Convert.ToInt16(reader["PrimaryDisplayFlag"]);

                    _dirty = false;
                }
                reader.Close();
                reader.Dispose();
            }
            catch (Exception exception)
            {
                // The message goes to the console and the same exception is rethrown.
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
        /// Insert the current SceneLocationObject into the same parent record and set the SceneLocationObjectID.
        /// </summary>
        public void InsertIntoDatabase(Mono.Data.Sqlite.SqliteConnection db)
        {
            // The connection is kept so later Save and Delete calls use it.
            _database = db;
            // ExecuteScalar takes the first value from the trailing SELECT. last_insert_rowid() is
            // the same on every row that SELECT returns, so that value is the key just created.
            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("INSERT INTO SceneLocationObject " +
                                                                                        "(SceneLocationID,AttachedObjectID,Description,PrimaryDisplayFlag) " +
                                                                                        "VALUES " +
                                                                                        "(@SceneLocationID,@AttachedObjectID,@Description,@PrimaryDisplayFlag);" +
                                                                                        "SELECT last_insert_rowid() from SceneLocationObject", _database);
            AddParameters(ref command);
            // For example, if the insert creates key 9, _sceneLocationObjectID becomes 9, and
            // LoadSceneLocationObjects will load this row if its SceneLocationID matches.
            _sceneLocationObjectID = Convert.ToInt32(command.ExecuteScalar());
            _dirty = false;
            command.Dispose();
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Update the values in the database.
        /// </summary>
        public void Save()
        {
            // A clean object sends nothing. Save only updates an existing row, so a new object
            // needs InsertIntoDatabase first.
            if (dirty == false) { return; }

            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand();
            command.Connection = _database;
            try
            {
                // All four columns are written on every update; only the integer key is placed in
                // the text.
                string sql = "UPDATE SceneLocationObject SET SceneLocationID = @SceneLocationID," +
                                                            "AttachedObjectID = @AttachedObjectID," +
                                                            "Description = @Description, " +
                                                            "PrimaryDisplayFlag = @PrimaryDisplayFlag" +
                                                            " WHERE SceneLocationObjectID = " + _sceneLocationObjectID.ToString();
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
            // The dirty flag is not checked, and a SceneLocation list already loaded still holds
            // this instance after the row is gone.
            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand();
            command.Connection = _database;
            try
            {
                string sql = "DELETE FROM SceneLocationObject WHERE SceneLocationObjectID = " + _sceneLocationObjectID.ToString();
                command.CommandText = sql;
                command.ExecuteNonQuery();
                // A Save right after Delete does nothing unless a setter changes a value in
                // between.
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
            // These names must match the @ placeholders in both the INSERT and the UPDATE texts,
            // and each fresh command gets them once.
            command.Parameters.Add("@SceneLocationID", System.Data.DbType.Int32);
            command.Parameters["@SceneLocationID"].Value = _sceneLocationID;

            command.Parameters.Add("@AttachedObjectID", System.Data.DbType.Int32);
            command.Parameters["@AttachedObjectID"].Value = _attachedObjectID;

            command.Parameters.Add("@Description", System.Data.DbType.String);
            command.Parameters["@Description"].Value = _description;

            // The flag is sent as a 16-bit integer, matching Convert.ToInt16 in InitWithID.
            command.Parameters.Add("@PrimaryDisplayFlag", System.Data.DbType.Int16);
            command.Parameters["@PrimaryDisplayFlag"].Value = _primaryDisplayFlag;
        }
    }
}

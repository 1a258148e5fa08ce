/*
 * Maps one row of the SceneLocation table onto an object with a dirty flag and gives access to the
 * SceneLocationObject rows that point at it. InitWithID, InsertIntoDatabase, Save and Delete read
 * and write the location row on the connection kept in _database. LoadSceneLocationObjects refills
 * the SceneLocationObjects list, and SceneLocationImageObject fetches the child whose
 * PrimaryDisplayFlag is 1. Both run queries on demand, so _database must be set and the location
 * key known before either is used. The comparer orders locations by their Location text, ignoring
 * case.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace RensaVan
{
    /// <summary>
    /// A Scene is where we test our hero and cause some big change in the plot.
    /// There may be many scenes produced while writing a screenplay.
    /// A SceneLocation tracks information about an individual scene.
    /// </summary>
    public class SceneLocation
    {
        //Private data
        bool							 _dirty;
        /// <summary>
        /// Shared by the location's own commands and by every child SceneLocationObject that this
        /// class loads.
        /// </summary>
        Mono.Data.Sqlite.SqliteConnection  _database;
        /// <summary>
        /// Row key. It is 0 until InitWithID or InsertIntoDatabase sets it, and it is also the
        /// value the child queries filter on.
        /// </summary>
        int							 _sceneLocationID;
        int							 _screenplayID;
        string _location;
        string _description;
        string _notes;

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
        /// <summary>
        /// Created empty in the constructor, so it is never null. It only holds rows after
        /// LoadSceneLocationObjects runs and is not kept in step by later changes.
        /// </summary>
        public List<SceneLocationObject> SceneLocationObjects { get; private set; }
        public int SceneLocationID
        {
            get { return _sceneLocationID; }
            set
            {
                // An equal value returns early, so the flag only turns true on a real change.
                if (_sceneLocationID == value) return;

                _dirty = true;
                _sceneLocationID = value;
            }
        }
        public int ScreenplayID
        {
            get { return _screenplayID; }
            set
            {
                if (_screenplayID == value) return;

                _dirty = true;
                _screenplayID = value;
            }
        }
        public string Location
        {
            get { return _location; }
            set
            {
                // Strings compare by value, so assigning the same text again leaves the object
                // clean.
                if (_location == value) return;

                _dirty = true;
                _location = value;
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
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (_notes == value) return;

                _dirty = true;
                _notes = value;
            }
        }
        public SceneLocationObject SceneLocationImageObject
        {
            // Each read runs a fresh query and builds a new SceneLocationObject, so two reads
            // return different instances.
            get
            {
                // A query function to get the needed value.
                string SQLString = "SELECT SceneLocationObjectID FROM SceneLocationObject WHERE SceneLocationID = @SceneLocationID AND PrimaryDisplayFlag = 1";
                // The value selected is the child's SceneLocationObjectID, which is what
                // InitWithID below expects, despite the local variable's name.
                Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand(SQLString, _database);
                command.Parameters.Add("@SceneLocationID", System.Data.DbType.Int32);
                command.Parameters["@SceneLocationID"].Value = SceneLocationID;
                // ExecuteScalar yields null when no child has PrimaryDisplayFlag 1, and
                // Convert.ToInt32(null) gives 0. If several children have the flag set, the first
                // row returned is used.
                int attachedObjectID = Convert.ToInt32(command.ExecuteScalar());
                command.Dispose();
                // A key of 0 is read as no primary child, so the property returns null.
                if (attachedObjectID == 0)
                {
                    return null;
                }

                SceneLocationObject sceneLocationObject = new SceneLocationObject();
                sceneLocationObject.InitWithID(attachedObjectID, _database);
                return sceneLocationObject;
            }
        }

        /// <summary>
        /// Class constructor. Initialize with default values.
        /// </summary>
        public SceneLocation()
        {
            // _screenplayID and _dirty keep their defaults of 0 and false.
            _sceneLocationID = 0;
            _location = string.Empty;
            _description = string.Empty;
            _notes = string.Empty;

            SceneLocationObjects = new List<SceneLocationObject>();
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Initialize the class with values from the database.
        /// </summary>
        public void InitWithID(int ID, Mono.Data.Sqlite.SqliteConnection db)
        {
            // The key and connection are kept even if no row matches; the other fields then stay
            // as they were.
            _database = db;
            _sceneLocationID = ID;


            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("SELECT ScreenplayID,Location,Description,Notes FROM SceneLocation WHERE SceneLocationID = " + ID.ToString(), _database);
            command.CommandType = System.Data.CommandType.Text;
            try
            {
                Mono.Data.Sqlite.SqliteDataReader reader = command.ExecuteReader();
                // Values go straight into the backing fields, so loading does not set the dirty
                // flag. If more than one row matched, the last one would win.
                while (reader.Read())
                {
                    _screenplayID = Convert.ToInt32(reader["ScreenplayID"]);
                    _location = Convert.ToString(reader["Location"]);
                    _description = Convert.ToString(reader["Description"]);
                    // Convert.ToString turns a database NULL into an empty string, so these text
                    // fields are never null after a load.
                    _notes = Convert.ToString(reader["Notes"]);

                    _dirty = false;
                }
                reader.Close();
                reader.Dispose();
            }
            catch (Exception exception)
            {
                // The message is printed and the exception rethrown, so callers still see the
                // failure.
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
        /// Insert the current SceneLocation into the same parent record and set the SceneLocationID.
        /// </summary>
        public void InsertIntoDatabase(Mono.Data.Sqlite.SqliteConnection db)
        {
            // The connection is kept so Save, Delete and the child queries use it afterwards.
            _database = db;
            // ExecuteScalar returns the first value of the trailing SELECT. last_insert_rowid() is
            // the same on each row it yields, so that value is the key just created.
            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("INSERT INTO SceneLocation " +
                                                                                        "(ScreenplayID,Location,Description,Notes) " +
                                                                                        "VALUES " +
                                                                                        "(@ScreenplayID,@Location,@Description,@Notes);" +
                                                                                        "SELECT last_insert_rowid() from SceneLocation", _database);
            AddParameters(ref command);
            // For example, if the new row gets key 5, _sceneLocationID becomes 5 and later child
            // lookups filter on SceneLocationID = 5.
            _sceneLocationID = Convert.ToInt32(command.ExecuteScalar());
            _dirty = false;
            command.Dispose();
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Update the values in the database.
        /// </summary>
        public void Save()
        {
            // A clean object sends nothing. Save only updates an existing row, so a new location
            // needs InsertIntoDatabase first.
            if (dirty == false) { return; }

            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand();
            command.Connection = _database;
            try
            {
                // Every column is written on each update; only the integer key is placed in the
                // text.
                string sql = "UPDATE SceneLocation SET ScreenplayID = @ScreenplayID," +
                                                            "Location = @Location," +
                                                            "Description = @Description," +
                                                            "Notes = @Notes" +
                                                            " WHERE SceneLocationID = " + _sceneLocationID.ToString();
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
            // Only the location row is removed. Child SceneLocationObject rows are not touched
            // here, and the dirty flag is not checked.
            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand();
            command.Connection = _database;
            try
            {
                string sql = "DELETE FROM SceneLocation WHERE SceneLocationID = " + _sceneLocationID.ToString();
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
            // These four names must match the @ placeholders in the INSERT and UPDATE texts.
            command.Parameters.Add("@ScreenplayID", System.Data.DbType.Int32);
            command.Parameters["@ScreenplayID"].Value = _screenplayID;

            command.Parameters.Add("@Location", System.Data.DbType.String);
            command.Parameters["@Location"].Value = _location;

            command.Parameters.Add("@Description", System.Data.DbType.String);
            command.Parameters["@Description"].Value = _description;

            command.Parameters.Add("@Notes", System.Data.DbType.String);
            command.Parameters["@Notes"].Value = _notes;
        }
        //-------------------------------------------------------------------------------------------------
        /// <summary>
        /// Load a list of the objects attached to a SceneLocation
        /// </summary>
        public void LoadSceneLocationObjects()
        {
            // The list is cleared before the query, so a failure part way through leaves it
            // holding only the children loaded so far.
            SceneLocationObjects.Clear();
            Mono.Data.Sqlite.SqliteCommand command = new Mono.Data.Sqlite.SqliteCommand("SELECT SceneLocationObjectID FROM SceneLocationObject WHERE SceneLocationID = @SceneLocationID", _database);
            command.CommandType = System.Data.CommandType.Text;
            // The filter uses the current key, so a location that has not been loaded or inserted
            // yet queries with 0.
            command.Parameters.Add("@SceneLocationID", System.Data.DbType.Int32);
            command.Parameters["@SceneLocationID"].Value = _sceneLocationID;
            try
            {
                Mono.Data.Sqlite.SqliteDataReader reader = command.ExecuteReader();
                // We don't have a lot of items per scene, so recreating the object list to refresh it isn't expensive.
                while (reader.Read())
                {
                    SceneLocationObject sceneLocationObject = new SceneLocationObject();
                    // Each child runs its own InitWithID query on the same connection while this
                    // reader is still open. An empty result leaves the list empty.
                    sceneLocationObject.InitWithID(Convert.ToInt32(reader["SceneLocationObjectID"]), _database);
                    SceneLocationObjects.Add(sceneLocationObject);
                }
                reader.Close();
                reader.Dispose();
            }
            catch (Exception exception)
            {
                Console.Write(exception.Message);
                throw;
            }
            finally
            {
                command.Dispose();
            }
        }
    }
    /// <summary>
    /// Implement the IComparer interface so we can use .sort to order the items in a List.
    /// </summary>
    public class SortSceneLocationsByLocation : IComparer<SceneLocation>
    {
        public int Compare(SceneLocation mySceneLocation, SceneLocation inSceneLocation)
        {
            // Both names are upper-cased before string.Compare, so "kitchen" against "Attic"
            // compares "KITCHEN" with "ATTIC" and returns a positive value, which puts Attic
            // first. A null Location set through the property would throw here.
            return string.Compare(mySceneLocation.Location.ToUpper(), inSceneLocation.Location.ToUpper());
        }
    }
}

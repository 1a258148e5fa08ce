/*
 * Keeps one row of the SQLite AttachedObject table in memory as typed properties and moves it to
 * and from the database. Each property setter marks the object dirty only when the value actually
 * changes, and Save writes the row back only while that flag is set; InitWithID and
 * InsertIntoDatabase clear it. Both of those also store the connection that Save, Delete and the
 * blob methods reuse, so one of them, or the database property, must run first. The binary
 * AttachedObject and Thumbnail columns are left out of Save: SaveObject and SaveThumbnail write
 * them, the Get methods read them, and each keys on the current AttachedObjectID.
 * SortAttachmentsByColor orders these objects by Color and then Title.
 */
using System;

using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.Data;
using System.Text;

using System.IO;

namespace RensaVan
{
	public class AttachedObject
	{
		public bool AddingAsBrandNew;
		/// <summary>
		/// The public setter changes the flag directly, so callers can force or cancel a pending
		/// Save without changing any value.
		/// </summary>
		public bool dirty
		{
			get{ return _dirty; }
			set{ _dirty = value; }
		}
		/// <summary>
		/// Connection used by Save, Delete and the blob methods; InitWithID and InsertIntoDatabase
		/// overwrite it.
		/// </summary>
		public SqliteConnection database
		{
			get{return _database;}
			set{_database = value;}
		}
		
		bool _dirty;
		SqliteConnection _database;
		
		int _attachedObjectID;
		public int AttachedObjectID
		{
			get { return _attachedObjectID; }
			set 
			{ 
				// Comparing first means assigning an unchanged value leaves the object clean, so
				// Save stays a no-op; every other setter here follows the same pattern.
				if(_attachedObjectID == value)
					return;
				_dirty = true;
				_attachedObjectID = value; 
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
		
		string _title;
		public string Title
		{
			get { return _title; }
			set 
			{ 
				if(_title == value)
					return;
				_dirty = true;
				_title = value; 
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
		
		string _textDescription;
		public string TextDescription
		{
			get { return _textDescription; }
			set 
			{ 
				if(_textDescription == value)
					return;
				_dirty = true;
				_textDescription = value; 
			}
		}
		
		short _objectType;
		public short ObjectType
		{
			get { return _objectType; }
			set 
			{ 
				if(_objectType == value)
					return;
				_dirty = true;
				_objectType = value; 
			}
		}
		
		short _currentView;
		public short CurrentView
		{
			get { return _currentView; }
			set 
			{ 
				if(_currentView == value)
					return;
				_dirty = true;
				_currentView = value; 
			}
		}

		string _fileName;
		public string FileName
		{
			get { return _fileName; }
			set 
			{ 
				if(_fileName == value)
					return;
				_dirty = true;
				_fileName = value; 
			}
		}

		int _positionLeft;
		public int PositionLeft
		{
			get { return _positionLeft; }
			set 
			{ 
				if(_positionLeft == value)
					return;
				_dirty = true;
				_positionLeft = value; 
			}
		}
		
		int _positionTop;
		/// <summary>
		/// PostiionTop reads and writes _positionTop, which InitWithID and AddParameters map to the
		/// PositionTop column.
		/// </summary>
		public int PostiionTop
		{
			get { return _positionTop; }
			set 
			{ 
				if(_positionTop == value)
					return;
				_dirty = true;
				_positionTop = value; 
			}
		}

		float _percentageHorizontal;
		public float PercentageHorizontal
		{
			get { return _percentageHorizontal; }
			set 
			{ 
				if(_percentageHorizontal == value)
					return;
				_dirty = true;
				_percentageHorizontal = value; 
			}
		}
		
		float _percentageVertical;
		public float PercentageVertical
		{
			get { return _percentageVertical; }
			set 
			{ 
				if(_percentageVertical == value)
					return;
				_dirty = true;
				_percentageVertical = value; 
			}
		}
		
		int _sizeHeight;
		public int SizeHeight
		{
			get { return _sizeHeight; }
			set 
			{ 
				if(_sizeHeight == value)
					return;
				_dirty = true;
				_sizeHeight = value; 
			}
		}
		
		int _sizeWidth;
		public int SizeWidth
		{
			get { return _sizeWidth; }
			set 
			{ 
				if(_sizeWidth == value)
					return;
				_dirty = true;
				_sizeWidth = value; 
			}
		}
		
		short _color;
		public short Color
		{
			get { return _color; }
			set 
			{ 
				if(_color == value)
					return;
				_dirty = true;
				_color = value; 
			}
		}
		
		short _lastFullImageWidth;
		public short LastFullImageWidth
		{
			get { return _lastFullImageWidth; }
			set { 
				if(_lastFullImageWidth == value)
					return;
				_dirty = true;
				_lastFullImageWidth = value; 
			}
		}
		
		short _lastFullImageHeight;
		public short LastFullImageHeight
		{
			get { return _lastFullImageHeight; }
			set { 
				if(_lastFullImageHeight == value)
					return;
				_dirty = true;
				_lastFullImageHeight = value; 
			}
		}
		
		string _mimeType;
		public string MimeType
		{
			get { return _mimeType; }
			set { 
				if(_mimeType == value)
					return;
				_dirty = true;
				_mimeType = value; 
			}
		}
		
		/// <summary>
		/// Fields are assigned directly, so a new object starts with dirty false even before it is
		/// inserted; the defaults are 311 wide by 148 high, with Color and CurrentView at 1 and
		/// everything else zero or empty.
		/// </summary>
		public AttachedObject ()
		{
			_attachedObjectID = 0;
			_screenplayID = 0;
			_title = string.Empty;
			_description = string.Empty;
			_textDescription = string.Empty;
			_objectType = 0;
			_fileName = string.Empty;
			_positionLeft = 0;
			_positionTop = 0;
			_percentageHorizontal = 0.0f;
			_percentageVertical = 0.0f;
			_sizeHeight = 148;
			_sizeWidth = 311;
			_color = 1;
			_currentView = 1;
			_lastFullImageHeight = 0;
			_lastFullImageWidth = 0;
			_mimeType = string.Empty;
		}
		
		/// <summary>
		/// Loads the row whose AttachedObjectID equals ID, assigning backing fields directly so no
		/// setter marks the object dirty. If no row matches, the loop body never runs:
		/// AttachedObjectID becomes ID, but every other field and the dirty flag keep their earlier
		/// values. Errors are printed to the console and rethrown, and the command is disposed
		/// either way.
		/// </summary>
		public void InitWithID(int ID, SqliteConnection db)
		{
			_database = db;
			
			_attachedObjectID = ID;
			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT ScreenplayID,Title,Description,TextDescription,ObjectType,FileName,PositionLeft,PositionTop,PercentageHorizontal,PercentageVertical,SizeHeight,SizeWidth,Color,CurrentView,LastFullImageWidth,LastFullImageHeight,MimeType FROM AttachedObject WHERE AttachedObjectID = " + ID.ToString(), _database);
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader r = cmd.ExecuteReader();
				
				while (r.Read())
				{
				    _screenplayID = Convert.ToInt32(r["ScreenplayID"]);
					_title = Convert.ToString(r["Title"]);
					_description = Convert.ToString(r["Description"]);
					_textDescription = Convert.ToString(r["TextDescription"]);
				    // Convert.ToInt16 throws OverflowException for a stored value outside
				    // -32768..32767, and the same holds for the other short columns below.
				    _objectType = Convert.ToInt16(r["ObjectType"]);
					_fileName = Convert.ToString(r["FileName"]);
					_positionLeft = Convert.ToInt32(r["PositionLeft"]);
					_positionTop = Convert.ToInt32(r["PositionTop"]);
					_percentageHorizontal = Convert.ToSingle(r["PercentageHorizontal"]);
					_percentageVertical = Convert.ToSingle(r["PercentageVertical"]);
					_sizeHeight = Convert.ToInt32(r["SizeHeight"]);
					_sizeWidth = Convert.ToInt32(r["SizeWidth"]);
					_color = Convert.ToInt16(r["Color"]);
					_currentView = Convert.ToInt16(r["CurrentView"]);
					_lastFullImageHeight = Convert.ToInt16(r["LastFullImageHeight"]);
					_lastFullImageWidth = Convert.ToInt16(r["LastFullImageWidth"]);
					_mimeType = Convert.ToString(r["MimeType"]);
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
		/// Inserts the current values as a new row, then reads back the rowid that SQLite assigned
		/// through last_insert_rowid() in the same command. Any AttachedObjectID set beforehand is
		/// not written and is replaced. The blob columns are not part of the INSERT, and afterwards
		/// the object is clean and tied to db.
		/// </summary>
		public void InsertIntoDatabase(SqliteConnection db)
		{
			_database = db;

			SqliteCommand cmd;			
			cmd = new 
				SqliteCommand("INSERT INTO AttachedObject (ScreenplayID,Title,Description,TextDescription,ObjectType,FileName,PositionLeft,PositionTop,PercentageHorizontal,PercentageVertical,SizeHeight,SizeWidth,Color,CurrentView,LastFullImageWidth,LastFullImageHeight,MimeType) VALUES (@ScreenplayID,@Title,@Description,@TextDescription,@ObjectType,@FileName,@PositionLeft,@PositionTop,@PercentageHorizontal,@PercentageVertical,@SizeHeight,@SizeWidth,@Color,@CurrentView,@LastFullImageWidth,@LastFullImageHeight,@MimeType);SELECT last_insert_rowid() from AttachedObject", _database);

			AddParameters(ref cmd);
			
			_attachedObjectID = Convert.ToInt32(cmd.ExecuteScalar());
			_dirty = false;			
			
			cmd.Dispose();
		}
		
		/// <summary>
		/// Writes every column except the blobs to the row keyed by AttachedObjectID, but only when
		/// dirty. The flag is cleared only after ExecuteNonQuery returns, so a failed update leaves
		/// the object dirty for a retry. If no row has that id, the UPDATE changes nothing and the
		/// flag is still cleared.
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
				string strSQL = "UPDATE AttachedObject SET ScreenplayID = @ScreenplayID,Title = @Title,Description = @Description,TextDescription = @TextDescription,ObjectType = @ObjectType,FileName = @FileName,PositionLeft = @PositionLeft,PositionTop = @PositionTop,PercentageHorizontal = @PercentageHorizontal,PercentageVertical = @PercentageVertical,SizeHeight = @SizeHeight,SizeWidth = @SizeWidth,Color = @Color,CurrentView = @CurrentView,LastFullImageWidth = @LastFullImageWidth, LastFullImageHeight = @LastFullImageHeight, MimeType = @MimeType WHERE AttachedObjectID = " + _attachedObjectID;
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
		
		/// <summary>
		/// Removes the row by AttachedObjectID and clears dirty so a later Save does nothing; the
		/// in-memory values, including the id, remain.
		/// </summary>
		public void Delete()
		{
			SqliteCommand cmd;			
			cmd = new SqliteCommand();
			cmd.Connection = _database;
			
			try
			{
				string strSQL = "DELETE FROM AttachedObject WHERE AttachedObjectID = " + _attachedObjectID;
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
		/// Binds the seventeen named parameters that the INSERT and UPDATE statements share, taking
		/// values from the backing fields. Binding is by name, so this order need not match the
		/// column order in the SQL, but the names must match its placeholders.
		/// </summary>
		void AddParameters(ref SqliteCommand command)
		{
			
			command.Parameters.Add("@ScreenplayID", DbType.Int32);
			command.Parameters["@ScreenplayID"].Value = _screenplayID;
			
			command.Parameters.Add("@Title", DbType.String);
			command.Parameters["@Title"].Value = _title;
			
			command.Parameters.Add("@Description", DbType.String);
			command.Parameters["@Description"].Value = _description;
			
			command.Parameters.Add("@TextDescription", DbType.String);
			command.Parameters["@TextDescription"].Value = _textDescription;
			
			command.Parameters.Add("@ObjectType", DbType.Int16);
			command.Parameters["@ObjectType"].Value = _objectType;
			
			command.Parameters.Add("@FileName", DbType.String);
			command.Parameters["@FileName"].Value = _fileName;
			
			command.Parameters.Add("@PositionLeft", DbType.Int32);
			command.Parameters["@PositionLeft"].Value = _positionLeft;
								
			command.Parameters.Add("@PositionTop", DbType.Int32);
			command.Parameters["@PositionTop"].Value = _positionTop;
			
			command.Parameters.Add("@PercentageHorizontal", DbType.Single);
			command.Parameters["@PercentageHorizontal"].Value = _percentageHorizontal;
			
			command.Parameters.Add("@PercentageVertical", DbType.Single);
			command.Parameters["@PercentageVertical"].Value = _percentageVertical;
			
			command.Parameters.Add("@SizeHeight", DbType.Int32);
			command.Parameters["@SizeHeight"].Value = _sizeHeight;
			
			command.Parameters.Add("@SizeWidth", DbType.Int32);
			command.Parameters["@SizeWidth"].Value = _sizeWidth;

			command.Parameters.Add("@Color", DbType.Int16);
			command.Parameters["@Color"].Value = _color;

			command.Parameters.Add("@CurrentView", DbType.Int16);
			command.Parameters["@CurrentView"].Value = _currentView;

			command.Parameters.Add("@LastFullImageHeight", DbType.Int16);
			command.Parameters["@LastFullImageHeight"].Value = _lastFullImageHeight;
			
			command.Parameters.Add("@LastFullImageWidth", DbType.Int16);
			command.Parameters["@LastFullImageWidth"].Value = _lastFullImageWidth;
			
			command.Parameters.Add("@MimeType", DbType.String);
			command.Parameters["@MimeType"].Value = _mimeType;
		}
	
		/// <summary>
		/// Stores the stream's content in the binary AttachedObject column of the existing row.
		/// MemoryStream.ToArray copies all of its bytes regardless of Position. The row must
		/// already exist, so InsertIntoDatabase comes first, and the dirty flag is not involved.
		/// </summary>
		public void SaveObject(MemoryStream ObjectData)
		{
			SqliteCommand command = new SqliteCommand("UPDATE AttachedObject SET AttachedObject = @AttachedObject WHERE AttachedObjectID = " + _attachedObjectID, _database);

		    command.Parameters.Add("@AttachedObject", DbType.Binary);
			command.Parameters["@AttachedObject"].Value = ObjectData.ToArray();
			
			int affected = command.ExecuteNonQuery();
			
			command.Dispose();		
		}
		
		/// <summary>
		/// Same as SaveObject, but writes the Thumbnail column.
		/// </summary>
		public void SaveThumbnail(MemoryStream ThumbnailData)
		{
			SqliteCommand command = new SqliteCommand("UPDATE AttachedObject SET Thumbnail = @Thumbnail WHERE AttachedObjectID = " + _attachedObjectID, _database);
						
		    command.Parameters.Add("@Thumbnail", DbType.Binary);
			command.Parameters["@Thumbnail"].Value = ThumbnailData.ToArray();
			
			int affected = command.ExecuteNonQuery();

			command.Dispose();
		}
		
		/// <summary>
		/// Writes the stored AttachedObject blob to FileName, replacing any existing file. When no
		/// row matches, nothing is written. A NULL column fails the byte[] cast, and that exception
		/// propagates after the command is disposed.
		/// </summary>
		public void SaveAttachedObjectToFile(string FileName)
		{
			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT AttachedObject FROM AttachedObject WHERE AttachedObjectID = " + _attachedObjectID, _database);			
			
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader r = cmd.ExecuteReader();
				MemoryStream stream = new MemoryStream();
				
				while (r.Read())
				{
					byte[] blob = (byte[])r["AttachedObject"];
					File.WriteAllBytes(FileName, blob);
				}
				r.Close();
				r.Dispose();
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
		/// Returns null when no row matches. The reader and command are closed before returning.
		/// </summary>
		public byte[] GetThumbnail()
		{
			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT Thumbnail FROM AttachedObject WHERE AttachedObjectID = " + _attachedObjectID, _database);			
			
			cmd.CommandType = CommandType.Text;

			SqliteDataReader r = cmd.ExecuteReader();
			MemoryStream stream = new MemoryStream();
			byte[] ret = null;
			
			// Reads the blob in chunks through GetBytes; if several rows were read, the last one
			// wins.
			while (r.Read())
			{
				ret = GetBytes(r);
				stream = new MemoryStream(ret);
			}
			r.Close();
			r.Dispose();
			cmd.Dispose();
			
			return ret;
		}
		
		/// <summary>
		/// Returns the blob wrapped in a new MemoryStream positioned at 0; when no row matches, the
		/// caller gets an empty stream rather than null.
		/// </summary>
		public MemoryStream GetFullImage()
		{
			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT AttachedObject FROM AttachedObject WHERE AttachedObjectID = " + _attachedObjectID, _database);
			MemoryStream stream = new MemoryStream();
			
			cmd.CommandType = CommandType.Text;
			try
			{
				SqliteDataReader r = cmd.ExecuteReader();
				
				while (r.Read())
				{
				    stream = new MemoryStream(GetBytes(r));
				}
				r.Close();
				r.Dispose();
				return stream;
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
		/// Returns the blob as an array, or an empty array when no row matches, the column is NULL,
		/// or its length is zero.
		/// </summary>
		public byte[] GetFullImageBytes()
		{
			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT AttachedObject FROM AttachedObject WHERE AttachedObjectID = " + _attachedObjectID, _database);
			
			cmd.CommandType = CommandType.Text;
			
			byte[] blob = new byte[0];
			try
			{
				SqliteDataReader r = cmd.ExecuteReader();
				
				while (r.Read())
				{
					// GetBytes with a null buffer returns the total length of column 0, the only
					// selected column. The DBNull test comes first, so through && short-circuiting
					// neither the length probe nor the cast sees NULL.
					if (r["AttachedObject"] != (object)DBNull.Value && r.GetBytes(0, 0, null, 0, 0) > 0)
					{
						blob = (byte[])r["AttachedObject"];
					}
				}
				r.Close();
				r.Dispose();
				return blob;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}
			
		}
		
		/// <summary>
		/// Same as GetFullImageBytes, but reads the Thumbnail column.
		/// </summary>
		public byte[] GetThumbNailImageBytes()
		{
			SqliteCommand cmd;
			cmd = new SqliteCommand("SELECT Thumbnail FROM AttachedObject WHERE AttachedObjectID = " + _attachedObjectID, _database);
			
			cmd.CommandType = CommandType.Text;
		
			byte[] blob = new byte[0];
			
			try
			{
				SqliteDataReader r = cmd.ExecuteReader();
				
				while (r.Read())
				{
					if (r["Thumbnail"] != (object)DBNull.Value && r.GetBytes(0, 0, null, 0, 0) > 0)
					{
						blob = (byte[])r["Thumbnail"];
					}
				}
				r.Close();
				r.Dispose();
				return blob;
			}
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				cmd.Dispose();
			}			
		}
		
		/// <summary>
		/// Reads column 0 of the current row in 2048-byte chunks, advancing the source offset by
		/// each chunk's count until GetBytes returns 0. For a 5000-byte blob the loop copies 2048,
		/// 2048 and 904 bytes, then stops and returns all 5000.
		/// </summary>
		static byte[] GetBytes(SqliteDataReader reader)
		{
			  byte[] ouput = new byte[2048];
			  long num;
			  long startIndex = 0L;
			  reader.GetBytes(0, startIndex, ouput, 0, ouput.Length);
			
			  using (MemoryStream stream = new MemoryStream())
			  {
			     while ((num = reader.GetBytes(0, startIndex, ouput, 0, ouput.Length)) > 0L)
			     {
			        stream.Write(ouput, 0, (int)num);
			         startIndex += num;
			     }
			     return stream.ToArray();
			  }
		}
	}
	
	/// <summary>
	/// Orders by Color ascending, then by Title with string.CompareTo, which is culture-sensitive.
	/// A Color 1 item titled Map sorts before a Color 2 item titled Alpha, giving -1. Equal Color
	/// and Title give 0.
	/// </summary>
	public class SortAttachmentsByColor : IComparer<AttachedObject>
	{
	    public int Compare(AttachedObject myAttachedObject, AttachedObject inAttachedObject)
		{
		  	if (myAttachedObject.Color == inAttachedObject.Color)
			{
				return myAttachedObject.Title.CompareTo(inAttachedObject.Title);
			}
			else
			{
			if (myAttachedObject.Color > inAttachedObject.Color)
					return 1;
				else
					return -1;
			}
		}
	}
}

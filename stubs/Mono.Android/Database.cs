// Android stand-in: Android.Database — the cursor that ContentResolver.Query gives.
using System.Collections.Generic;

namespace Android.Database
{
	public interface ICursor : Android.Runtime.IJavaObject
	{
		bool MoveToFirst ();
		bool MoveToNext ();
		string GetString (int column);
		int Count { get; }
		void Close ();
	}

	/// <summary>A cursor over rows of one text column.</summary>
	public class ListCursor : Java.Lang.Object, ICursor
	{
		readonly IList<string> rows;
		int position = -1;
		public ListCursor (IList<string> rows) { this.rows = rows; }
		public int Count { get { return rows.Count; } }
		public bool MoveToFirst () { position = 0; return rows.Count > 0; }
		public bool MoveToNext () { position++; return position < rows.Count; }
		public string GetString (int column) { return rows [position]; }
		public void Close () { }
	}
}

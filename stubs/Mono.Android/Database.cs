// Android stand-in: Android.Database — the cursor that ContentResolver.Query gives.
using System.Collections.Generic;

namespace Android.Database
{
	public interface ICursor : Android.Runtime.IJavaObject
	{
		bool MoveToFirst ();
		string GetString (int column);
		void Close ();
	}

	/// <summary>A cursor over rows of one text column.</summary>
	public class ListCursor : Java.Lang.Object, ICursor
	{
		readonly IList<string> rows;
		int position = -1;
		public ListCursor (IList<string> rows) { this.rows = rows; }
		public bool MoveToFirst () { position = 0; return rows.Count > 0; }
		public string GetString (int column) { return rows [position]; }
		public void Close () { }
	}
}

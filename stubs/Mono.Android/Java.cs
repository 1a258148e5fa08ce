// Android stand-in: the Java types that the app names, as plain managed classes.
using System;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0 }

	public interface IJavaObject : IDisposable { }

	/// <summary>The generated Resource class calls this; here the ids are the designer's constants.</summary>
	public static class ResourceIdManager
	{
		public static void UpdateIdValues () { }
	}
}

namespace Java.Lang
{
	public class Object : Android.Runtime.IJavaObject
	{
		public virtual void Dispose () { }
		protected virtual void Dispose (bool disposing) { }
		public static implicit operator Object (int value) { return new Boxed (value); }
		public static explicit operator int (Object value) { return Convert.ToInt32 (((Boxed)value).Value); }
		public static Object FromObject (object value) { return value as Object ?? new Boxed (value); }
	}

	/// <summary>A managed value carried where the Java API hands objects around.</summary>
	public partial class Boxed : Object
	{
		public readonly object Value;
		public Boxed (object value) { Value = value; }
		public override string ToString () { return Convert.ToString (Value); }
		public override bool Equals (object obj) { return obj is Boxed b && Equals (Value, b.Value); }
		public override int GetHashCode () { return Value == null ? 0 : Value.GetHashCode (); }
	}

	/// <summary>The app names it in a using alias only.</summary>
	public sealed class String : Object { }
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string path;
		public File (string path) { this.path = path; }
		public File (File dir, string name) { path = System.IO.Path.Combine (dir.path, name); }
		public string Path { get { return path; } }
		public string AbsolutePath { get { return System.IO.Path.GetFullPath (path); } }
		public bool Exists () { return System.IO.File.Exists (path) || System.IO.Directory.Exists (path); }
		public bool Mkdirs () { if (Exists ()) return false; System.IO.Directory.CreateDirectory (path); return true; }
		public override string ToString () { return path; }
	}
}

namespace Java.Util
{
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid guid;
		UUID (Guid guid) { this.guid = guid; }
		public static UUID RandomUUID () { return new UUID (Guid.NewGuid ()); }
		public override string ToString () { return guid.ToString (); }
	}
}

// Android stand-in: the Java types that the app names, as plain managed classes.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

	/// <summary>The generated Resource class calls this; here the ids are the designer's constants.</summary>
	public static class ResourceIdManager
	{
		public static void UpdateIdValues () { }
	}

	[AttributeUsage (AttributeTargets.All, AllowMultiple = true)]
	public class RegisterAttribute : Attribute { public RegisterAttribute (string name) { } }

	[AttributeUsage (AttributeTargets.All)]
	public class PreserveAttribute : Attribute { }
}

namespace Java.Lang
{
	public class Object : Android.Runtime.IJavaObject
	{
		public Object () { }
		public Object (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
		public IntPtr Handle { get { return IntPtr.Zero; } }
		public virtual void Dispose () { }
		protected virtual void Dispose (bool disposing) { }
		public static implicit operator Object (int value) { return new Boxed (value); }
		public static implicit operator Object (long value) { return new Boxed (value); }
		public static implicit operator Object (bool value) { return new Boxed (value); }
		public static implicit operator Object (string value) { return value == null ? null : new String (value); }
		public static explicit operator int (Object value) { return Convert.ToInt32 (((Boxed)value).Value); }
		public static explicit operator long (Object value) { return Convert.ToInt64 (((Boxed)value).Value); }
		public static explicit operator string (Object value) { return value == null ? null : value.ToString (); }
		public static Object FromObject (object value) { return value as Object ?? new Boxed (value); }
	}

	/// <summary>A managed value carried where the Java API hands objects around. Like Xamarin's Java.Lang.Integer
	/// and its kin it is IConvertible, so Convert.ToInt16 (view.Tag) gives the number back.</summary>
	public class Boxed : Object, IConvertible
	{
		public readonly object Value;
		public Boxed (object value) { Value = value; }
		public override string ToString () { return Convert.ToString (Value); }
		public override bool Equals (object obj) { return obj is Boxed b && Equals (Value, b.Value); }
		public override int GetHashCode () { return Value == null ? 0 : Value.GetHashCode (); }
		IConvertible V { get { return (IConvertible)Value; } }
		public TypeCode GetTypeCode () { return V.GetTypeCode (); }
		public bool ToBoolean (IFormatProvider p) { return V.ToBoolean (p); }
		public char ToChar (IFormatProvider p) { return V.ToChar (p); }
		public sbyte ToSByte (IFormatProvider p) { return V.ToSByte (p); }
		public byte ToByte (IFormatProvider p) { return V.ToByte (p); }
		public short ToInt16 (IFormatProvider p) { return V.ToInt16 (p); }
		public ushort ToUInt16 (IFormatProvider p) { return V.ToUInt16 (p); }
		public int ToInt32 (IFormatProvider p) { return V.ToInt32 (p); }
		public uint ToUInt32 (IFormatProvider p) { return V.ToUInt32 (p); }
		public long ToInt64 (IFormatProvider p) { return V.ToInt64 (p); }
		public ulong ToUInt64 (IFormatProvider p) { return V.ToUInt64 (p); }
		public float ToSingle (IFormatProvider p) { return V.ToSingle (p); }
		public double ToDouble (IFormatProvider p) { return V.ToDouble (p); }
		public decimal ToDecimal (IFormatProvider p) { return V.ToDecimal (p); }
		public DateTime ToDateTime (IFormatProvider p) { return V.ToDateTime (p); }
		public string ToString (IFormatProvider p) { return V.ToString (p); }
		public object ToType (Type type, IFormatProvider p) { return V.ToType (type, p); }
	}

	public interface ICharSequence : IEnumerable<char> { int Length (); }

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String (string value) { this.value = value ?? ""; }
		public int Length () { return value.Length; }
		public override string ToString () { return value; }
		public IEnumerator<char> GetEnumerator () { return value.GetEnumerator (); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () { return value.GetEnumerator (); }
	}

	public interface IRunnable { void Run (); }

	public class Runnable : Object, IRunnable
	{
		readonly Action action;
		public Runnable (Action action) { this.action = action; }
		public void Run () { action (); }
	}

	public class Exception : System.Exception
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		readonly string path;
		public File (string path) { this.path = path; }
		public File (File dir, string name) { path = System.IO.Path.Combine (dir.path, name); }
		public File (string dir, string name) { path = System.IO.Path.Combine (dir, name); }
		public string Path { get { return path; } }
		public string AbsolutePath { get { return System.IO.Path.GetFullPath (path); } }
		public string Name { get { return System.IO.Path.GetFileName (path); } }
		public bool Exists () { return System.IO.File.Exists (path) || System.IO.Directory.Exists (path); }
		public bool Mkdirs () { if (Exists ()) return false; System.IO.Directory.CreateDirectory (path); return true; }
		public bool IsDirectory { get { return System.IO.Directory.Exists (path); } }
		public bool Delete () { if (!System.IO.File.Exists (path)) return false; System.IO.File.Delete (path); return true; }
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

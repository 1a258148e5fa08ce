// Android stand-in: a boxed number converts as its value does, as Xamarin's Java.Lang.Integer and its kin are
// IConvertible (the app reads a view's Tag back with Convert.ToInt32).
using System;

namespace Java.Lang
{
	public partial class Boxed : IConvertible
	{
		IConvertible C { get { return (IConvertible)Value; } }
		public TypeCode GetTypeCode () { return C.GetTypeCode (); }
		bool IConvertible.ToBoolean (IFormatProvider p) { return C.ToBoolean (p); }
		byte IConvertible.ToByte (IFormatProvider p) { return C.ToByte (p); }
		char IConvertible.ToChar (IFormatProvider p) { return C.ToChar (p); }
		DateTime IConvertible.ToDateTime (IFormatProvider p) { return C.ToDateTime (p); }
		decimal IConvertible.ToDecimal (IFormatProvider p) { return C.ToDecimal (p); }
		double IConvertible.ToDouble (IFormatProvider p) { return C.ToDouble (p); }
		short IConvertible.ToInt16 (IFormatProvider p) { return C.ToInt16 (p); }
		int IConvertible.ToInt32 (IFormatProvider p) { return C.ToInt32 (p); }
		long IConvertible.ToInt64 (IFormatProvider p) { return C.ToInt64 (p); }
		sbyte IConvertible.ToSByte (IFormatProvider p) { return C.ToSByte (p); }
		float IConvertible.ToSingle (IFormatProvider p) { return C.ToSingle (p); }
		string IConvertible.ToString (IFormatProvider p) { return C.ToString (p); }
		object IConvertible.ToType (Type t, IFormatProvider p) { return C.ToType (t, p); }
		ushort IConvertible.ToUInt16 (IFormatProvider p) { return C.ToUInt16 (p); }
		uint IConvertible.ToUInt32 (IFormatProvider p) { return C.ToUInt32 (p); }
		ulong IConvertible.ToUInt64 (IFormatProvider p) { return C.ToUInt64 (p); }
	}
}

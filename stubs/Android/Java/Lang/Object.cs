// Stand-in of Java.Lang.Object (part of the Android stand-in, see README.md).
using System;

namespace Java.Lang
{
	public partial class Object : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>java.lang.String: the text a preference change passes as its new value.</summary>
	public sealed partial class String : Object
	{
		readonly string _value;
		public String(string value) { _value = value ?? string.Empty; }
		public override string ToString() { return _value; }
		public override bool Equals(object obj) { return obj is String s && s._value == _value; }
		public override int GetHashCode() { return _value.GetHashCode(); }
	}

	/// <summary>java.lang.Boolean: the value a check box preference change passes.</summary>
	public sealed partial class Boolean : Object
	{
		public Boolean(bool value) { BooleanValue = value; }
		public bool BooleanValue { get; private set; }
		public override string ToString() { return BooleanValue ? "true" : "false"; }
	}
}

// Stand-in of Android.OS.Bundle and IParcelable (part of the Android stand-in, see README.md):
// a key-value holder for intent extras.
using System.Collections.Generic;

namespace Android.OS
{
	public partial interface IParcelable
	{
	}

	public sealed partial class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public Bundle() { }
		public Bundle(Bundle other) { if (other != null) foreach (var kv in other.Values) Values[kv.Key] = kv.Value; }

		public int Size() { return Values.Count; }
		public bool ContainsKey(string key) { return Values.ContainsKey(key); }
		public ICollection<string> KeySet() { return Values.Keys; }
		public object Get(string key) { return Values.TryGetValue(key, out var v) ? v : null; }
		public void Remove(string key) { Values.Remove(key); }

		public void PutString(string key, string value) { Values[key] = value; }
		public void PutInt(string key, int value) { Values[key] = value; }
		public void PutLong(string key, long value) { Values[key] = value; }
		public void PutBoolean(string key, bool value) { Values[key] = value; }
		public void PutDouble(string key, double value) { Values[key] = value; }
		public void PutParcelable(string key, IParcelable value) { Values[key] = value; }

		public string GetString(string key) { return Get(key) as string; }
		public string GetString(string key, string defaultValue) { return Get(key) as string ?? defaultValue; }
		public int GetInt(string key, int defaultValue = 0) { return Get(key) is int v ? v : defaultValue; }
		public long GetLong(string key, long defaultValue = 0) { return Get(key) is long v ? v : defaultValue; }
		public bool GetBoolean(string key, bool defaultValue = false) { return Get(key) is bool v ? v : defaultValue; }
		public double GetDouble(string key, double defaultValue = 0) { return Get(key) is double v ? v : defaultValue; }
		public IParcelable GetParcelable(string key) { return Get(key) as IParcelable; }
	}
}

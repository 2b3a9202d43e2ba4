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
		public ICollection<string> KeySet() { return Values.Keys; }
		public object Get(string key) { return Values.TryGetValue(key, out var v) ? v : null; }

		public void PutString(string key, string value) { Values[key] = value; }
		public void PutParcelable(string key, IParcelable value) { Values[key] = value; }

		public string GetString(string key) { return Get(key) as string; }
	}
}

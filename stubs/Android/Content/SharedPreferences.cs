// Stand-in of Android.Content.ISharedPreferences and its editor (part of the Android stand-in, see
// README.md): each named store is an XML file under <data folder>/shared_prefs, as on a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public partial interface ISharedPreferences
	{
		/// <summary>
		/// A stored value of another type throws InvalidCastException in this stub, where Android
		/// throws ClassCastException; GetInt on a key saved as a long fails the same way.
		/// </summary>
		bool Contains(string key);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public partial interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Clear();
		bool Commit();
	}

	/// <summary>One store: values in memory, written whole to its file on each commit.</summary>
	internal sealed partial class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> Stores = new Dictionary<string, SharedPreferences>();
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		readonly string _file;

		internal static SharedPreferences Get(string name)
		{
			lock (Stores)
			{
				if (!Stores.TryGetValue(name, out var s))
					Stores[name] = s = new SharedPreferences(Path.Combine(Android.Host.Platform.DataDir, "shared_prefs", name + ".xml"));
				return s;
			}
		}

		SharedPreferences(string file)
		{
			_file = file;
			if (!File.Exists(file)) return;
			foreach (var e in XDocument.Load(file).Root.Elements())
			{
				string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
				switch (e.Name.LocalName)
				{
					case "string": _values[key] = e.Value; break;
					case "int": _values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
					case "long": _values[key] = long.Parse(v, CultureInfo.InvariantCulture); break;
					case "float": _values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
					case "boolean": _values[key] = v == "true"; break;
				}
			}
		}
		public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }

		T Read<T>(string key, T defValue)
		{
			lock (_values)
			{
				if (!_values.TryGetValue(key, out var v)) return defValue;
				if (v is T t) return t;
				throw new InvalidCastException(v.GetType().Name + " cannot be cast to " + typeof(T).Name + " (key " + key + ")");
			}
		}

		public string GetString(string key, string defValue) { return Read(key, defValue); }
		public int GetInt(string key, int defValue) { return Read(key, defValue); }
		public bool GetBoolean(string key, bool defValue) { return Read(key, defValue); }
		public ISharedPreferencesEditor Edit() { return new Editor(this); }

		void Save()
		{
			var root = new XElement("map");
			foreach (var kv in _values.OrderBy(k => k.Key, StringComparer.Ordinal))
			{
				var n = new XAttribute("name", kv.Key);
				switch (kv.Value)
				{
					case string s: root.Add(new XElement("string", n, s)); break;
					case bool b: root.Add(new XElement("boolean", n, new XAttribute("value", b ? "true" : "false"))); break;
					default:
						var kind = kv.Value is int ? "int" : kv.Value is long ? "long" : "float";
						root.Add(new XElement(kind, n, new XAttribute("value", Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
						break;
				}
			}
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			new XDocument(root).Save(_file);
		}

		sealed partial class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _prefs;
			readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
			readonly object _removed = new object();
			bool _clear;

			internal Editor(SharedPreferences prefs) { _prefs = prefs; }

			ISharedPreferencesEditor Put(string key, object value) { lock (_changes) _changes[key] = value ?? _removed; return this; }
			public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
			public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
			public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }
			public ISharedPreferencesEditor Clear() { _clear = true; return this; }

			/// <summary>
			/// This stub returns true every time, and a failed write throws out of Save. Android's
			/// commit returns false when the values could not be written to storage.
			/// </summary>
			public bool Commit()
			{
				lock (_prefs._values)
				{
					if (_clear) _prefs._values.Clear();
					lock (_changes)
						foreach (var kv in _changes)
							if (kv.Value == _removed) _prefs._values.Remove(kv.Key);
							else _prefs._values[kv.Key] = kv.Value;
					_changes.Clear();
					_clear = false;
					_prefs.Save();
				}
				return true;
			}
		}
	}
}

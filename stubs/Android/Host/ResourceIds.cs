// Stand-in of the Android resource table (part of the Android stand-in, see README.md): maps the
// app's Resource constants (read by reflection on Brirarel.Resource's nested classes) to their
// kind, name and file under Platform.ResourcesDir.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.Host
{
	public static partial class ResourceIds
	{
		static Dictionary<int, Tuple<string, string>> _byId;
		static Dictionary<string, int> _byName;
		static Assembly _loadedFrom;

		static void Load()
		{
			if (_byId != null && _loadedFrom == Platform.AppAssembly)
				return;
			var byId = new Dictionary<int, Tuple<string, string>>();
			var byName = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			var res = Platform.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null && t.Namespace == "Brirarel")
				?? Platform.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
			if (res != null)
				foreach (var kind in res.GetNestedTypes())
					foreach (var f in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
						if (f.IsLiteral && f.FieldType == typeof(int))
						{
							int id = (int)f.GetRawConstantValue();
							string k = kind.Name.ToLowerInvariant();
							byId[id] = Tuple.Create(k, f.Name);
							byName[k + "/" + f.Name] = id;
						}
			_byName = byName;
			_loadedFrom = Platform.AppAssembly;
			_byId = byId;
		}

		/// <summary>Constant name of an id (e.g. "lstView"), or null.</summary>
		public static string NameOf(int id)
		{
			Load();
			if (_byId.TryGetValue(id, out var v))
				return v.Item2;
			if (id == Android.Resource.Id.Title) return "android:title";
			return null;
		}

		/// <summary>Id of a constant by kind and name (case-insensitive), 0 if none.</summary>
		public static int IdOf(string kind, string name)
		{
			Load();
			return _byName.TryGetValue(kind.ToLowerInvariant() + "/" + name, out var id) ? id : 0;
		}

		/// <summary>The resource's file under Platform.ResourcesDir (layout/NAME.xml, xml/NAME.xml,
		/// drawable/NAME.png|.xml|.jpg), matched case-insensitively, or null when absent.</summary>
		public static string PathOf(int id)
		{
			Load();
			if (!_byId.TryGetValue(id, out var v))
				return null;
			return FindFile(v.Item1, v.Item2);
		}

		public static string FindFile(string kind, string name)
		{
			var dirs = Directory.Exists(Platform.ResourcesDir)
				? Directory.GetDirectories(Platform.ResourcesDir).Where(d => System.IO.Path.GetFileName(d).Split('-')[0].Equals(kind, StringComparison.OrdinalIgnoreCase))
					.OrderBy(d => d.Length).ToList()
				: new List<string>();
			string plain = name.Length > 1 && name[0] == '_' && char.IsDigit(name[1]) ? name.Substring(1) : name;
			foreach (var dir in dirs)
				foreach (var file in Directory.GetFiles(dir))
				{
					string n = System.IO.Path.GetFileNameWithoutExtension(file);
					if (n.EndsWith(".9")) n = n.Substring(0, n.Length - 2);
					if (n.Equals(name, StringComparison.OrdinalIgnoreCase) || n.Equals(plain, StringComparison.OrdinalIgnoreCase))
						return file;
				}
			return null;
		}
	}
}

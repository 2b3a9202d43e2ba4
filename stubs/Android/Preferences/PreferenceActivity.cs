// Stand-in of Android.Preferences.PreferenceActivity (part of the Android stand-in, see README.md):
// reads a Resources/xml preference screen into the Preference tree and shows it as a list (one row
// per category and preference: title, summary, value or check box); a tap on a row clicks it.
using System.Collections.Generic;
using System.Xml.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
	public partial class PreferenceActivity : Activity
	{
		ListView _list;
		RowsAdapter _adapter;
		bool _notifyPosted;

		public PreferenceScreen PreferenceScreen { get; set; }

		public Preference FindPreference(string key) { return PreferenceScreen?.FindPreference(key); }

		/// <summary>Adds the preferences of a Resources/xml file (android:key, title, summary,
		/// defaultValue) to the screen.</summary>
		public void AddPreferencesFromResource(int preferencesResId)
		{
			var path = Android.Host.ResourceIds.PathOf(preferencesResId) ?? throw new InflateException("no preference XML for id " + preferencesResId);
			var root = XDocument.Load(path).Root;
			if (PreferenceScreen == null)
				PreferenceScreen = (PreferenceScreen)Make(root);
			foreach (var e in root.Elements())
				PreferenceScreen.AddPreference(Make(e));
			PreferenceGroup.SetOwner(PreferenceScreen, this);
			Init(PreferenceScreen);
			if (_list == null)
			{
				_list = new ListView(this) { Id = Android.Resource.Id.List };
				_adapter = new RowsAdapter(this);
				_list.Adapter = _adapter;
				_list.ItemClick += (s, e) => _adapter.Rows[e.Position].PerformClick();
				SetContentView(_list);
			}
			PreferencesChanged();
		}

		static void Init(Preference p)
		{
			p.SetInitialValue();
			if (p is PreferenceGroup g)
				for (int i = 0; i < g.PreferenceCount; i++) Init(g.GetPreference(i));
		}

		Preference Make(XElement e)
		{
			XNamespace a = "http://schemas.android.com/apk/res/android";
			Preference p;
			switch (e.Name.LocalName)
			{
				case "PreferenceScreen": p = new PreferenceScreen(this); break;
				case "PreferenceCategory": p = new PreferenceCategory(this); break;
				case "CheckBoxPreference": p = new CheckBoxPreference(this); break;
				case "EditTextPreference": p = new EditTextPreference(this); break;
				case "ListPreference": p = new ListPreference(this); break;
				case "Preference": p = new Preference(this); break;
				// Only these six element names are known. Android's preference inflater also
				// builds other Preference classes, including custom ones named in the XML, and
				// those throw here.
				default: throw new InflateException("unknown preference element " + e.Name.LocalName);
			}
			p.Key = (string)e.Attribute(a + "key");
			p.Title = (string)e.Attribute(a + "title");
			p.Summary = (string)e.Attribute(a + "summary");
			p.DefaultText = (string)e.Attribute(a + "defaultValue");
			if (p is DialogPreference d) d.DialogTitle = (string)e.Attribute(a + "dialogTitle");
			if (p is PreferenceGroup g && !(p is PreferenceScreen && e == e.Document?.Root))
				foreach (var c in e.Elements()) g.AddPreference(Make(c));
			return p;
		}

		/// <summary>A preference changed: the list is redrawn once the current UI work is done.</summary>
		internal void PreferencesChanged()
		{
			if (_adapter == null || _notifyPosted) return;
			_notifyPosted = true;
			new Handler(Looper.MainLooper).Post(() => { _notifyPosted = false; _adapter.Refresh(); });
		}

		sealed class RowsAdapter : BaseAdapter
		{
			readonly PreferenceActivity _owner;
			internal List<Preference> Rows = new List<Preference>();

			internal RowsAdapter(PreferenceActivity owner) { _owner = owner; }

			internal void Refresh()
			{
				var rows = new List<Preference>();
				Flatten(_owner.PreferenceScreen, rows);
				Rows = rows;
				NotifyDataSetChanged();
			}

			static void Flatten(PreferenceGroup g, List<Preference> rows)
			{
				for (int i = 0; i < g.PreferenceCount; i++)
				{
					var p = g.GetPreference(i);
					rows.Add(p);
					// A nested PreferenceScreen is shown as one row and its children are not
					// listed. Tapping it opens nothing, since its OnClick is empty, whereas on
					// Android it opens its own screen.
					if (p is PreferenceCategory c) Flatten(c, rows);
				}
			}

			public override int Count { get { return Rows.Count; } }
			public override long GetItemId(int position) { return position; }
			public override bool IsEnabled(int position) { return !(Rows[position] is PreferenceCategory); }

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				var p = Rows[position];
				var row = new LinearLayout(_owner) { Orientation = Orientation.Vertical };
				row.AddView(new TextView(_owner) { Id = Android.Resource.Id.Title, Text = p.Title ?? "" });
				if (!(p is PreferenceCategory))
				{
					if (!string.IsNullOrEmpty(p.Summary)) row.AddView(new TextView(_owner) { Id = Android.Resource.Id.Summary, Text = p.Summary });
					if (p.ShownValue != null) row.AddView(new TextView(_owner) { Text = p.ShownValue });
					if (p is TwoStatePreference t) row.AddView(new CheckBox(_owner) { Checked = t.Checked });
				}
				return row;
			}
		}
	}
}

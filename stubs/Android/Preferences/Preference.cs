// Stand-in of Android.Preferences' Preference classes (part of the Android stand-in, see
// README.md): a preference tree whose values live in the default SharedPreferences store. A user's
// change goes through the change listener first (false keeps the old value); a value set from code
// is stored at once.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;

namespace Android.Preferences
{
	public static partial class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences(Context context)
		{
			// A null context falls back to the host's package name here. On Android, a null
			// context fails, because the package name is read from the context.
			return SharedPreferences.Get((context?.PackageName ?? Android.Host.Platform.PackageName) + "_preferences");
		}
	}

	public partial class Preference : Java.Lang.Object
	{
		public interface IOnPreferenceChangeListener { bool OnPreferenceChange(Preference preference, Java.Lang.Object newValue); }
		public interface IOnPreferenceClickListener { bool OnPreferenceClick(Preference preference); }

		public partial class PreferenceClickEventArgs : EventArgs
		{
			public PreferenceClickEventArgs(bool handled, Preference preference) { Handled = handled; Preference = preference; }
			public bool Handled { get; set; }
			public Preference Preference { get; private set; }
		}

		string _title, _summary;

		public Preference(Context context) { Context = context; }

		public Context Context { get; private set; }
		public string Key { get; set; }
		public string Title { get { return _title; } set { _title = value; NotifyChanged(); } }
		public string Summary { get { return _summary; } set { _summary = value; NotifyChanged(); } }
		/// <summary>
		/// The widget layout is only stored here. PreferenceActivity's rows never inflate it, while
		/// Android places it in the row's widget area.
		/// </summary>
		public int WidgetLayoutResource { get; set; }
		public PreferenceGroup Parent { get; internal set; }
		public ISharedPreferences SharedPreferences { get { return PreferenceManager.GetDefaultSharedPreferences(Context); } }
		public IOnPreferenceChangeListener OnPreferenceChangeListener { get; set; }
		public IOnPreferenceClickListener OnPreferenceClickListener { get; set; }
		public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

		/// <summary>The default value as text (from the XML's android:defaultValue or SetDefaultValue).</summary>
		internal string DefaultText;
		public void SetDefaultValue(Java.Lang.Object defaultValue) { DefaultText = defaultValue?.ToString(); }

		/// <summary>The screen showing this preference, told of each change.</summary>
		internal PreferenceActivity Owner;
		protected void NotifyChanged() { Owner?.PreferencesChanged(); }

		/// <summary>
		/// Here, only a non-empty key decides whether a value is saved. Android also needs the
		/// preference to be persistent and attached to a preference manager, and this stub has
		/// neither.
		/// </summary>
		protected bool ShouldPersist { get { return !string.IsNullOrEmpty(Key); } }
		protected string GetPersistedString(string defaultReturnValue) { return ShouldPersist ? SharedPreferences.GetString(Key, defaultReturnValue) : defaultReturnValue; }
		protected bool GetPersistedBoolean(bool defaultReturnValue) { return ShouldPersist ? SharedPreferences.GetBoolean(Key, defaultReturnValue) : defaultReturnValue; }
		protected void PersistString(string value) { if (ShouldPersist) SharedPreferences.Edit().PutString(Key, value).Commit(); NotifyChanged(); }
		protected void PersistBoolean(bool value) { if (ShouldPersist) SharedPreferences.Edit().PutBoolean(Key, value).Commit(); NotifyChanged(); }

		/// <summary>Asks the change listener; true lets the new value be stored.</summary>
		protected bool CallChangeListener(Java.Lang.Object newValue)
		{
			return OnPreferenceChangeListener == null || OnPreferenceChangeListener.OnPreferenceChange(this, newValue);
		}

		/// <summary>The user tapped it: its own action (toggle, dialog), then the click listener
		/// and handlers.</summary>
		internal void PerformClick()
		{
			// PreferenceClick is a separate event here and runs only when no click listener
			// returned true. In Xamarin, the PreferenceClick event and the
			// OnPreferenceClickListener property share one listener.
			OnClick();
			if (OnPreferenceClickListener != null && OnPreferenceClickListener.OnPreferenceClick(this)) return;
			PreferenceClick?.Invoke(this, new PreferenceClickEventArgs(true, this));
		}

		protected virtual void OnClick() { }

		/// <summary>The value shown beside the title (none for a plain preference).</summary>
		internal virtual string ShownValue { get { return null; } }

		/// <summary>On joining a screen: a default value is stored when nothing is stored yet.</summary>
		internal virtual void SetInitialValue() { }
	}

	public partial class PreferenceGroup : Preference
	{
		readonly List<Preference> _children = new List<Preference>();

		public PreferenceGroup(Context context) : base(context) { }

		public int PreferenceCount { get { return _children.Count; } }
		public Preference GetPreference(int index) { return _children[index]; }

		public bool AddPreference(Preference preference)
		{
			if (_children.Contains(preference)) return true;
			_children.Add(preference);
			preference.Parent = this;
			SetOwner(preference, Owner);
			NotifyChanged();
			return true;
		}

		public bool RemovePreference(Preference preference)
		{
			bool removed = _children.Remove(preference);
			if (removed) { preference.Parent = null; NotifyChanged(); }
			return removed;
		}

		public Preference FindPreference(string key)
		{
			if (Key == key) return this;
			foreach (var p in _children)
			{
				if (p.Key == key) return p;
				if (p is PreferenceGroup g && g.FindPreference(key) is Preference f) return f;
			}
			return null;
		}

		internal static void SetOwner(Preference p, PreferenceActivity owner)
		{
			p.Owner = owner;
			if (p is PreferenceGroup g)
				foreach (var c in g._children) SetOwner(c, owner);
		}
	}

	public partial class PreferenceCategory : PreferenceGroup
	{
		public PreferenceCategory(Context context) : base(context) { }
	}

	public sealed partial class PreferenceScreen : PreferenceGroup
	{
		public PreferenceScreen(Context context) : base(context) { }
	}

	public abstract partial class DialogPreference : Preference
	{
		protected DialogPreference(Context context) : base(context) { }

		public string DialogTitle { get; set; }
		public int DialogIconId { get; private set; }
		public void SetDialogIcon(int dialogIconRes) { DialogIconId = dialogIconRes; }
		public AlertDialog Dialog { get; private set; }

		protected override void OnClick()
		{
			var b = new AlertDialog.Builder(Context).SetTitle(DialogTitle ?? Title);
			if (DialogIconId != 0) b.SetIcon(DialogIconId);
			PrepareDialog(b);
			Dialog = b.Create();
			Dialog.Show();
		}

		protected abstract void PrepareDialog(AlertDialog.Builder builder);
	}

	public partial class EditTextPreference : DialogPreference
	{
		string _text;
		bool _loaded;

		public EditTextPreference(Context context) : base(context) { }

		/// <summary>The stored text (the default until one is stored); setting it stores it.</summary>
		public string Text
		{
			get { if (!_loaded) { _text = GetPersistedString(DefaultText); _loaded = true; } return _text; }
			set { _text = value; _loaded = true; PersistString(value); }
		}

		public EditText EditText { get; private set; }

		protected override void PrepareDialog(AlertDialog.Builder builder)
		{
			EditText = new EditText(Context) { Text = Text };
			builder.SetView(EditText);
			// The button labels are fixed English text here. Android takes them from its own
			// localized OK and Cancel strings.
			builder.SetPositiveButton("OK", (s, e) =>
			{
				var value = EditText.Text;
				if (CallChangeListener(new Java.Lang.String(value))) Text = value;
			});
			builder.SetNegativeButton("Cancel", (s, e) => { });
		}

		internal override string ShownValue { get { return Text; } }
		internal override void SetInitialValue() { if (DefaultText != null && ShouldPersist && !SharedPreferences.Contains(Key)) Text = DefaultText; }
	}

	public partial class ListPreference : DialogPreference
	{
		string _value;
		bool _loaded;

		public ListPreference(Context context) : base(context) { }
		internal string[] Entries = new string[0], EntryValues = new string[0];
		public void SetEntries(string[] entries) { Entries = entries ?? new string[0]; NotifyChanged(); }
		public void SetEntryValues(string[] entryValues) { EntryValues = entryValues ?? new string[0]; }

		/// <summary>The stored value (the default until one is stored); setting it stores it.</summary>
		public string Value
		{
			get { if (!_loaded) { _value = GetPersistedString(DefaultText); _loaded = true; } return _value; }
			set { _value = value; _loaded = true; PersistString(value); }
		}

		public void SetValueIndex(int index) { Value = EntryValues[index]; }
		public int FindIndexOfValue(string value) { return Array.IndexOf(EntryValues, value); }
		public string Entry { get { int i = FindIndexOfValue(Value); return i >= 0 && i < Entries.Length ? Entries[i] : null; } }

		protected override void PrepareDialog(AlertDialog.Builder builder)
		{
			builder.SetSingleChoiceItems(Entries, FindIndexOfValue(Value), (s, e) =>
			{
				Dialog.Dismiss();
				var value = EntryValues[e.Which];
				if (CallChangeListener(new Java.Lang.String(value))) Value = value;
			});
			builder.SetNegativeButton("Cancel", (s, e) => { });
		}

		internal override string ShownValue { get { return Entry; } }
		internal override void SetInitialValue() { if (DefaultText != null && ShouldPersist && !SharedPreferences.Contains(Key)) Value = DefaultText; }
	}

	public abstract partial class TwoStatePreference : Preference
	{
		bool _checked, _loaded;

		protected TwoStatePreference(Context context) : base(context) { }

		/// <summary>The stored state (the default until one is stored); setting it stores it.</summary>
		public bool Checked
		{
			get { if (!_loaded) { _checked = GetPersistedBoolean(DefaultText == "true"); _loaded = true; } return _checked; }
			set { _checked = value; _loaded = true; PersistBoolean(value); }
		}

		internal override void SetInitialValue() { if (DefaultText != null && ShouldPersist && !SharedPreferences.Contains(Key)) Checked = DefaultText == "true"; }

		protected override void OnClick()
		{
			bool value = !Checked;
			if (CallChangeListener(new Java.Lang.Boolean(value))) Checked = value;
		}
	}

	public partial class CheckBoxPreference : TwoStatePreference
	{
		public CheckBoxPreference(Context context) : base(context) { }
	}
}

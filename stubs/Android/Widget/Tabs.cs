// Stand-in of Android.Widget.TabHost and TabWidget (part of the Android stand-in, see README.md):
// tabs with indicators (a LinearLayout holding an ImageView android:id/icon and a TextView
// android:id/title); a tab made with an Intent shows its child activity's window, started through
// the LocalActivityManager given to Setup.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public partial class TabHost : FrameLayout
	{
		public TabHost(Context context) : base(context) { }

		public class TabChangeEventArgs : EventArgs
		{
			public TabChangeEventArgs(string tabId) { TabId = tabId; }
			public string TabId { get; private set; }
		}

		public partial class TabSpec : Java.Lang.Object
		{
			internal string Label;
			internal Android.Graphics.Drawables.Drawable Icon;
			internal Intent ContentIntent;
			internal View Content;

			internal TabSpec(string tag) { Tag = tag; }
			public string Tag { get; private set; }
			public TabSpec SetIndicator(string label, Android.Graphics.Drawables.Drawable icon) { Label = label; Icon = icon; return this; }
			public TabSpec SetContent(Intent intent) { ContentIntent = intent; return this; }
		}

		readonly List<TabSpec> _tabs = new List<TabSpec>();
		LocalActivityManager _manager;
		int _current = -1;
		TabWidget _tabWidget;
		FrameLayout _content;

		public event EventHandler<TabChangeEventArgs> TabChanged;

		public TabWidget TabWidget { get { return _tabWidget; } }
		public string CurrentTabTag { get { return _current >= 0 ? _tabs[_current].Tag : null; } }

		public void Setup()
		{
			_tabWidget = FindViewById(Android.Resource.Id.Tabs) as TabWidget;
			_content = FindViewById(Android.Resource.Id.Tabcontent) as FrameLayout;
			if (_tabWidget == null || _content == null)
				throw new InvalidOperationException("Your TabHost must have a TabWidget whose id attribute is 'android.R.id.tabs' and a FrameLayout whose id is 'android.R.id.tabcontent'");
			_tabWidget.Host = this;
		}

		public void Setup(LocalActivityManager activityGroup)
		{
			Setup();
			_manager = activityGroup;
		}

		public TabSpec NewTabSpec(string tag) { return new TabSpec(tag); }

		/// <summary>
		/// Android's TabHost.addTab throws IllegalArgumentException when the spec has no indicator
		/// or no content. This stub accepts both: the indicator gets a null label and the tab shows
		/// nothing.
		/// </summary>
		public void AddTab(TabSpec spec)
		{
			var indicator = new LinearLayout(Context) { Orientation = Orientation.Vertical, Focusable = true };
			indicator.SetGravity(GravityFlags.Center);
			var icon = new ImageView(Context) { Id = Android.Resource.Id.Icon };
			if (spec.Icon != null) icon.SetImageDrawable(spec.Icon);
			indicator.AddView(icon);
			indicator.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = spec.Label, Gravity = GravityFlags.Center });
			_tabWidget.AddView(indicator, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1));
			_tabs.Add(spec);
			if (_current == -1)
				CurrentTab = 0;
		}

		public void SetCurrentTabByTag(string tag)
		{
			int i = _tabs.FindIndex(t => t.Tag == tag);
			if (i >= 0) CurrentTab = i;
		}

		/// <summary>Shows tab <paramref name="value"/>: the previous content is hidden, the new one
		/// (its child activity's window for an Intent tab) is started and shown; TabChanged follows.</summary>
		public int CurrentTab
		{
			get { return _current; }
			set
			{
				if (value < 0 || value >= _tabs.Count || value == _current) return;
				if (_current >= 0 && _tabs[_current].Content != null)
					_tabs[_current].Content.Visibility = ViewStates.Gone;
				_current = value;
				var spec = _tabs[value];
				if (spec.ContentIntent != null)
				{
					if (_manager == null)
						throw new InvalidOperationException("Did you forget to call 'public void setup(LocalActivityManager activityGroup)'?");
					var decor = _manager.StartActivity(spec.Tag, spec.ContentIntent)?.DecorView;
					if (spec.Content != null && spec.Content != decor && spec.Content.Parent == _content)
						_content.RemoveView(spec.Content);
					spec.Content = decor;
				}
				if (spec.Content != null)
				{
					if (spec.Content.Parent == null)
						_content.AddView(spec.Content, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
					spec.Content.Visibility = ViewStates.Visible;
				}
				_tabWidget.SetCurrentTab(value);
				TabChanged?.Invoke(this, new TabChangeEventArgs(spec.Tag));
			}
		}
	}

	public partial class TabWidget : LinearLayout
	{
		public TabWidget(Context context) : base(context) { }

		internal TabHost Host;
		public Android.Graphics.Drawables.Drawable LeftStripDrawable { get; private set; }
		public Android.Graphics.Drawables.Drawable RightStripDrawable { get; private set; }
		public void SetLeftStripDrawable(Android.Graphics.Drawables.Drawable drawable) { LeftStripDrawable = drawable; }
		public void SetRightStripDrawable(Android.Graphics.Drawables.Drawable drawable) { RightStripDrawable = drawable; }

		public void SetCurrentTab(int index)
		{
			for (int i = 0; i < ChildCount; i++)
				GetChildAt(i).Selected = i == index;
		}

		/// <summary>Indicators are clickable: a click selects its tab.</summary>
		public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
		{
			base.AddView(child, index, @params);
			child.Click += (s, e) => { if (Host != null) Host.CurrentTab = IndexOfChild(child); };
		}
	}
}

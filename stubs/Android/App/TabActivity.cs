// Stand-in of Android.App.ActivityGroup, TabActivity and LocalActivityManager (part of the
// Android stand-in, see README.md): a tab host's child activities, embedded in the host's window,
// follow the host's lifecycle; only the selected one is resumed.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using S = Android.App.Activity.LifeState;

namespace Android.App
{
	public partial class LocalActivityManager : Java.Lang.Object
	{
		readonly Activity _parent;
		readonly bool _singleMode;
		readonly Dictionary<string, Activity> _activities = new Dictionary<string, Activity>();
		// Children made while the host is being created are created and started.
		S _curState = S.Started;

		public LocalActivityManager(Activity parentActivity, bool singleMode)
		{
			_parent = parentActivity;
			_singleMode = singleMode;
		}

		public Activity CurrentActivity { get; private set; }
		public string CurrentId { get; private set; }

		/// <summary>Makes (first time) and brings forward the child of that id; the one shown
		/// before is paused. Returns its window, whose DecorView the tab host shows.</summary>
		public Window StartActivity(string id, Intent intent)
		{
			if (!_activities.TryGetValue(id, out var a))
			{
				var type = ActivityThread.TypeOf(intent) ?? throw new ArgumentException("no activity for " + intent);
				_activities[id] = a = ActivityThread.Create(type, intent, _parent);
			}
			if (_singleMode && CurrentActivity != null && CurrentActivity != a && _curState == S.Resumed)
				ActivityThread.MoveTo(CurrentActivity, S.Started);
			CurrentActivity = a;
			CurrentId = id;
			ActivityThread.MoveTo(a, _curState);
			return a.Window;
		}

		public void DispatchResume()
		{
			_curState = S.Resumed;
			if (CurrentActivity != null) ActivityThread.MoveTo(CurrentActivity, S.Resumed);
		}

		public void DispatchPause(bool finishing) { Dispatch(S.Started); }
		public void DispatchStop() { Dispatch(S.Created); }
		public void DispatchDestroy(bool finishing) { Dispatch(S.Destroyed); _activities.Clear(); }

		void Dispatch(S state)
		{
			_curState = state;
			foreach (var a in new List<Activity>(_activities.Values))
				ActivityThread.MoveTo(a, state);
		}
	}

	public partial class ActivityGroup : Activity
	{
		LocalActivityManager _manager;

		public LocalActivityManager LocalActivityManager { get { return _manager ?? (_manager = new LocalActivityManager(this, true)); } }
		public Activity CurrentActivity { get { return LocalActivityManager.CurrentActivity; } }

		protected override void OnResume() { base.OnResume(); LocalActivityManager.DispatchResume(); }
		protected override void OnPause() { base.OnPause(); LocalActivityManager.DispatchPause(IsFinishing); }
		protected override void OnStop() { base.OnStop(); LocalActivityManager.DispatchStop(); }
		protected override void OnDestroy() { base.OnDestroy(); LocalActivityManager.DispatchDestroy(IsFinishing); }
	}

	public partial class TabActivity : ActivityGroup
	{
		TabHost _tabHost;

		/// <summary>The content's TabHost (id android:tabhost), set up with this activity's
		/// LocalActivityManager.</summary>
		public TabHost TabHost { get { return _tabHost; } }
		public TabWidget TabWidget { get { return _tabHost?.TabWidget; } }

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			if (_tabHost?.CurrentTabTag != null) outState.PutString("currentTab", _tabHost.CurrentTabTag);
		}

		protected override void OnRestoreInstanceState(Bundle state)
		{
			base.OnRestoreInstanceState(state);
			var tag = state.GetString("currentTab");
			if (tag != null) _tabHost?.SetCurrentTabByTag(tag);
		}

		public override void OnContentChanged()
		{
			base.OnContentChanged();
			_tabHost = FindViewById(16908306) as TabHost ?? FindFirst(Window.DecorView);
			_tabHost?.Setup(LocalActivityManager);
		}

		static TabHost FindFirst(View v)
		{
			if (v is TabHost t) return t;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
				{
					var f = FindFirst(g.GetChildAt(i));
					if (f != null) return f;
				}
			return null;
		}
	}
}

// Stand-in of Android.Views enums, MotionEvent, ViewTreeObserver, menus and ContextThemeWrapper
// (part of the Android stand-in, see README.md).
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags
	{
		CenterHorizontal = 1,
		Left = 3,
		Right = 5,
		CenterVertical = 16,
		Top = 48,
		Bottom = 80,
		Center = 17,
	}

	[Flags]
	public enum WindowManagerFlags { Fullscreen = 1024 }

	[Flags]
	public enum SoftInput { StateAlwaysHidden = 3 }

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
		PointerDown = 5,
		Mask = 255,
		Pointer2Down = 261,
		Pointer2Up = 262,
	}

	/// <summary>A touch event: pointer positions in the receiving view's coordinates (GetX/GetY)
	/// and on the screen (RawX/RawY, first pointer).</summary>
	/// <summary>A touch event: pointer positions in the receiving view's coordinates (GetX/GetY)
	/// and on the screen (RawX/RawY, first pointer).</summary>
	public sealed partial class MotionEvent : Java.Lang.Object
	{
		float[] _x, _y;
		float _rawDx, _rawDy;

		MotionEvent() { }

		public MotionEventActions Action { get; private set; }
		public MotionEventActions ActionMasked { get { return Action & MotionEventActions.Mask; } }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public int PointerCount { get { return _x.Length; } }
		public float GetX() { return _x[0]; }
		public float GetY() { return _y[0]; }
		public float GetX(int pointerIndex) { return _x[pointerIndex]; }
		public float GetY(int pointerIndex) { return _y[pointerIndex]; }
		public float RawX { get { return _x[0] + _rawDx; } }
		public float RawY { get { return _y[0] + _rawDy; } }

		/// <summary>An event with several pointers: xs/ys in the target's coordinates, rawX/rawY
		/// the first pointer's screen position.</summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float[] xs, float[] ys, float rawX, float rawY)
		{
			return new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, _x = xs, _y = ys, _rawDx = rawX - xs[0], _rawDy = rawY - ys[0] };
		}

		/// <summary>The same event in the coordinates of a view whose origin lies at (ox, oy).</summary>
		internal MotionEvent Offset(float ox, float oy)
		{
			var e = new MotionEvent { DownTime = DownTime, EventTime = EventTime, Action = Action, _x = new float[_x.Length], _y = new float[_y.Length], _rawDx = _rawDx + ox, _rawDy = _rawDy + oy };
			for (int i = 0; i < _x.Length; i++) { e._x[i] = _x[i] - ox; e._y[i] = _y[i] - oy; }
			return e;
		}
	}

	public sealed partial class ViewTreeObserver : Java.Lang.Object
	{
		public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }

		readonly List<IOnGlobalLayoutListener> _listeners = new List<IOnGlobalLayoutListener>();

		public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) { _listeners.Add(listener); }

		public void DispatchOnGlobalLayout()
		{
			foreach (var l in _listeners.ToArray())
				l.OnGlobalLayout();
		}
	}

	public partial interface IMenuItem
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		bool IsVisible { get; }
		IMenuItem SetIcon(int iconRes);
	}

	public partial interface IMenu
	{
		IMenuItem Add(int groupId, int itemId, int order, string title);
	}

	/// <summary>A context with a theme: the theme id is kept, everything else is the base context's.</summary>
	public partial class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper(Context @base, int themeResId) : base(@base) { ThemeResId = themeResId; }
		public int ThemeResId { get; private set; }
	}
}

namespace Android.Views
{
	/// <summary>Stand-in of Android.Views.Menu's constants.</summary>
	public static partial class Menu
	{
		public const int None = 0;
	}
}

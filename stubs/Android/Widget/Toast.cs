// Stand-in of Android.Widget.Toast (part of the Android stand-in, see README.md): MakeText builds
// the default toast view (a LinearLayout holding a TextView android:id/message); Show records the
// toast for the host, which prints the toasts shown since its last print.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public partial class Toast : Java.Lang.Object
	{
		static readonly List<Toast> _shown = new List<Toast>();

		public Toast(Context context) { Context = context; }

		public Context Context { get; private set; }
		public View View { get; set; }
		public ToastLength Duration { get; set; }
		public GravityFlags Gravity { get; private set; } = GravityFlags.Bottom | GravityFlags.CenterHorizontal;
		public int XOffset { get; private set; }
		public int YOffset { get; private set; }

		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			var layout = new LinearLayout(context) { Orientation = Orientation.Vertical };
			layout.AddView(new TextView(context) { Id = Android.Resource.Id.Message, Text = text });
			return new Toast(context) { View = layout, Duration = duration };
		}

		public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { Gravity = gravity; XOffset = xOffset; YOffset = yOffset; }

		public void Show()
		{
			if (View == null) throw new InvalidOperationException("setView must have been called");
			lock (_shown) _shown.Add(this);
		}

		/// <summary>The toasts shown since the last call (the host's print).</summary>
		internal static List<Toast> TakeShown()
		{
			lock (_shown) { var l = new List<Toast>(_shown); _shown.Clear(); return l; }
		}
	}
}

// Stand-in of the device's screen (part of the Android stand-in, see README.md): prints the current
// activity's views, the dialog on top and the toasts as text, and plays the user's taps, list
// choices, typing, dialog presses and touches on them. Runs on the UI thread.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	public static partial class Screen
	{
		// ---- print ----------------------------------------------------------------------------------
		/// <summary>The current activity's view tree, the dialog on top and the toasts shown since
		/// the last print.</summary>
		public static string Print(Activity current)
		{
			var sb = new StringBuilder();
			sb.Append("ACTIVITY ").Append(current.GetType().Name);
			if ((current.Window.Flags & WindowManagerFlags.Fullscreen) != 0) sb.Append(" fullscreen");
			lock (Android.OS.PowerManager.WakeLocks) if (Android.OS.PowerManager.WakeLocks.Any(w => w.IsHeld)) sb.Append(" wakelock");
			sb.AppendLine();
			var decor = current.Window.DecorView;
			Layout(decor);
			PrintView(sb, decor, 1);
			var dialog = TopDialog(current);
			if (dialog != null)
				PrintDialog(sb, dialog);
			foreach (var t in Toast.TakeShown())
				sb.Append("TOAST: ").AppendLine(string.Join(" | ", Texts(t.View)));
			return sb.ToString().TrimEnd();
		}

		/// <summary>Runs the pending layout passes, and lays out the root now if its size is not the screen's.</summary>
		static void Layout(View root)
		{
			LayoutPass.RunPending();
			if (root.Parent == null && (root.Width != Platform.ScreenWidth || root.Height != Platform.ScreenHeight))
				LayoutPass.Run(root, true);
		}

		static void PrintView(StringBuilder sb, View v, int depth)
		{
			sb.Append(' ', depth * 2).Append(Describe(v));
			sb.AppendLine();
			if (v.Visibility != ViewStates.Visible || !(v is ViewGroup g)) return;
			var list = v as AbsListView;
			if (list != null) list.RowAt(0);
			for (int i = 0; i < g.ChildCount; i++)
			{
				var c = g.GetChildAt(i);
				if (list != null)
				{
					sb.Append(' ', depth * 2 + 2).Append("row ").Append(i).Append(list.IsItemChecked(i) ? " checked" : "").AppendLine(":");
					PrintView(sb, c, depth + 2);
				}
				else
					PrintView(sb, c, depth + 1);
			}
		}

		/// <summary>One view: type, id, text, state and image.</summary>
		public static string Describe(View v)
		{
			var sb = new StringBuilder(v.GetType().Name);
			var id = ResourceIds.NameOf(v.Id) ?? AndroidIdName(v.Id);
			if (id != null) sb.Append(" #").Append(id);
			if (v is TextView t)
			{
				if (t.Text.Length > 0) sb.Append(" \"").Append(t.Password ? new string('•', t.Text.Length) : t.Text.Replace("\n", "\\n")).Append('"');
				else if (!string.IsNullOrEmpty(t.Hint)) sb.Append(" hint \"").Append(t.Hint).Append('"');
			}
			if (v.Visibility == ViewStates.Invisible) sb.Append(" invisible");
			if (v.Visibility == ViewStates.Gone) sb.Append(" gone");
			if (v is CompoundButton cb && cb.Checked || v is CheckedTextView ct && ct.Checked) sb.Append(" checked");
			if (!v.Enabled) sb.Append(" enabled=false");
			if (v.Selected) sb.Append(" selected");
			if (!string.IsNullOrEmpty(v.ContentDescription)) sb.Append(" \"").Append(v.ContentDescription).Append("\"");
			if (v is NumberPicker np) sb.Append(" value=").Append(np.Value);
			if (v is DatePicker dp) sb.Append(" date=").Append(dp.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			if (v is TimePicker tp) sb.AppendFormat(" time={0:00}:{1:00}", tp.Hour, tp.Minute);
			if (v is ImageView iv && iv.ImageResourceId != 0)
			{
				sb.Append(" img=").Append(ResourceIds.NameOf(iv.ImageResourceId) ?? iv.ImageResourceId.ToString());
				if (iv.Drawable == null && iv.ResourceMissing) sb.Append(" (no such drawable)");
			}
			string shows = null;
			try { shows = BitmapInfo.Describe(v); } catch (Exception e) { shows = "(" + e.GetType().Name + ")"; }
			if (shows != null && !(v is ImageView i2 && i2.ImageResourceId != 0 && shows.StartsWith("bitmap"))) sb.Append(' ').Append(shows);
			if (v.BackgroundResourceId != 0) sb.Append(" bg=").Append(ResourceIds.NameOf(v.BackgroundResourceId) ?? AndroidDrawable(v.BackgroundResourceId));
			return sb.ToString();
		}

		static string AndroidIdName(int id)
		{
			if (id == -1 || id == 0) return null;
			var f = typeof(Android.Resource.Id).GetFields().FirstOrDefault(x => x.IsLiteral && (int)x.GetRawConstantValue() == id);
			return f == null ? null : "android:" + f.Name.ToLowerInvariant();
		}

		static void PrintDialog(StringBuilder sb, Dialog d)
		{
			var a = d as AlertDialog;
			sb.Append("DIALOG");
			if (!string.IsNullOrEmpty(d.Title)) sb.Append(" \"").Append(d.Title).Append('"');
			if (a?.CustomTitle != null) sb.Append(" \"").Append(string.Join(" ", Texts(a.CustomTitle))).Append('"');
			if (a != null && a.IconId != 0) sb.Append(" icon=").Append(ResourceIds.NameOf(a.IconId) ?? AndroidDrawable(a.IconId));
			if (d is ProgressDialog) sb.Append(" (progress)");
			sb.AppendLine();
			if (!string.IsNullOrEmpty(a?.Message)) sb.Append("  message: \"").Append(a.Message.Replace("\n", "\\n")).AppendLine("\"");
			if (a?.Items != null)
				for (int i = 0; i < a.Items.Length; i++)
					sb.Append("  item ").Append(i).Append(a.SingleChoice ? (i == a.CheckedItem ? " (*)" : " ( )") : "").Append(": ").AppendLine(a.Items[i]);
			var decor = (ViewGroup)d.Window.DecorView;
			if (decor.ChildCount > 0)
			{
				Layout(decor);
				PrintView(sb, decor.GetChildAt(0), 1);
			}
			if (a != null && a.Buttons.Count > 0)
				sb.Append("  buttons:").AppendLine(string.Concat(a.Buttons.Values.Select(b => " [" + b.Text + "]")));
		}

		static string AndroidDrawable(int id)
		{
			var f = typeof(Android.Resource.Drawable).GetFields().FirstOrDefault(x => x.IsLiteral && (int)x.GetRawConstantValue() == id);
			return f == null ? id.ToString() : "android:" + f.Name;
		}

		static IEnumerable<string> Texts(View v)
		{
			if (v == null) yield break;
			if (v.Visibility != ViewStates.Visible) yield break;
			if (v is TextView t && t.Text.Length > 0) yield return t.Text;
			if (v is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var s in Texts(g.GetChildAt(i)))
						yield return s;
		}

		/// <summary>The dialog on top: shown, and its activity (or that activity's host) the current
		/// one; dialogs of finished activities are gone.</summary>
		static Dialog TopDialog(Activity current)
		{
			var shown = Dialog.Shown;
			for (int i = shown.Count - 1; i >= 0; i--)
			{
				var owner = shown[i].OwnerActivity;
				if (owner != null && (owner.IsFinishing || owner.IsDestroyed)) shown[i].Hide();
				else if (owner == null || owner == current || owner.Parent == current) return shown[i];
			}
			return null;
		}

		// ---- commands -------------------------------------------------------------------------------
		/// <summary>tap, longtap, item, longitem, type, dialog, touch and back (a dialog's) on the
		/// dialog on top if any, else on the current activity; false when nothing matched.</summary>
		public static bool Command(string name, string[] args)
		{
			var current = Android.App.ActivityThread.Top;
			var dialog = TopDialog(current);
			View root = dialog != null ? dialog.Window.DecorView : current?.Window.DecorView;
			if (root == null) return false;
			Layout(root);
			string rest = string.Join(" ", args);
			switch (name)
			{
				case "back":
					if (dialog == null) return false;
					dialog.OnBackPressed();
					return true;
				case "tap":
				case "longtap":
					if (dialog != null && name == "tap" && PressInDialog(dialog, rest, false)) return true;
					var target = Find(root, rest);
					if (target == null) return false;
					Tap(root, dialog, target, name == "longtap");
					return true;
				case "item":
				case "longitem":
				{
					if (args.Length < 2) return false;
					var list = Find(root, args[0]) as AdapterView;
					if (list == null || !int.TryParse(args[1], out int n) || n < 0 || n >= list.Count) return false;
					var row = (list as AbsListView)?.RowAt(n);
					long id = list.GetItemIdAtPosition(n);
					if (name == "item") list.PerformItemClick(row, n, id);
					else list.PerformItemLongClick(row, n, id);
					return true;
				}
				case "type":
				{
					if (args.Length < 1) return false;
					var v = Find(root, args[0]);
					string text = string.Join(" ", args.Skip(1));
					if (v is NumberPicker np && int.TryParse(text, out int number)) np.Value = number;
					else if (v is DatePicker dp && DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) dp.UpdateDate(d.Year, d.Month - 1, d.Day);
					else if (v is TimePicker tp && TimeSpan.TryParseExact(text, "h\\:mm", CultureInfo.InvariantCulture, out var t)) { tp.Hour = t.Hours; tp.Minute = t.Minutes; }
					else if (v is TextView tv) tv.Text = text;
					else return false;
					return true;
				}
				case "dialog":
					return dialog != null && PressInDialog(dialog, rest, true);
				case "touch":
				{
					if (args.Length < 4) return false;
					var v = Find(root, args[0]);
					if (v == null) return false;
					var nums = new float[args.Length - 2];
					for (int i = 0; i < nums.Length; i++)
						if (!float.TryParse(args[i + 2], NumberStyles.Float, CultureInfo.InvariantCulture, out nums[i])) return false;
					Touch(root, dialog, v, args[1].ToLowerInvariant(), nums);
					return true;
				}
			}
			return false;
		}

		/// <summary>A button by text, an item by text, or (numbers allowed) item/row n.</summary>
		static bool PressInDialog(Dialog dialog, string what, bool numbers)
		{
			if (dialog is AlertDialog a)
			{
				foreach (var b in a.Buttons)
					if (string.Equals(b.Value.Text, what, StringComparison.OrdinalIgnoreCase))
						return a.PressButton(b.Key);
				if (a.Items != null)
				{
					int i = Array.FindIndex(a.Items, s => string.Equals(s, what, StringComparison.OrdinalIgnoreCase));
					if (i < 0 && numbers && int.TryParse(what, out int n)) i = n;
					if (i >= 0) return a.ChooseItem(i);
				}
			}
			var list = FindAll(dialog.Window.DecorView).OfType<AbsListView>().FirstOrDefault();
			if (list != null)
			{
				int pos = -1;
				for (int r = 0; r < list.Count && pos < 0; r++)
					if (Texts(list.RowAt(r)).Any(s => string.Equals(s, what, StringComparison.OrdinalIgnoreCase))) pos = r;
				if (pos < 0 && numbers && int.TryParse(what, out int n) && n >= 0 && n < list.Count) pos = n;
				if (pos >= 0) return list.PerformItemClick(list.RowAt(pos), pos, list.GetItemIdAtPosition(pos));
			}
			return false;
		}

		static IEnumerable<View> FindAll(View v)
		{
			yield return v;
			if (v is ViewGroup g && v.Visibility == ViewStates.Visible)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var c in FindAll(g.GetChildAt(i)))
						yield return c;
		}

		/// <summary>A shown view by id name ("lstView", "android:title"), class name, text, content
		/// description or image resource name.</summary>
		static View Find(View root, string key)
		{
			var all = FindAll(root).Where(v => v.IsShown).ToList();
			int id = ResourceIds.IdOf("id", key);
			var found = all.FirstOrDefault(v => id != 0 && v.Id == id)
				?? all.FirstOrDefault(v => v.Id != -1 && AndroidIdName(v.Id) == key)
				?? all.FirstOrDefault(v => v.GetType().Name == key)
				?? all.FirstOrDefault(v => v is TextView t && string.Equals(t.Text, key, StringComparison.OrdinalIgnoreCase))
				?? all.FirstOrDefault(v => string.Equals(v.ContentDescription, key, StringComparison.OrdinalIgnoreCase))
				?? all.FirstOrDefault(v => v is ImageView i && i.ImageResourceId != 0 && ResourceIds.NameOf(i.ImageResourceId) == key);
			return found;
		}

		/// <summary>Where a root lies on the screen: an activity's at 0,0, a dialog's centred.</summary>
		static void Origin(View root, Dialog dialog, out int x, out int y)
		{
			x = dialog == null ? 0 : (Platform.ScreenWidth - root.Width) / 2;
			y = dialog == null ? 0 : (Platform.ScreenHeight - root.Height) / 2;
		}

		static long _downTime;

		/// <summary>Sends an event to the root (root coordinates), hit-tested down the tree.</summary>
		static bool Send(View root, int ox, int oy, MotionEventActions action, long eventTime, float[] xs, float[] ys)
		{
			var e = MotionEvent.Obtain(_downTime, eventTime, action, xs, ys, ox + xs[0], oy + ys[0]);
			return root.DispatchTouchEvent(e);
		}

		/// <summary>A finger down and up on the middle of the view (held 600 ms for a long tap);
		/// a short tap on a view not laid out or not reached clicks it directly.</summary>
		static void Tap(View root, Dialog dialog, View target, bool longTap)
		{
			var loc = new int[2];
			target.GetLocationOnScreen(loc);
			Origin(root, dialog, out int ox, out int oy);
			var xs = new[] { loc[0] + target.Width / 2f };
			var ys = new[] { loc[1] + target.Height / 2f };
			bool reached = false;
			if (target.Width > 0 && target.Height > 0)
			{
				_downTime = Environment.TickCount;
				reached = Send(root, ox, oy, MotionEventActions.Down, _downTime, xs, ys);
				// A long tap holds for 600 ms, which is more than Android's default long-press
				// timeout (400 or 500 ms, depending on the version). A short tap's 50 ms stays
				// under its 100 ms tap timeout.
				Send(root, ox, oy, MotionEventActions.Up, _downTime + (longTap ? 600 : 50), xs, ys);
			}
			if (!reached && target.Enabled && !longTap)
				target.PerformClick();
		}

		/// <summary>touch: x y (and x2 y2 for a second pointer) in the view's own coordinates.</summary>
		static void Touch(View root, Dialog dialog, View target, string what, float[] nums)
		{
			var loc = new int[2];
			target.GetLocationOnScreen(loc);
			Origin(root, dialog, out int ox, out int oy);
			int n = nums.Length >= 4 ? 2 : 1;
			var xs = new float[n];
			var ys = new float[n];
			for (int i = 0; i < n; i++) { xs[i] = loc[0] + nums[2 * i]; ys[i] = loc[1] + nums[2 * i + 1]; }
			long now = Environment.TickCount;
			switch (what)
			{
				case "down":
					_downTime = now;
					Send(root, ox, oy, MotionEventActions.Down, now, new[] { xs[0] }, new[] { ys[0] });
					if (n == 2) Send(root, ox, oy, MotionEventActions.Pointer2Down, now, xs, ys);
					break;
				case "move":
					Send(root, ox, oy, MotionEventActions.Move, now, xs, ys);
					break;
				case "up":
					if (n == 2) Send(root, ox, oy, MotionEventActions.Pointer2Up, now, xs, ys);
					Send(root, ox, oy, MotionEventActions.Up, now, new[] { xs[0] }, new[] { ys[0] });
					break;
				default:
					Send(root, ox, oy, MotionEventActions.Cancel, now, xs, ys);
					break;
			}
		}
	}
}

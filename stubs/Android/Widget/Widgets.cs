// Stand-in of Android.Widget's simple widgets (part of the Android stand-in, see README.md):
// TextView, EditText, Button, CheckBox, CheckedTextView, ImageView, ImageButton, ProgressBar,
// NumberPicker, DatePicker, TimePicker. Text is measured at a fixed advance per character.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public partial class TextView : View
	{
		public TextView(Context context) : base(context) { }

		public enum BufferType { Normal = 0 }

		string _text = "";
		float _textSize = 14;
		public virtual string Text { get { return _text; } set { _text = value ?? ""; RequestLayout(); } }
		public void SetText(string text, BufferType type) { Text = text; }
		public string Hint { get; set; }
		/// <summary>A password field (inputType textPassword): shown as dots.</summary>
		internal bool Password;
		public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Left;
		/// <summary>Text size in scaled pixels (sp).</summary>
		public float TextSize { get { return _textSize; } set { _textSize = value; RequestLayout(); } }
		/// <summary>
		/// This stub keeps TextSize in sp, unlike Android, whose getTextSize returns pixels. It
		/// also takes every unit other than Px as sp, where Android converts dip, pt, mm and in.
		/// </summary>
		public void SetTextSize(Android.Util.ComplexUnitType unit, float size)
		{
			TextSize = unit == Android.Util.ComplexUnitType.Px ? size / LayoutInflater.Density : size;
		}
		public Android.Graphics.Color? TextColor { get; private set; }
		public void SetTextColor(Android.Graphics.Color color) { TextColor = color; }
		public int MaxLines { get; private set; } = int.MaxValue;
		public void SetMaxLines(int maxlines) { MaxLines = maxlines; RequestLayout(); }
		public void SetHeight(int pixels) { MinimumHeight = pixels; MaxHeight = pixels; RequestLayout(); }
		public int MaxHeight { get; set; } = int.MaxValue;
		/// <summary>
		/// Line height here is a fixed 1.2 times the text size in pixels, where Android takes it
		/// from the font's metrics.
		/// </summary>
		public int LineHeight { get { return (int)Math.Ceiling(_textSize * LayoutInflater.Density * 1.2); } }

		/// <summary>Text as lines of characters 0.55 em wide, wrapped to the width available.</summary>
		internal override void MeasureContent(int widthSpec, int heightSpec, out int w, out int h)
		{
			float px = _textSize * LayoutInflater.Density;
			string shown = string.IsNullOrEmpty(_text) ? Hint ?? "" : _text;
			int avail = View.MeasureSpec.GetMode(widthSpec) == MeasureSpecMode.Unspecified ? int.MaxValue
				: View.MeasureSpec.GetSize(widthSpec) - PaddingLeft - PaddingRight;
			int lines = 0, widest = 0;
			foreach (var line in shown.Split('\n'))
			{
				int lw = (int)Math.Ceiling(line.Length * px * 0.55);
				if (avail > 0 && lw > avail) { lines += (lw + avail - 1) / avail; widest = avail; }
				else { lines++; widest = Math.Max(widest, lw); }
			}
			w = widest;
			h = Math.Min(Math.Min(lines, MaxLines) * LineHeight, MaxHeight);
		}
	}

	public partial class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; Clickable = true; }
	}

	public partial class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; Focusable = true; Gravity = GravityFlags.Center; }
	}

	public abstract partial class CompoundButton : Button
	{
		protected CompoundButton(Context context) : base(context) { }

		/// <summary>
		/// Setting Checked raises no event in this stub, while Android's setChecked notifies the
		/// checked-change listener.
		/// </summary>
		public virtual bool Checked { get; set; }

		/// <summary>
		/// This always returns true, where Android's CompoundButton returns whether a click
		/// listener handled the click.
		/// </summary>
		public override bool PerformClick()
		{
			Checked = !Checked;
			base.PerformClick();
			return true;
		}
	}

	public partial class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { Gravity = GravityFlags.Left | GravityFlags.CenterVertical; }
	}

	public partial class CheckedTextView : TextView
	{
		public CheckedTextView(Context context) : base(context) { }
		public bool Checked { get; set; }
	}

	public partial class ImageView : View
	{
		public ImageView(Context context) : base(context) { }

		public sealed partial class ScaleType : Java.Lang.Object
		{
			readonly string _name;
			ScaleType(string name) { _name = name; }
			public static readonly ScaleType Matrix = new ScaleType("matrix");
			public static readonly ScaleType FitXy = new ScaleType("fitXY");
			public static readonly ScaleType FitStart = new ScaleType("fitStart");
			public static readonly ScaleType FitCenter = new ScaleType("fitCenter");
			public static readonly ScaleType FitEnd = new ScaleType("fitEnd");
			public static readonly ScaleType Center = new ScaleType("center");
			public static readonly ScaleType CenterCrop = new ScaleType("centerCrop");
			public static readonly ScaleType CenterInside = new ScaleType("centerInside");
			public override string ToString() { return _name; }
		}

		ScaleType _scaleType = ScaleType.FitCenter;
		Android.Graphics.Drawables.Drawable _drawable;

		/// <summary>The drawable resource last set (0 after a bitmap or drawable), printed by the host.</summary>
		public int ImageResourceId { get; private set; }

		public void SetScaleType(ScaleType scaleType) { _scaleType = scaleType; }
		public ScaleType GetScaleType() { return _scaleType; }

		public virtual void SetImageResource(int resId)
		{
			ImageResourceId = resId;
			ResourceMissing = false;
			_drawable = null;
			RequestLayout();
		}

		public virtual void SetImageBitmap(Android.Graphics.Bitmap bm)
		{
			SetImageDrawable(bm == null ? null : new Android.Graphics.Drawables.BitmapDrawable(Context.Resources, bm));
		}

		/// <summary>Shows the drawable; a new layout is asked only when the image's size changes.</summary>
		public virtual void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable)
		{
			var old = ImageResourceId != 0 ? null : _drawable;
			ImageResourceId = 0;
			_drawable = drawable;
			if (old == null || drawable == null || old.IntrinsicWidth != drawable.IntrinsicWidth || old.IntrinsicHeight != drawable.IntrinsicHeight)
				RequestLayout();
		}

		/// <summary>The drawable shown: the one set, or the resource's loaded on first use (none when
		/// the resource cannot be loaded: Android's ImageView then only logs a warning).</summary>
		public Android.Graphics.Drawables.Drawable Drawable
		{
			get
			{
				if (_drawable == null && ImageResourceId != 0 && !ResourceMissing)
					try { _drawable = Context.Resources.GetDrawable(ImageResourceId); }
					catch (Android.Content.Res.Resources.NotFoundException) { ResourceMissing = true; }
				return _drawable;
			}
		}

		/// <summary>The image resource set has no loadable file.</summary>
		public bool ResourceMissing { get; private set; }

		internal override void MeasureContent(int widthSpec, int heightSpec, out int w, out int h)
		{
			var d = Drawable;
			w = d == null ? 0 : Math.Max(0, d.IntrinsicWidth);
			h = d == null ? 0 : Math.Max(0, d.IntrinsicHeight);
		}
	}

	public partial class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; Focusable = true; }
	}

	public partial class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { Indeterminate = true; }
		public ProgressBar(Context context, Android.Util.IAttributeSet attrs, int defStyle) : this(context) { Style = defStyle; }
		/// <summary>The style given at creation (e.g. Android.Resource.Attribute.ProgressBarStyle).</summary>
		public int Style { get; private set; }
		public bool Indeterminate { get; set; }

		internal override void MeasureContent(int widthSpec, int heightSpec, out int w, out int h)
		{
			w = h = (int)(48 * LayoutInflater.Density);
		}
	}

	public partial class NumberPicker : LinearLayout
	{
		public NumberPicker(Context context) : base(context) { }

		int _value;
		/// <summary>
		/// Unlike Android, this stub does not refuse negative bounds, and changing a bound does not
		/// re-clamp Value.
		/// </summary>
		public int MinValue { get; set; }
		public int MaxValue { get; set; }
		public int Value { get { return _value; } set { _value = Math.Max(MinValue, Math.Min(MaxValue, value)); } }

		internal override void MeasureContent(int widthSpec, int heightSpec, out int w, out int h)
		{
			w = (int)(64 * LayoutInflater.Density);
			h = (int)(120 * LayoutInflater.Density);
		}
	}

	public partial class DatePicker : FrameLayout
	{
		public DatePicker(Context context) : base(context) { var now = DateTime.Now; Year = now.Year; Month = now.Month - 1; DayOfMonth = now.Day; }
		public int Year { get; private set; }
		/// <summary>Month 0-11.</summary>
		public int Month { get; private set; }
		public int DayOfMonth { get; private set; }
		public DateTime DateTime { get { return new DateTime(Year, Month + 1, DayOfMonth); } }
		public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
	}

	public partial class TimePicker : FrameLayout
	{
		public TimePicker(Context context) : base(context) { }
		/// <summary>
		/// Both start at 0 here, while Android's TimePicker starts at the current time.
		/// </summary>
		public int Hour { get; set; }
		public int Minute { get; set; }
	}
}

namespace Android.Util
{
	/// <summary>Stand-in of Android.Util.IAttributeSet (views are built from layout XML without it).</summary>
	public partial interface IAttributeSet
	{
	}
}

namespace Android.Widget
{
	/// <summary>Stand-in of ZoomControls: a horizontal pair of buttons described "Zoom in" and "Zoom out".</summary>
	public partial class ZoomControls : LinearLayout
	{
		public ZoomControls(Context context) : base(context)
		{
			var zoomIn = new ZoomButton(context) { ContentDescription = "Zoom in" };
			var zoomOut = new ZoomButton(context) { ContentDescription = "Zoom out" };
			zoomIn.Click += (s, e) => ZoomInClick?.Invoke(this, e);
			zoomOut.Click += (s, e) => ZoomOutClick?.Invoke(this, e);
			AddView(zoomOut);
			AddView(zoomIn);
		}

		public event EventHandler ZoomInClick;
		public event EventHandler ZoomOutClick;
	}

	public partial class ZoomButton : ImageButton
	{
		public ZoomButton(Context context) : base(context) { }

		internal override void MeasureContent(int widthSpec, int heightSpec, out int w, out int h)
		{
			w = h = (int)(48 * LayoutInflater.Density);
		}
	}
}

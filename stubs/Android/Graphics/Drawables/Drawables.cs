// Stand-in of Android.Graphics.Drawables (Drawable, BitmapDrawable, ColorDrawable,
// AnimationDrawable) on SkiaSharp (part of the Android stand-in, see README.md). A drawable draws
// itself into its Bounds on a Canvas; CreateFromPath also reads an <animation-list> drawable XML.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace Android.Graphics.Drawables
{
	public abstract partial class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; private set; } = new Rect();
		public virtual int IntrinsicWidth { get { return -1; } }
		public virtual int IntrinsicHeight { get { return -1; } }

		public void SetBounds(int left, int top, int right, int bottom)
		{
			Bounds = new Rect(left, top, right, bottom);
		}

		public abstract void Draw(Canvas canvas);

		/// <summary>An image file (PNG, JPEG...) as a BitmapDrawable, or an &lt;animation-list&gt;
		/// XML as an AnimationDrawable; null when the file is absent or neither.</summary>
		public static Drawable CreateFromPath(string pathName)
		{
			if (pathName == null || !System.IO.File.Exists(pathName))
				return null;
			// Android's createFromPath only decodes image files and gives null for other files.
			// This stub also turns an animation-list XML into an AnimationDrawable, finding each
			// frame's file by its drawable name.
			if (!pathName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
			{
				var bitmap = BitmapFactory.DecodeFile(pathName);
				return bitmap == null ? null : new BitmapDrawable(bitmap);
			}
			var root = XDocument.Load(pathName).Root;
			if (root.Name.LocalName != "animation-list")
				return null;
			XNamespace android = "http://schemas.android.com/apk/res/android";
			var anim = new AnimationDrawable { OneShot = (string)root.Attribute(android + "oneshot") == "true" };
			foreach (var item in root.Elements().Where(e => e.Name.LocalName == "item"))
			{
				string name = ((string)item.Attribute(android + "drawable") ?? "").Split('/').Last();
				var frame = CreateFromPath(Android.Host.ResourceIds.FindFile("drawable", name));
				if (frame != null)
					anim.AddFrame(frame, (int?)item.Attribute(android + "duration") ?? 100);
			}
			return anim;
		}
	}

	public partial class BitmapDrawable : Drawable
	{
		readonly Paint _paint = new Paint { AntiAlias = true };

		public BitmapDrawable(Bitmap bitmap)
		{
			Bitmap = bitmap;
			if (bitmap != null)
				System.Threading.Interlocked.Increment(ref bitmap.Holders);
		}

		public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) : this(bitmap) { }

		public Bitmap Bitmap { get; private set; }
		public override int IntrinsicWidth { get { return Bitmap == null ? -1 : Bitmap.Width; } }
		public override int IntrinsicHeight { get { return Bitmap == null ? -1 : Bitmap.Height; } }

		public override void Draw(Canvas canvas)
		{
			if (Bitmap != null && !Bitmap.IsRecycled && Bounds.Width() > 0 && Bounds.Height() > 0)
				canvas.DrawBitmap(Bitmap, null, Bounds, _paint);
		}
	}

	public partial class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }

		public override void Draw(Canvas canvas)
		{
			var b = Bounds;
			canvas.DrawRect(b.Left, b.Top, b.Right, b.Bottom, new Paint { Color = Color });
		}
	}

	/// <summary>Frames with durations; Start/Stop are recorded (IsRunning) and the current frame
	/// follows the time since Start.</summary>
	public partial class AnimationDrawable : Drawable
	{
		readonly List<Tuple<Drawable, int>> _frames = new List<Tuple<Drawable, int>>();
		readonly Stopwatch _clock = new Stopwatch();

		public bool OneShot { get; set; }
		public bool IsRunning { get { return _clock.IsRunning; } }
		public int NumberOfFrames { get { return _frames.Count; } }

		public void AddFrame(Drawable frame, int duration)
		{
			_frames.Add(Tuple.Create(frame, duration));
		}

		public void Start() { _clock.Restart(); }

		/// <summary>The frame shown now.</summary>
		public Drawable Current
		{
			get
			{
				if (_frames.Count == 0) return null;
				long total = Math.Max(1, _frames.Sum(f => f.Item2)), t = _clock.ElapsedMilliseconds;
				t = OneShot ? Math.Min(t, total - 1) : t % total;
				foreach (var f in _frames)
					if ((t -= f.Item2) < 0) return f.Item1;
				return _frames[_frames.Count - 1].Item1;
			}
		}

		public override int IntrinsicWidth { get { return Current == null ? -1 : Current.IntrinsicWidth; } }
		public override int IntrinsicHeight { get { return Current == null ? -1 : Current.IntrinsicHeight; } }

		public override void Draw(Canvas canvas)
		{
			var frame = Current;
			if (frame == null) return;
			var b = Bounds;
			frame.SetBounds(b.Left, b.Top, b.Right, b.Bottom);
			frame.Draw(canvas);
		}
	}
}

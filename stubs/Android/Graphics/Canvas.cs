// Stand-in of Android.Graphics.Canvas, Paint, Matrix, Rect, RectF and Format on SkiaSharp (part
// of the Android stand-in, see README.md): drawing really happens on the target bitmap's pixels.
using System;
using SkiaSharp;

namespace Android.Graphics
{
	public partial class Canvas : Java.Lang.Object
	{
		readonly Bitmap _bitmap;
		internal readonly SKCanvas SK;

		public Canvas(Bitmap bitmap)
		{
			_bitmap = bitmap;
			SK = new SKCanvas(bitmap.Live());
		}

		public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
		{
			DrawLocked(bitmap, sk =>
			{
				SK.Save();
				SK.Concat(matrix.SK);
				SK.DrawBitmap(sk, 0, 0, paint?.SK);
				SK.Restore();
			});
		}

		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint)
		{
			DrawBitmap(bitmap, src, new RectF(dst.Left, dst.Top, dst.Right, dst.Bottom), paint);
		}

		public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint)
		{
			DrawLocked(bitmap, sk => SK.DrawBitmap(sk, src == null ? SKRect.Create(sk.Width, sk.Height) : src.ToSK(), dst.ToSK(), paint?.SK));
		}

		void DrawLocked(Bitmap bitmap, Action<SKBitmap> draw)
		{
			lock (bitmap)
				lock (_bitmap)
					draw(bitmap.Live());
		}

		public void DrawRect(float left, float top, float right, float bottom, Paint paint)
		{
			lock (_bitmap) SK.DrawRect(new SKRect(left, top, right, bottom), paint.SK);
		}

		public int Save() { return SK.Save(); }
		public void Restore() { SK.Restore(); }
		public void Translate(float dx, float dy) { SK.Translate(dx, dy); }
		/// <summary>
		/// This stub always returns true. Android returns false when the resulting clip is empty.
		/// </summary>
		public bool ClipRect(float left, float top, float right, float bottom) { SK.ClipRect(new SKRect(left, top, right, bottom)); return true; }

		protected override void Dispose(bool disposing)
		{
			SK.Dispose();
		}
	}

	public partial class Paint : Java.Lang.Object
	{
		internal readonly SKPaint SK = new SKPaint { IsAntialias = false, Color = SKColors.Black };

		public bool AntiAlias { get { return SK.IsAntialias; } set { SK.IsAntialias = value; } }
		public float StrokeWidth { get { return SK.StrokeWidth; } set { SK.StrokeWidth = value; } }
		public Color Color { get { return new Color((int)(uint)SK.Color); } set { SK.Color = value.ToSK(); } }

		public void SetStyle(Style style)
		{
			SK.Style = style.SK;
		}

		public sealed partial class Style : Java.Lang.Object
		{
			internal SKPaintStyle SK;
			public static readonly Style Stroke = new Style { SK = SKPaintStyle.Stroke };
		}
	}

	public partial class Matrix : Java.Lang.Object
	{
		internal SKMatrix SK = SKMatrix.Identity;
		public void SetScale(float sx, float sy) { SK = SKMatrix.CreateScale(sx, sy); }
	}

	public partial class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Width() { return Right - Left; }
		public int Height() { return Bottom - Top; }
		internal SKRect ToSK() { return new SKRect(Left, Top, Right, Bottom); }
	}

	public partial class RectF : Java.Lang.Object
	{
		public float Left, Top, Right, Bottom;
		public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		internal SKRect ToSK() { return new SKRect(Left, Top, Right, Bottom); }
	}

	/// <summary>Pixel formats (ISurfaceHolderCallback.SurfaceChanged).</summary>
	public enum Format { Rgb565 = 4 }
}

// Stand-in of Android.Views.View's drawing (part of the Android stand-in, see README.md): Draw
// paints the background, the content (an ImageView's drawable placed by its scale type, or
// OnDraw) and the visible children at their laid-out places; the drawing cache is a Bitmap of
// the view so drawn; Invalidate redraws it.
using System;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
	public partial class View
	{
		Bitmap _drawingCache;
		bool _drawingCacheEnabled;

		public bool DrawingCacheEnabled
		{
			get { return _drawingCacheEnabled; }
			set { _drawingCacheEnabled = value; if (!value) DestroyDrawingCache(); }
		}

		public Bitmap DrawingCache { get { return GetDrawingCache(false); } }

		public Bitmap GetDrawingCache(bool autoScale)
		{
			if (_drawingCacheEnabled && (_drawingCache == null || _drawingCache.IsRecycled))
				BuildDrawingCache(autoScale);
			return _drawingCache;
		}

		public void BuildDrawingCache() { BuildDrawingCache(false); }

		/// <summary>Draws the view on a new bitmap of its size (none while it has no size).</summary>
		public void BuildDrawingCache(bool autoScale)
		{
			DestroyDrawingCache();
			if (Width <= 0 || Height <= 0)
				return;
			var bitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
			using (var canvas = new Canvas(bitmap))
				Draw(canvas);
			_drawingCache = bitmap;
		}

		public void DestroyDrawingCache()
		{
			_drawingCache?.Recycle();
			_drawingCache = null;
		}

		/// <summary>Redraws the view (into its drawing cache) when it is laid out.</summary>
		public void Invalidate()
		{
			if (Width > 0 && Height > 0)
				BuildDrawingCache();
		}

		public virtual void Draw(Canvas canvas)
		{
			var background = Background ?? (BackgroundColorValue.HasValue ? new ColorDrawable(BackgroundColorValue.Value) : null);
			if (background != null)
			{
				background.SetBounds(0, 0, Width, Height);
				background.Draw(canvas);
			}
			if (this is Android.Widget.ImageView image)
				DrawImage(image, canvas);
			OnDraw(canvas);
			DispatchDraw(canvas);
		}

		protected virtual void OnDraw(Canvas canvas)
		{
		}

		protected virtual void DispatchDraw(Canvas canvas)
		{
			var group = this as ViewGroup;
			for (int i = 0; group != null && i < group.ChildCount; i++)
			{
				var child = group.GetChildAt(i);
				if (child.Visibility != ViewStates.Visible || child.Width <= 0 || child.Height <= 0)
					continue;
				canvas.Save();
				canvas.Translate(child.Left, child.Top);
				canvas.ClipRect(0, 0, child.Width, child.Height);
				child.Draw(canvas);
				canvas.Restore();
			}
		}

		/// <summary>The image's drawable inside the padding, placed as its scale type says.</summary>
		static void DrawImage(Android.Widget.ImageView image, Canvas canvas)
		{
			var d = image.Drawable;
			if (d == null) return;
			int l = image.PaddingLeft, t = image.PaddingTop;
			int w = image.Width - l - image.PaddingRight, h = image.Height - t - image.PaddingBottom;
			int dw = d.IntrinsicWidth, dh = d.IntrinsicHeight;
			var type = image.GetScaleType();
			if (w <= 0 || h <= 0) return;
			if (dw <= 0 || dh <= 0 || type == Android.Widget.ImageView.ScaleType.FitXy)
			{
				d.SetBounds(l, t, l + w, t + h);
				d.Draw(canvas);
				return;
			}
			float s = Math.Min(w / (float)dw, h / (float)dh);
			if (type == Android.Widget.ImageView.ScaleType.Center || type == Android.Widget.ImageView.ScaleType.Matrix)
				s = 1;
			else if (type == Android.Widget.ImageView.ScaleType.CenterCrop)
				s = Math.Max(w / (float)dw, h / (float)dh);
			else if (type == Android.Widget.ImageView.ScaleType.CenterInside)
				s = Math.Min(1, s);
			int sw = (int)Math.Round(dw * s), sh = (int)Math.Round(dh * s);
			float a = type == Android.Widget.ImageView.ScaleType.FitStart || type == Android.Widget.ImageView.ScaleType.Matrix ? 0
				: type == Android.Widget.ImageView.ScaleType.FitEnd ? 1 : 0.5f;
			int x = l + (int)Math.Round((w - sw) * a), y = t + (int)Math.Round((h - sh) * a);
			canvas.Save();
			canvas.ClipRect(l, t, l + w, t + h);
			d.SetBounds(x, y, x + sw, y + sh);
			d.Draw(canvas);
			canvas.Restore();
		}
	}
}

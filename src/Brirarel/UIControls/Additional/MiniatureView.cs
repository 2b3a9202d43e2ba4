/*
 * Shows a small copy of the video in the bottom-left corner of its parent, with a rectangle
 * marking the zoomed region. Initialize sizes the miniature to a quarter of the parent, works out
 * the letterbox offsets, lays the view out and starts a controller whose frames are decoded and
 * shown on the UI thread. The content aspect ratio affects the offsets only if it is set before
 * Initialize. Callers pass coordinates in parent pixels, which are divided by _scale into
 * miniature pixels, and GetFrameLocation multiplies them back. Reset and Stop return the view to a
 * hidden, uninitialised state.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Brirarel.Util;
using Manager;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using SizeF = System.Drawing.SizeF;

namespace Brirarel.UIControls.Additional
{
	public sealed class MiniatureView : FrameLayout
	{
		private MiniatureViewController _controller;
		private PointF _contentOffset = PointF.Empty;		
		private SizeF _miniatureSize = SizeF.Empty;
		/// <summary>
		/// Parent pixels per miniature pixel, set by CalculateMiniatureSize as the parent width
		/// divided by the miniature width.
		/// </summary>
		private double _scale = 1;
		/// <summary>
		/// Content width divided by height, where -1 means not yet known.
		/// SetVideoFrameWidthOHeightRatio stores only the first value, and Reset does not clear it.
		/// </summary>
		private double _contentWidthOnHeightRatio = -1;

		private readonly RunOnUiThread _runOnUiThread;
		private readonly ImageView _contentView;
		private readonly DrawView _zoomFrame;
		private int _contentViewMargin;
		/// <summary>
		/// Mirrors the requested visibility so ChangeVisibility can skip repeated calls. It starts
		/// false to match the Invisible state set in the constructor.
		/// </summary>
		private bool _visibility;

		public bool Initialized { get; private set; }
		/// <summary>
		/// Miniature width divided by the zoom frame width, recomputed on each draw. It is 1 when
		/// no frame has been drawn since construction or Reset.
		/// </summary>
		public double ZoomKf { get; private set; }

		public MiniatureView(Context c, RunOnUiThread runOnUiThread) : base(c)
		{
			ZoomKf = 1;
			_runOnUiThread = runOnUiThread;
			_zoomFrame = new DrawView(c, 3);
			SetBackgroundColor(Color.Gray);
			Visibility = ViewStates.Invisible;
			// CreateContentView also sets _contentViewMargin, which the coordinate conversions
			// below depend on.
			_contentView = CreateContentView(c);
			// The content view is added before the zoom frame so that FrameLayout draws the frame
			// on top of the picture.
			AddView(_contentView);
			AddView(_zoomFrame);
		}

		public bool IsZoomFrameEmpty()
		{
			return _zoomFrame.FrameWidth == 0 && _zoomFrame.FrameHeight == 0;
		}

		public void ChangeVisibility(bool visible)
		{
			if(_visibility == visible)
				return;

			_visibility = visible;
			Visibility = visible ? ViewStates.Visible : ViewStates.Invisible;
		}

		public void Initialize(int parentWidth, int parentHeight)
		{
			CalculateMiniatureSize(parentWidth, parentHeight);
			CalculateContentOffset();
			SetLayoutParams();
			InitializeControllerIfNeed();

			Initialized = true;
		}

		public Point GetFrameLocation()
		{
			// Turns the frame's position in the miniature into parent pixels by removing the
			// letterbox offset and the content margin, then scaling up. For example, FrameX 43
			// with offset 40, margin 3 and scale 4 gives 0.
			return new Point((int)((_zoomFrame.FrameX - _contentOffset.X - _contentViewMargin) * _scale),
			                 (int)((_zoomFrame.FrameY - _contentOffset.Y - _contentViewMargin) * _scale));
		}

		public void ClearZoomFrame()
		{
			_zoomFrame.ClearView();
		}

		public void Stop()
		{
			if(_controller != null)
				_controller.Clear();
			_controller = null;
		}

		public void DrawZoomedFrame(double x, double y, double w, double h)
		{
			// Width and height are scaled down and capped to the visible content before the
			// position is clamped, so the clamp works with the final frame size.
			double zoomFrameHeight = GetZoomFrameHeight(h);
			double zoomFrameWidth = GetZoomFrameWidth(w);
			PointF normalizedOffset = NormalizeOffset(x, y, zoomFrameWidth, zoomFrameHeight);

			DrawZoomFrame(normalizedOffset.X, normalizedOffset.Y, zoomFrameWidth, zoomFrameHeight);
		}

		/// <summary>
		/// Centres the zoom frame inside the miniature, by its computed size: right after
		/// Initialize the view has not been laid out at that size yet.
		/// </summary>
		public void DrawZoomedFrame(double w, double h)
		{
			double zoomFrameHeight = GetZoomFrameHeight(h);
			double zoomFrameWidth = GetZoomFrameWidth(w);

			double x = (_miniatureSize.Width - zoomFrameWidth) / 2;
			double y = (_miniatureSize.Height - zoomFrameHeight) / 2;

			DrawZoomFrame(x, y, zoomFrameWidth, zoomFrameHeight);
		}

		public void MoveZoomFrame(double x, double y)
		{
			// Keeps the current frame size and only clamps the new position.
			PointF normalizedOffset = NormalizeOffset(x, y, _zoomFrame.FrameWidth, _zoomFrame.FrameHeight);
			_zoomFrame.MoveRectangle(normalizedOffset.X, normalizedOffset.Y);
		}

		public void SetVideoFrameWidthOHeightRatio(double ratio)
		{
			if(_contentWidthOnHeightRatio < 0)
				_contentWidthOnHeightRatio = ratio;
		}

		private void CalculateMiniatureSize(int parentWidth, int parentHeight)
		{
			// The miniature is always landscape: its width is a quarter of the larger parent side
			// and its height a quarter of the smaller. A 1280x720 parent gives 320x180 with scale
			// 4. A 720x1280 parent gives the same 320x180 but scale 2.25, because _scale uses the
			// parent width.
			float x = parentWidth > parentHeight ? parentWidth / 4f : parentHeight / 4f;
			float y = parentHeight > parentWidth ? parentWidth / 4f : parentHeight / 4f;

			_miniatureSize = new SizeF(x, y);
			_scale = parentWidth / x;
		}

		private void CalculateContentOffset()
		{		
			// Without a known ratio, the offset keeps its previous value.
			if(_contentWidthOnHeightRatio < 0)
				return;		

			// Centres content of the stored aspect ratio inside the miniature. The side that fits
			// gets a negative value, which is clamped to zero. With 320x180 and ratio 4/3, x =
			// (320 - 240) / 2 = 40 and y = (180 - 240) / 2 = -30, giving (40, 0).
			double x = (_miniatureSize.Width - _contentWidthOnHeightRatio * _miniatureSize.Height) / 2;
			double y = (_miniatureSize.Height - (1 / _contentWidthOnHeightRatio) * _miniatureSize.Width) / 2;

			x = x > 0 ? x : 0;
			y = y > 0 ? y : 0;

			_contentOffset = new PointF((float)x, (float)y);
		}

		public void SetMjpegFrame(RawFrame rawFrame)
		{			
			try
			{
				// The bitmap is decoded at the miniature size and disposed when the block ends.
				using(Bitmap bitmap = BitmapHelper.DecodeBitmapFromArray(rawFrame.Data, (int)_miniatureSize.Width, (int)_miniatureSize.Height))
				{
					// When the decoded aspect ratio differs from the stored ratio, the image keeps
					// its height and takes a width of height times ratio. A 320x180 bitmap with
					// ratio 4/3 becomes 240x180.
					if(bitmap.Height > 0 && _contentWidthOnHeightRatio != (double)bitmap.Width / bitmap.Height)
					{
						using(Bitmap scaledBmp = BitmapHelper.ScaleBitmap(bitmap, (int)(bitmap.Height * _contentWidthOnHeightRatio), bitmap.Height))
						{
							_contentView.SetImageBitmap(scaledBmp);
						}
					}
					else					
						_contentView.SetImageBitmap(bitmap);
				}
			}
			catch(Exception e)
			{
				// A decode or display failure is logged and that frame is dropped, and the
				// exception goes no further.
				ApplicationManager.Log.LogError(e, "", "Miniature View, decode and set bitmap", true);
			}
		}

		/// <summary>
		/// Hides the view and marks it uninitialised, so the next stream must call Initialize
		/// again. The controller and the stored ratio are left as they are.
		/// </summary>
		public void Reset()
		{
			ChangeVisibility(false);
			ClearZoomFrame();
			Initialized = false;
			ZoomKf = 1;
		}

		private void SetLayoutParams()
		{
			// Anchored bottom-left, with a 15-pixel left margin and a 40 dp bottom margin
			// converted to pixels for the screen density.
			LayoutParameters = new LayoutParams((int)_miniatureSize.Width, (int)_miniatureSize.Height, GravityFlags.Bottom | GravityFlags.Left)
			                   	{
			                   		LeftMargin = 15,		                   		
			                   		BottomMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 40, Resources.DisplayMetrics)
			                   	};
		}

		/// <summary>
		/// The controller is created once per stream; Stop ends it, and the next Initialize starts
		/// a new one.
		/// </summary>
		private void InitializeControllerIfNeed()
		{
			if(_controller != null)
				return;

			_controller = new MiniatureViewController(_miniatureSize.Width, _miniatureSize.Height);
			_controller.FrameReceived += SetBitmapFrame;
		}

		private void SetBitmapFrame(RawFrame frame)
		{
			// Frames arrive through the controller's event, and ImageView changes must happen on
			// the UI thread, so the work is posted through the delegate given to the constructor.
			_runOnUiThread(() => { 
				try
				{
					SetMjpegFrame(frame);
				}
				catch(Exception e)
				{
					ApplicationManager.Log.LogError(e, "", " DoOnUiThread_miniature", true);
				}
			});							
		}

		private void DrawZoomFrame(double x, double y, double w, double h)
		{
			_zoomFrame.DrawRectangle(x, y, w, h);
			// For example, a 320-wide miniature with an 80-wide frame gives ZoomKf 4.
			ZoomKf = _miniatureSize.Width / w;
		}

		private double GetZoomFrameHeight(double h)
		{
			double zoomFrameHeight = h / _scale;
			// Uses the laid-out content view size, which already excludes the margins. When there
			// is a letterbox, the band on each side (offset minus margin) is removed as well.
			double availableContentHeight = _contentOffset.Y == 0
			                                	? _contentView.Height
			                                	: _contentView.Height - ((_contentOffset.Y - _contentViewMargin) * 2);
			if(zoomFrameHeight > availableContentHeight)
				zoomFrameHeight = availableContentHeight;

			return zoomFrameHeight;
		}

		private double GetZoomFrameWidth(double w)
		{
			double zoomFrameWidth = w / _scale;
			// With offset 40, margin 3 and a 314-pixel-wide content view, the width limit becomes
			// 314 - 2 × 37 = 240.
			double availableContentWidth = _contentOffset.X == 0
			                               	? _contentView.Width
			                               	: _contentView.Width - ((_contentOffset.X - _contentViewMargin) * 2);
			if(zoomFrameWidth > availableContentWidth)
				zoomFrameWidth = availableContentWidth;

			return zoomFrameWidth;
		}

		private ImageView CreateContentView(Context c)
		{
			// A 3 dp margin around the content lets this view's gray background show as a border.
			_contentViewMargin = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 3, Resources.DisplayMetrics);

			var res = new ImageView(c)
			          	{
			          		LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent)
			          		                   	{
			          		                   		LeftMargin = _contentViewMargin,
			          		                   		RightMargin = _contentViewMargin,
			          		                   		TopMargin = _contentViewMargin,
			          		                   		BottomMargin = _contentViewMargin
			          		                   	}
			          	};
			res.SetBackgroundColor(Color.Black);
			// FitCenter keeps the image's aspect ratio, which leaves the bands that the content
			// offset accounts for.
			res.SetScaleType(ImageView.ScaleType.FitCenter);
			return res;
		}

		/// <summary>
		/// Converts view coordinates to miniature coordinates. A frame of the given size is then
		/// clamped so it stays within the bounds, with the low-side clamps applied last so they
		/// take priority.
		/// </summary>
		private PointF NormalizeOffset(double x, double y, double frameWidth, double frameHeight)
		{
			// A value at or below the offset snaps to the offset, and any other value is scaled
			// down and shifted by it. The comparison uses the unscaled value.
			double resultX = x > _contentOffset.X
			                 	? x / _scale + _contentOffset.X
			                 	: _contentOffset.X;
			double resultY = y > _contentOffset.Y
			                 	? y / _scale + _contentOffset.Y
			                 	: _contentOffset.Y;


			// Uses the laid-out Width and Height, not _miniatureSize. Take Width 320, offset 40,
			// frame width 80, and x 1200 with scale 4: resultX is 300 + 40 = 340, and 340 + 80 +
			// 40 exceeds 320, so resultX becomes 320 - 40 - 80 = 200.
			if(resultX + frameWidth + _contentOffset.X > Width)
				resultX = Width - _contentOffset.X - frameWidth;

			if(resultY + frameHeight + _contentOffset.Y > Height)
				resultY = Height - _contentOffset.Y - frameHeight;

			if(resultX < _contentOffset.X)
				resultX = _contentOffset.X;

			if(resultY < _contentOffset.Y)
				resultY = _contentOffset.Y;

			return new PointF((float)resultX, (float)resultY);
		}
	}
}

/*
 * Tracks a zoom factor and a pan position for a camera picture, driven by pinch and drag events or
 * by step zoom calls, and cuts the visible window out of a source bitmap. _zoomKf is the fraction
 * of the picture shown: 1 is the whole picture and smaller values zoom in. SetDisplayParams has to
 * run first, because while the diagonal is zero the ScalingParams methods return null. The Try
 * methods crop here and report the crop's top-left, while GetScalingParams and GetShiftParams only
 * return the factor and an offset.
 */
using Android.Graphics;
using Android.Views;
using System;
using System.Drawing;
using Point = System.Drawing.Point;

namespace Brirarel.Util
{
	public class ScalingParams
	{
	   public double ZoomKoef
		{
			get;
			private set;
		}
		public Point Offset
		{
			get;
			set;
		}

		public ScalingParams(double zoomKoef, Point offset)
		{
			ZoomKoef = zoomKoef;
			Offset = offset;
		}
	}

	public class ZoomUtil
	{
		private const double _zoomSpeedKoef = 8d;

		private double _zoomKf = 1;
		private double _maxLen;
		/// <summary>
		/// This is the zoom-in limit. In mjpeg mode it is a pixel span whose scaled value must stay
		/// at least 80; otherwise it is the smallest allowed factor.
		/// </summary>
		private double _zoomLimeter;

		private double _displayProp;
		private double _displayDiagonal;

		private float _touchCoordinateX;
		private float _touchCoordinateY;

		/// <summary>
		/// Pan state in bitmap pixels: after GetScalingBitmap it is the crop centre, and for
		/// GetShiftParams it is the drag accumulated since the gesture began.
		/// </summary>
		private int _deltaX;
		private int _deltaY;

		private DateTime _timeProtect;
		private DateTime _motionEventTime;

		private bool _mjpegMode;
		private int _mjpegOffsetX;
		private int _mjpegOffsetY;

		public ZoomUtil(bool mjpegMode)
		{
			_mjpegMode = mjpegMode;
		}

		/// <summary>
		/// Example: 1080x1920 gives proportion 0.5625 and a diagonal near 2203. In mjpeg mode the
		/// limit is 1080/1.33 ≈ 812, so zoom-in stops near factor 0.098; otherwise the minimum
		/// factor is 1920/10000 = 0.192.
		/// </summary>
		public void SetDisplayParams(int width, int height)
		{
			_displayProp = (double)width / (double)height;
			_displayDiagonal = Math.Sqrt(height * height + width * width);

			if (_mjpegMode)
			{
				_zoomLimeter = width > height ? height / 1.33 : width / 1.33;
				return;
			}

			_zoomLimeter = width > height ? width / 10000d : height / 10000d;
		}

		public double GetZoomKf()
		{
			return _zoomKf;
		}

		public void ResetDisplayParams()
		{
			_zoomKf = 1;
			_displayProp = _displayDiagonal = 0;
		}

		public bool IsScalingCoefficientUnequalOne()
		{
			return _zoomKf > 0 && _zoomKf < 1;
		}

		public double GetDisplayProportion()
		{
			return _displayProp;
		}

		/// <summary>
		/// Each step multiplies the factor by 0.9 and undoes the step if it crosses the limit. With
		/// a limit of 0.192 the factor reaches 0.9^15 ≈ 0.206 and stays there.
		/// </summary>
		public double CalcStepZoomInKoef()
		{
			_zoomKf *= 0.9f;

			if (_mjpegMode)
			{
				if (_zoomLimeter * _zoomKf < 80)
					_zoomKf /= 0.9f;
			}
			else if (_zoomKf < _zoomLimeter)
				_zoomKf /= (0.9f);

			return _zoomKf;
		}

		public double CalcStepZoomOutKoef()
		{
			_zoomKf /= 0.9f;

			if (_zoomKf > 1)
				_zoomKf = 1;

			return _zoomKf;
		}

		public Bitmap PictureZoomIn(Bitmap sourceBitmap)
		{
			if (sourceBitmap == null)
				return null;

			CalcStepZoomInKoef();

			return GetScalingBitmap(sourceBitmap);
		}

		public Bitmap PictureZoomOut(Bitmap sourceBitmap)
		{
			if (sourceBitmap == null)
				return null;

			CalcStepZoomOutKoef();

			if (_zoomKf != 1)
			{
				return GetScalingBitmap(sourceBitmap);
			}
			return null;
		}

		public bool TryGetScalingBitmapByMultiTouch(Bitmap bmp, MotionEvent e, out Bitmap scalingBmp, out Point offset)
		{
			offset = Point.Empty;
			scalingBmp = null;

			if (ProcessMiltiTouch(e))
			{
				scalingBmp = GetScalingBitmap(bmp);

				offset = new Point(_mjpegOffsetX, _mjpegOffsetY);
			}

			return scalingBmp != null;
		}

		public ScalingParams GetScalingParams(MotionEvent e)
		{
			if (_displayDiagonal == 0)
				return null;

			if (ProcessMiltiTouch(e))
				return new ScalingParams(_zoomKf,CalculateCentreOfPolygon(e));

			return null;
		}

		public ScalingParams GetShiftParams(MotionEvent e)
		{
			if (_displayDiagonal == 0)
				return null;

			// The drag is already scaled by the factor, so the offset grows as 1/factor overall. A
			// 40 px drag to the right at factor 0.5 gives deltaX -20 and an offset X of -80.
			if (ProcessSingleTouch(e))
				return new ScalingParams(_zoomKf,new Point(
					(int)(_deltaX * Math.Pow(1 / _zoomKf, 2)),
					(int)(_deltaY * Math.Pow(1 / _zoomKf, 2))));

			return null;
		}

		public bool TryGetBitmapFragmentBySingleTouch(Bitmap bmp, MotionEvent e, out Bitmap scalingBmp, out Point offset)
		{
			offset = Point.Empty;
			scalingBmp = null;

			if (ProcessSingleTouch(e, true))
				scalingBmp = GetScalingBitmap(bmp);

			offset = new Point(_mjpegOffsetX, _mjpegOffsetY);

			return scalingBmp != null;
		}

		private bool ProcessSingleTouch(MotionEvent e, bool mjpeg = false)
		{
			var dl = (DateTime.UtcNow - _timeProtect).TotalMilliseconds;
			var protect = mjpeg ? 10 : 0;

			// An event after a gap over 200 ms, or within 10 ms in mjpeg mode, only re-anchors the
			// touch point. Outside mjpeg mode the drag total also restarts from zero.
			if (dl < protect ||dl>200)
			{
				_timeProtect = DateTime.UtcNow;
				_touchCoordinateX = e.RawX;
				_touchCoordinateY = e.RawY;

				if (!mjpeg)
					_deltaX = _deltaY = 0;

				return false;
			}

			_timeProtect = DateTime.UtcNow;

			switch (e.ActionMasked)
			{
				case MotionEventActions.Down:
					_touchCoordinateX = e.RawX;
					_touchCoordinateY = e.RawY;
					return false;
				case MotionEventActions.Move:
					// Finger movement is scaled by the zoom factor and subtracted, so the window
					// moves against the finger.
					_deltaX -= (int)((e.RawX - _touchCoordinateX) * _zoomKf);
					_deltaY -= (int)((e.RawY - _touchCoordinateY) * _zoomKf);

					_touchCoordinateX = e.RawX;
					_touchCoordinateY = e.RawY;

					return true;
				default:
					return false;
			}
		}

		public Bitmap GetScalingBitmap(Bitmap bmp)
		{
			if (bmp == null)
				return null;

			if (_displayProp == 0)
				return bmp;

			var x = _deltaX;
			var y = _deltaY;

			int w, h;

			// The window keeps the display's aspect ratio and is clamped to the bitmap. For
			// example, a 1280x720 bitmap on a 1.78 display at factor 0.5 gives a 640x360 window.
			if (_displayProp < 1)
			{
				w = (int)(bmp.Width * _zoomKf);
				h = (int)(w / _displayProp);

				if (h > bmp.Height)
					h = bmp.Height;
			}
			else
			{
				h = (int)(bmp.Height * _zoomKf);
				w = (int)(h * _displayProp);
				if (w > bmp.Width)
					w = bmp.Width;
			}

			if (_zoomKf >= 0.99f)
			{
				w = bmp.Width;
				h = bmp.Height;
			}

			var xTmp = x - w / 2;
			var yTmp = y - h / 2;

			// The top-left is clamped into the bitmap and the clamped centre is stored back, so
			// later drags start from the edge and not from beyond it.
			if (xTmp > bmp.Width - w)
				xTmp = bmp.Width - w - 1;

			if (yTmp > bmp.Height - h)
				yTmp = bmp.Height - h - 1;

			if (xTmp < 0)
				xTmp = 0;

			if (yTmp < 0)
				yTmp = 0;

			_deltaX = xTmp + w / 2;
			_deltaY = yTmp + h / 2;

			_mjpegOffsetX = xTmp;
			_mjpegOffsetY = yTmp;

			return bmp.IsRecycled ? null : Bitmap.CreateBitmap(bmp, xTmp, yTmp, w, h);
		}

		private bool ProcessMiltiTouch(MotionEvent e)
		{
			// The spread is stored on every call, rejected ones included, so the next change is
			// measured from the latest event.
			var length = _maxLen;

			_maxLen = CalculateMaxLengthBetweenPointers(e);

			var dl = (DateTime.UtcNow - _motionEventTime).TotalMilliseconds;

			if (dl < 10 || dl > 200)
			{
				_motionEventTime = DateTime.UtcNow;

				return false;
			}

			_motionEventTime = DateTime.UtcNow;

			var delta = _maxLen - length;

			CalculateZoomCoef(delta);

			// A factor outside 0.01 to 0.99 snaps back to 1, so pinching in past that point shows
			// the whole picture.
			if (_zoomKf > 0.01f && _zoomKf < 0.99f)
				return true;

			_zoomKf = 1;
			return false;
		}

		private Point CalculateCentreOfPolygon(MotionEvent e)
		{
			var point = new Point(0, 0);

			for (var i = 0; i < e.PointerCount; ++i)
			{
				point.X += (int)e.GetX(i);
				point.Y += (int)e.GetY(i);
			}

			point.X /= e.PointerCount;
			point.Y /= e.PointerCount;

			return point;
		}

		private void CalculateZoomCoef(double dl)
		{
			if (_displayDiagonal <= 0)
				return;

			// Fingers moving apart shrink the factor. A 50 px growth on a 2203 px diagonal
			// multiplies it by about 0.82, and a step that crosses the limit is undone.
			_zoomKf *= (1 - dl / _displayDiagonal * _zoomSpeedKoef);

			if (_mjpegMode)
			{
				if (_zoomLimeter * _zoomKf < 80)
					_zoomKf /= (1 - dl / _displayDiagonal * _zoomSpeedKoef);
			}
			else if (_zoomKf < _zoomLimeter)
				_zoomKf /= (1 - dl / _displayDiagonal * _zoomSpeedKoef);
		}

		/// <summary>
		/// Largest distance between any two pointers, in truncated view coordinates; a single
		/// pointer gives 0.
		/// </summary>
		private double CalculateMaxLengthBetweenPointers(MotionEvent e)
		{
			double maxDistance = 0;

			var x = new int[e.PointerCount];
			var y = new int[e.PointerCount];

			for (int i = 0; i < e.PointerCount; ++i)
			{
				x[i] = (int)e.GetX(i);
				y[i] = (int)e.GetY(i);
			}

			for (int i = 0; i < e.PointerCount; ++i)
			{
				for (int j = 1; j < e.PointerCount; ++j)
				{
					var temp = Math.Sqrt((x[i] - x[j]) * (x[i] - x[j]) +
						(y[i] - y[j]) * (y[i] - y[j]));

					if (temp > maxDistance)
						maxDistance = temp;
				}
			}

			return maxDistance;
		}
	}
}

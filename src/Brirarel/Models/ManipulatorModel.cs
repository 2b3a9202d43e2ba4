using System;
using System.Drawing;
using Android.Views;
using Common.Util;

namespace Brirarel.Models
{
    /// <summary>
    /// Turns track point offsets into PTZ speeds: a joystick moves the camera, a slider zooms it.
    /// A start goes out only when the speed changes, and a stop only after a start.
    /// </summary>
    public class ManipulatorModel : ITouchListener
    {
        public event Action<Point> StartMoving;
        public event Action StopMoving;
        public event Action<Point> StartZooming;
        public event Action StopZooming;

        private readonly ManipulatorsUtil _manipulatorsUtil;
        private readonly ManipulatorType _type;
        private readonly double _maxOffset;
        private Point _speed = Point.Empty;

        public ManipulatorModel(ManipulatorType type, bool stepMode, bool supportDiagonal, double maxOffset)
        {
            _type = type;
            _maxOffset = maxOffset;
            _manipulatorsUtil = new ManipulatorsUtil(type, stepMode, supportDiagonal);
        }

        #region ITouchListener

        public void OnTouchBegan(MotionEvent e)
        {
            _speed = Point.Empty;
        }

        /// <summary>
        /// Speeds are ±50 in step mode and 0..±100 otherwise; up is positive. Back in the dead
        /// zone the camera stops.
        /// </summary>
        public void OnTouchMoved(Point offset)
        {
            // The slider works along its vertical axis only.
            var x = _type == ManipulatorType.Slider ? 0 : offset.X;
            var speed = _manipulatorsUtil.NormalizeOffset(new PointF(x, offset.Y), _maxOffset);
            if (speed == _speed)
                return;
            if (speed == Point.Empty)
            {
                OnTouchEnded();
                return;
            }

            _speed = speed;
            var handler = _type == ManipulatorType.Slider ? StartZooming : StartMoving;
            if (handler != null)
                handler(speed);
        }

        public void OnTouchEnded()
        {
            if (_speed == Point.Empty)
                return;

            _speed = Point.Empty;
            var handler = _type == ManipulatorType.Slider ? StopZooming : StopMoving;
            if (handler != null)
                handler();
        }

        #endregion
    }
}

using System;
using System.Drawing;
using Android.Views;

namespace Brirarel.Models
{
    /// <summary>
    /// One drag of a track point: its offset from the manipulator centre, within the maximum
    /// offset.
    /// </summary>
    public class TrackPointModel : ITouchListener
    {
        public event Action<MotionEvent> StartMoving;
        public event Action<Point> Move;
        public event Action Stop;

        private double _maxOffset;

        public bool IsTrackPointDragging { get; private set; }

        public TrackPointModel(double maxOffset)
        {
            _maxOffset = maxOffset;
        }

        public void SetMaxOffset(double maxOffset)
        {
            _maxOffset = maxOffset;
        }

        /// <summary>
        /// The event is the track point's own, whose local coordinates move with it, so the screen
        /// coordinates are used; the centre is on the screen too. Farther than the maximum offset
        /// the point stays on the rim in the finger's direction.
        /// </summary>
        public Point CalculateNormOffset(MotionEvent e, PointF center)
        {
            double x = e.RawX - center.X;
            double y = e.RawY - center.Y;
            double length = Math.Sqrt(x * x + y * y);
            if (length > _maxOffset)
            {
                x *= _maxOffset / length;
                y *= _maxOffset / length;
            }

            return new Point((int)x, (int)y);
        }

        #region ITouchListener

        public void OnTouchBegan(MotionEvent e)
        {
            IsTrackPointDragging = true;
            var handler = StartMoving;
            if (handler != null)
                handler(e);
        }

        public void OnTouchMoved(Point offset)
        {
            var handler = Move;
            if (IsTrackPointDragging && handler != null)
                handler(offset);
        }

        public void OnTouchEnded()
        {
            if (!IsTrackPointDragging)
                return;

            IsTrackPointDragging = false;
            var handler = Stop;
            if (handler != null)
                handler();
        }

        #endregion
    }
}

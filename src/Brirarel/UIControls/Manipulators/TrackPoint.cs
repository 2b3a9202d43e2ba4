/*
 * A draggable image inside a Manipulator that follows a single finger within limits set by its
 * TrackPointModel and springs back to the centre on release. Touch handling runs only while Enable
 * is true. Down asks the model whether a drag has started and saves the centred layout. Move
 * converts the touch to a clamped offset from the parent's Center and repositions the image. Up or
 * Cancel tells the model and restores the saved layout. The parent must be a Manipulator, because
 * positions and offsets are read from it.
 */
using System.Drawing;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brirarel.Models;
using Point = System.Drawing.Point;

namespace Brirarel.UIControls.Manipulators
{
    public class TrackPoint : ImageView, View.IOnTouchListener
    {
        public readonly TrackPointModel Model;
        /// <summary>
        /// Defaults to false, so touches are ignored until the owning Manipulator enables the
        /// control.
        /// </summary>
        public bool Enable;
        private FrameLayout.LayoutParams _defaultLayoutParams;

        public TrackPoint(Context c, ManipulatorViewParams viewParams) : base(c)
        {
            Model = new TrackPointModel(viewParams.TrackPointMaxOffset);
            LayoutParameters = new FrameLayout.LayoutParams(viewParams.TrackPointSize.Width, viewParams.TrackPointSize.Height, GravityFlags.Center);
            SetImageResource(viewParams.TrackPointImgId);
            SetOnTouchListener(this);
        }

        public void SetMaxOffset(double maxOffset)
        {
            Model.SetMaxOffset(maxOffset);
        }

        /// <summary>
        /// Centres the point in the parent, then shifts it. For example, parent width 200 and point
        /// width 60 give (200 - 60) / 2 = 70, and an offset X of 25 places it at 95.
        /// </summary>
        protected virtual int GetLocationX(Point offset)
        {
            int parentWidthCenter = ((base.Parent as Manipulator).LayoutParameters.Width - LayoutParameters.Width) / 2;
            return parentWidthCenter + offset.X;
        }

        protected virtual int GetLocationY(Point offset)
        {
            int parentHeightCenter = ((base.Parent as Manipulator).LayoutParameters.Height - LayoutParameters.Height) / 2;
            return parentHeightCenter + offset.Y;
        }

        #region IOnTouchListener

        /// <summary>
        /// The switch is the body of the if, so a disabled control returns false for every event.
        /// Actions other than Down, Move, Up and Cancel also return false.
        /// </summary>
        bool View.IOnTouchListener.OnTouch(View v, MotionEvent e)
        {
            if (Enable)
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    return OnTouchesBegan(e);

                case MotionEventActions.Move:
                    return OnTouchesMoved(e);

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    return OnTouchesEnded();
            }
            return false;
        }
        #endregion

        private bool OnTouchesBegan(MotionEvent e)
        {
            Model.OnTouchBegan(e);

            if (Model.IsTrackPointDragging)
                _defaultLayoutParams = new FrameLayout.LayoutParams(LayoutParameters.Width, LayoutParameters.Height, GravityFlags.Center);

            return Model.IsTrackPointDragging;
        }

        private bool OnTouchesMoved(MotionEvent e)
        {
            // Moves with more than one finger, or when no drag has started, are ignored and not
            // consumed.
            bool touchIsValid = e.PointerCount == 1 && Model.IsTrackPointDragging;

            if (touchIsValid)
            {
                Point offset = Model.CalculateNormOffset(e, (base.Parent as Manipulator).Center);

                int x = GetLocationX(offset);
                int y = GetLocationY(offset);
                SetNewLocation(x, y);

                Model.OnTouchMoved(offset);
            }

            return touchIsValid;
        }

        private bool OnTouchesEnded()
        {
            // Read before Model.OnTouchEnded, so the result and the snap-back reflect the state at
            // the moment of release.
            bool callingRequestStopPtz = Model.IsTrackPointDragging;
            Model.OnTouchEnded();
            if (callingRequestStopPtz)
                SetDefaultLoacation();
            return callingRequestStopPtz;
        }

        private void SetDefaultLoacation()
        {
            LayoutParameters = _defaultLayoutParams;
            // Layout is called directly so the point jumps back at once instead of waiting for the
            // next layout pass.
            Layout(_defaultLayoutParams.LeftMargin, _defaultLayoutParams.TopMargin, _defaultLayoutParams.LeftMargin + _defaultLayoutParams.Width, _defaultLayoutParams.TopMargin + _defaultLayoutParams.Height);
        }

        private void SetNewLocation(int x, int y)
        {
            var layoutParams = LayoutParameters as FrameLayout.LayoutParams;
            // The current layout parameters are changed in place; they are swapped for the saved
            // centred ones only on release.
            layoutParams.LeftMargin = x;
            layoutParams.TopMargin = y;
            Layout(x, y, x + _defaultLayoutParams.Width, y + _defaultLayoutParams.Height);
        }
    }
}

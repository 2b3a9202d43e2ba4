/*
 * An abstract on-screen control made of a background view with a draggable TrackPoint on top,
 * whose drag events feed a ManipulatorModel. Subclasses supply both views and the resize logic.
 * The constructor builds the model, then the two views, then wires the track point model's
 * StartMoving, Move and Stop events to the manipulator model. Clear undoes that wiring. Center is
 * kept here because TrackPoint measures drag offsets from it.
 */
using System;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Brirarel.Models;

namespace Brirarel.UIControls.Manipulators
{
    public abstract class Manipulator : FrameLayout
    {
        public readonly ManipulatorModel Model;
        private readonly View _backgroundView;
        private readonly TrackPoint _trackPoint;

        public PointF Center { get; private set; }

        /// <summary>
        /// Delegates to the track point, which ignores all touches while this is false.
        /// </summary>
        public bool Enable
        {
            get
            {
                return _trackPoint.Enable;
            }
            set
            {
                _trackPoint.Enable = value;
            }
        }

        public abstract void UpdateSize(Size displaySize);
        protected abstract TrackPoint CreateTrackPoint(Context c, ManipulatorViewParams viewParams);
        protected abstract View CreateBackgroundView(Context c, ManipulatorViewParams viewParams);

        /// <summary>
        /// CreateTrackPoint and CreateBackgroundView are called from this base constructor, so
        /// subclass overrides run before the subclass constructor body and cannot rely on state it
        /// sets.
        /// </summary>
        protected Manipulator(Context c, ManipulatorViewParams viewParams,
            bool stepMode, bool supportDiagonalCommand)
            : base(c)
        {
            Model = new ManipulatorModel(viewParams.Type, stepMode, supportDiagonalCommand, viewParams.TrackPointMaxOffset);
            _trackPoint = CreateTrackPoint(c, viewParams);
            _backgroundView = CreateBackgroundView(c, viewParams);
            InitializeView(viewParams);
        }

        public void Clear()
        {
            var tempTrackPointModel = _trackPoint.Model;
            tempTrackPointModel.StartMoving -= Model.OnTouchBegan;
            tempTrackPointModel.Move -= Model.OnTouchMoved;
            tempTrackPointModel.Stop -= Model.OnTouchEnded;
        }

        /// <summary>
        /// Lets a subclass resize the control; it updates the track point's drag limit and Center
        /// together with the layouts, so offsets stay matched to the new size.
        /// </summary>
        protected void UpdateViewParams(ManipulatorViewParams viewParams)
        {
            _backgroundView.LayoutParameters = viewParams.BackgroundLayoutParams;
            _trackPoint.SetMaxOffset(viewParams.TrackPointMaxOffset);
            LayoutParameters = viewParams.ManipulatorLayoutParams;
            Center = viewParams.Center;
        }
        
        private void InitializeView(ManipulatorViewParams viewParams)
        {
            SetHeandlers();
            LayoutParameters = viewParams.ManipulatorLayoutParams;
            Center = viewParams.Center;
            // The background is added first so the track point is drawn above it.
            AddView(_backgroundView);
            AddView(_trackPoint);
        }

        private void SetHeandlers()
        {
            var tempTrackPointModel = _trackPoint.Model;
            tempTrackPointModel.StartMoving += Model.OnTouchBegan;
            tempTrackPointModel.Move += Model.OnTouchMoved;
            tempTrackPointModel.Stop += Model.OnTouchEnded;
        }
    }
}

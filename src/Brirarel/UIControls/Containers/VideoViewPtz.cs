using System;
using System.Drawing;
using Android.Content;
using Android.Views;
using Brirarel.Models;
using Brirarel.UIControls.Additional;
using Brirarel.UIControls.Manipulators;
using Brirarel.Util;
using Manager;

namespace Brirarel.UIControls.Containers
{
    /// <summary>
    /// Full-screen video of a PTZ camera with a joystick and a zoom slider over it. In move-to
    /// mode a tap on the picture sends the camera to that point; otherwise a tap is a click.
    /// </summary>
    public class VideoViewPtz : VideoViewBase, View.IOnTouchListener
    {
        private readonly IPtzCommandProcessor _ptzProcessor;
        private readonly Joystick _joystick;
        private readonly Slider _slider;
        private MoveToPointNormalizer _moveToPointNormalizer;
        private double _frameWidthOnHeightRatio;
        private bool _moveToMode;

        public VideoViewPtz(Context c, PtzVideoViewCreationOptions opt)
            : base(c, opt)
        {
            _ptzProcessor = opt.PtzProcessor;
            _moveToPointNormalizer = new MoveToPointNormalizer(opt.DisplaySize);

            var manipulatorParams = opt.ManipulatorParams;
            // Only the controls the camera supports are shown; both take touches from the start.
            if (manipulatorParams.SupportMoving)
                _joystick = new Joystick(c, opt.DisplaySize, manipulatorParams.StepMovingMode, manipulatorParams.SupportDiagonalMoving)
                                {
                                    Enable = true
                                };
            if (manipulatorParams.SupportZooming)
                _slider = new Slider(c, opt.DisplaySize, manipulatorParams.StepZoomMode)
                              {
                                  Enable = true
                              };
        }

        public override void Initialize()
        {
            base.Initialize();
            if (_joystick != null)
                AddManipulator(_joystick);
            if (_slider != null)
            {
                AddManipulator(_slider);
                _slider.ZoomBtnClick += _ptzProcessor.StepZoom;
            }
        }

        public override void PrepareToPlayVideo(Common.Helpers.VideoStreamFormat videoFormat, bool portraitOrient)
        {
            base.PrepareToPlayVideo(videoFormat, portraitOrient);
            SetDisplayOnTouchListener(this);
        }

        public void ChangeMoveToMode(out bool moveToMode)
        {
            _moveToMode = !_moveToMode;
            moveToMode = _moveToMode;
        }

        public override void UpdateVisualizerSize(Size size)
        {
            base.UpdateVisualizerSize(size);
            // A new normalizer for the new display, set up at once when a frame has already given
            // the picture's proportions.
            var normalizer = new MoveToPointNormalizer(size);
            if (_frameWidthOnHeightRatio > 0)
                normalizer.Initialize(_frameWidthOnHeightRatio);
            _moveToPointNormalizer = normalizer;
            if (_joystick != null)
                _joystick.UpdateSize(size);
            if (_slider != null)
                _slider.UpdateSize(size);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            try
            {
                if (!_moveToMode)
                    ProcessOnTouch(e);
                else if (e.ActionMasked == MotionEventActions.Up)
                    MoveTo(e.RawX, e.RawY);

                return true;
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "21c273ca-ad25-4bdb-9436-96b9df8e68be", "VideoViewPtz_OnTouch", true);
            }
            return false;
        }

        /// <summary>
        /// May run off the UI thread (H.264); the normalizer is set up again only when the
        /// picture's proportions change, before the frame is reported.
        /// </summary>
        protected override void FrameDrawn(OutputFrameInfo info)
        {
            var ratio = info.WidthHeightRatio;
            if (ratio > 0 && ratio != _frameWidthOnHeightRatio)
            {
                _frameWidthOnHeightRatio = ratio;
                _moveToPointNormalizer.Initialize(ratio);
            }
            base.FrameDrawn(info);
        }

        private void AddManipulator(Manipulator manipulator)
        {
            AddView(manipulator);
            manipulator.Model.StartMoving += _ptzProcessor.StartMoving;
            manipulator.Model.StopMoving += _ptzProcessor.StopMoving;
            manipulator.Model.StartZooming += _ptzProcessor.StartZooming;
            manipulator.Model.StopZooming += _ptzProcessor.StopZooming;
        }

        /// <summary>
        /// The point is on the screen; a tap outside the picture, or before its first frame, is
        /// ignored. The marker is placed in this view's coordinates.
        /// </summary>
        private void MoveTo(float x, float y)
        {
            var normalizer = _moveToPointNormalizer;
            if (!normalizer.Initialized || !normalizer.IsCorrectLocation(x, y))
                return;

            var location = new int[2];
            GetLocationOnScreen(location);
            AddView(new TouchView(Context, (int)x - location[0], (int)y - location[1]));

            _ptzProcessor.MoveTo(normalizer.ConvertX(x), normalizer.ConvertY(y));
        }
    }
}

/*
 * Full-screen video view with zoom buttons and touch handling. The base is always built as a
 * non-empty view that keeps proportions. Initialize adds bottom-right zoom controls that stay
 * hidden until toggled, and their buttons step the visualizer zoom in or out. PrepareToPlayVideo
 * makes this view the display's touch listener, so touches pass through OnTouch to the visualizer.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Util;
using Brirarel.UIControls.Additional;
using Brirarel.Util;
using Manager;

namespace Brirarel.UIControls.Containers
{
    public class VideoViewFullScreen : VideoViewBase, View.IOnTouchListener
    {
        private readonly ZoomControls _zoomControls;

        public VideoViewFullScreen(Context c, RunOnUiThread runOnUiThread, bool isPortraitOrient, bool debugMode)
            : base(c, new VideoViewCreationOptions(false, runOnUiThread, SaveProportionsMode.Save, debugMode, isPortraitOrient, true))
        {
            _zoomControls = new ZoomControls(c)
                                   {
                                       LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent, GravityFlags.Right | GravityFlags.Bottom)
                                                              {
                                                                  BottomMargin = (int) 
                                                                                 TypedValue.ApplyDimension(ComplexUnitType.Dip, 40, 
                                                                                 Resources.DisplayMetrics)
                                                              },
                                       Visibility = ViewStates.Invisible
                                   };
        }

        public override void Initialize()
        {
            base.Initialize();
            AddView(_zoomControls);
            // These handlers are anonymous, so they cannot be removed and stay attached for the
            // life of the controls.
            _zoomControls.ZoomInClick += delegate { StepZoom(true); };
            _zoomControls.ZoomOutClick += delegate { StepZoom(false); };
        }

        public override void PrepareToPlayVideo(Common.Helpers.VideoStreamFormat videoFormat, bool portraitOrient)
        {
            base.PrepareToPlayVideo(videoFormat, portraitOrient);
            // Set after the base prepares the visualizer, so display touches reach OnTouch below.
            SetDisplayOnTouchListener(this);
        }

        public void ChangeZoomControlsVisibility()
        {
            // Toggles the controls: Invisible becomes Visible, and any other state, including
            // Gone, becomes Invisible.
            _zoomControls.Visibility = _zoomControls.Visibility == ViewStates.Invisible 
                                           ? ViewStates.Visible 
                                           : ViewStates.Invisible;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            try
            {
                ProcessOnTouch(e);

                // Returning true consumes the touch. On an exception the error is logged and false
                // is returned, so the event is left unhandled and not rethrown.
                return true;
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "7889284c-90e3-4c88-a7ea-de864af1455c", "VideoViewFullScreen_OnTouch", true);
            }
            return false;
        }

        /// <summary>
        /// Overrides the empty base hook; it changes visibility only when the state differs, and a
        /// Gone state is left as it is.
        /// </summary>
        protected override void ChangeZoomControlsVisibility(bool visible)
        {
            if (visible)
            {
                if (_zoomControls.Visibility == ViewStates.Invisible)
                    _zoomControls.Visibility = ViewStates.Visible;
            }
            else
            {
                if (_zoomControls.Visibility == ViewStates.Visible)
                    _zoomControls.Visibility = ViewStates.Invisible;
            }
        }
    }
}

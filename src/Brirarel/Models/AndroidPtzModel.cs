using System.Drawing;
using Common.PTZ;
using Common.Util;
using Brirarel.Util;
using Manager;

namespace Brirarel.Models
{
    /// <summary>
    /// PTZ model of the camera shown full screen, driven by the joystick, the zoom slider and
    /// move-to taps of the PTZ video view.
    /// </summary>
    public class AndroidPtzModel : PtzModel, IPtzCommandProcessor
    {
        private const int StepZoomSpeed = 50;

        public AndroidPtzModel()
        {
            // Presets that come after the screen opened reach GotPresets only through these
            // handlers.
            SetHandlers();
        }

        /// <summary>
        /// Runs in the base constructor. Starts from the camera's own resolution and asks again
        /// without it when that stream would need rotating.
        /// </summary>
        protected override BaseVideoStreamSelector CreateStreamSelector()
        {
            var camera = ApplicationManager.GetFullScreenCameraInfo();

            var streamSelector = new AndroidVideoStreamSelector(camera.MainStreamFormat, camera.AlternativeStreamFormat);
            streamSelector.Choose(true, true);
            if (camera.NeedRotateStream(streamSelector.GetSelectedStream()))
                streamSelector.Choose(false, false);

            return streamSelector;
        }

        #region IPtzCommandProcessor

        public void StartMoving(Point speed)
        {
            StartMove(speed.X, speed.Y);
        }

        public void StopMoving()
        {
            StopPTZ();
        }

        /// <summary>
        /// The slider is vertical, so its speed is the Y component.
        /// </summary>
        public void StartZooming(Point speed)
        {
            StartZoom(speed.Y);
        }

        public void StopZooming()
        {
            StopPTZ();
        }

        public void StepZoom(bool zoomIn)
        {
            StepZoom(zoomIn ? StepZoomSpeed : -StepZoomSpeed);
        }

        #endregion
    }
}

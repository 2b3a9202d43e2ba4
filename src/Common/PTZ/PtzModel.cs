/*
 * Base model for a PTZ screen on the full-screen camera. It forwards pan, tilt, zoom, focus, home
 * and preset commands to the camera's PtzRequester, and it delegates stream choice and format to a
 * subclass-supplied BaseVideoStreamSelector. Both objects are obtained once in the constructor.
 * Presets can arrive late: after SetHandlers, the requester's GotPtzPresets event is re-raised as
 * GotPresets with the current preset list and this model as sender. Clear removes that
 * subscription.
 */
using System;
using Common.Helpers;
using Common.Util;
using Manager;

namespace Common.PTZ
{
    public abstract class PtzModel
    {
        private readonly BaseVideoStreamSelector _streamSelector;
        private readonly PtzRequester _ptzRequester;

        public event EventHandler<PtzEventArgs> GotPresets;

        protected PtzModel()
        {
            _ptzRequester = ApplicationManager.GetPtzRequester(GetCameraId());
            // The abstract factory is called from the base constructor, so the subclass override
            // runs before the subclass constructor body; _ptzRequester is already set by then.
            _streamSelector = CreateStreamSelector();
        }

        public RotationMode GetCameraRotationMode()
        {
            Camera selectedCamera = ApplicationManager.GetFullScreenCameraInfo();
            return selectedCamera.GetRotationMode(_streamSelector.GetSelectedStream());
        }

        protected abstract BaseVideoStreamSelector CreateStreamSelector();

        public bool CanScreenShoting()
        {
            return _streamSelector.GetSelectedStreamFormat() == VideoStreamFormat.MJPEG;
        }

        public bool CanSwitchVideoStream()
        {
            return _streamSelector.CanSwithVideoStream();
        }

        /// <summary>
        /// Maps the current stream to selector flags. Alternative gives reverse false and useMin
        /// false. Main gives reverse true and useMin false. Any other type gives reverse true and
        /// useMin true. The stream type that Choose returns is returned to the caller.
        /// </summary>
        public StreamType ChangeVideoStream()
        {
            var currentStreamType = GetCurrentCameraStreamType();
            var reverse = currentStreamType != StreamType.Alternative;
            var useMin = reverse && currentStreamType != StreamType.Main;
            return _streamSelector.Choose(useMin, reverse);
        }

        public StreamType GetCurrentCameraStreamType()
        {
            return _streamSelector.GetSelectedStream();
        }

        public VideoStreamFormat GetSelectedStreamFormat()
        {
            return _streamSelector.GetSelectedStreamFormat();
        }

        #region PTZ Commands

        /// <summary>
        /// Static so a caller can check a camera by id before building a model; it is false when
        /// there is no requester or the requester has no capabilities.
        /// </summary>
        public static bool ExistPtzCapabilities(Guid camId)
        {
            var ptzRequester = ApplicationManager.GetPtzRequester(camId);
            return ptzRequester != null && ptzRequester.PtzCapabilities != null;
        }

        public Guid GetCameraId()
        {
            return ApplicationManager.GetCameraFullscreenId();
        }

        public void StartZoom(int speed)
        {
            _ptzRequester.StartZoom(speed);
        }

        public void MoveTo(double pX, double pY)
        {
            _ptzRequester.MoveTo(pX, pY);
        }

        public void GoHome()
        {
            _ptzRequester.GoHome();
        }

        public void AutoFocus()
        {
            _ptzRequester.SetAutoFocus();
        }

        /// <summary>
        /// Near sends a positive speed and far a negative one. With the defaults, near sends 25 and
        /// far sends -25, each with a stop timeout of 300.
        /// </summary>
        public void FocusChange(bool focusNear, int speed = 25, int stopTimeOut = 300)
        {
            var newSpeed = focusNear ? speed : -speed;
            _ptzRequester.StartChangeFocus(newSpeed, stopTimeOut);
        }

        public void StepZoom(int speed, int stopTimeOut = 400)
        {
            _ptzRequester.StepZoom(speed, stopTimeOut);
        }

        public void StartMove(int pan, int tilt)
        {
            _ptzRequester.StartMove(pan, tilt);
        }

        public void StopPTZ()
        {
            _ptzRequester.Stop();
        }

        public void GoToPreset(int index)
        {
            _ptzRequester.GoToPreset(index);
        }

        public string[] GetPtzPresetsList()
        {
            return _ptzRequester.Presets;
        }

        public PtzCapabilities GetPtzCapabilities()
        {
            // Returns null when no requester was found for the camera, so callers must handle a
            // null result.
            return _ptzRequester != null ? _ptzRequester.PtzCapabilities : null;
        }

        #endregion

        /// <summary>
        /// GotPresets fires only after this is called, and Clear should be called to remove the
        /// subscription again.
        /// </summary>
        public void SetHandlers()
        {
            _ptzRequester.GotPtzPresets += RiseGotPtzPresetsAction;
        }

        public void Clear()
        {
            _ptzRequester.GotPtzPresets -= RiseGotPtzPresetsAction;
        }

        private void RiseGotPtzPresetsAction(object sender, EventArgs e)
        {
            var handler = GotPresets;
            // The model itself is the sender, which PtzController relies on when it casts the
            // sender to PtzModel. The list is read from the requester at the time the event is
            // raised.
            if (handler != null) handler(this, new PtzEventArgs(_ptzRequester.Presets));
        }
    }
}

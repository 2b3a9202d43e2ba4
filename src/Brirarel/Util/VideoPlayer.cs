/*
 * Plays one camera stream in a VideoViewBase. Start asks ApplicationManager to start the camera
 * for the current display size and stores the returned channel id and mode. It then prepares the
 * view on the UI thread and delivers frames one of two ways: for H264 the camera is handed to the
 * view as its frame source, and for other formats frames come through an MjpegPlayer whose events
 * draw each frame. Stop removes those event handlers, stops the player, stops the camera with the
 * stored id and mode and resets the shared player. If Start is called twice without Stop, the
 * stored id and mode are overwritten.
 */
using Android.App;
using Android.Widget;
using Common.Helpers;
using Localization;
using Brirarel.UIControls.Additional;
using Brirarel.UIControls.Containers;
using Common.Util;
using System;
using System.Drawing;

namespace Brirarel.Util
{
    public class VideoPlayer
    {
        //------------------------------------------------------
        //поля
        //------------------------------------------------------
        private readonly Activity _context;
        private readonly VideoViewBase _videoView;
        /// <summary>
        /// Created once and reused for every start. It receives the activity's RunOnUiThread as its
        /// delegate.
        /// </summary>
        private readonly MjpegPlayer _mjpegPlayer;

        /// <summary>
        /// Channel id returned by StartCamera and its mode; Stop passes both to StopCamera, so they
        /// hold the last started camera (not the miniature's stream of the same channel).
        /// </summary>
        private Guid _channelId;
        private VideoMode _mode;
        //------------------------------------------------------
        //конструкторы
        //------------------------------------------------------
        public VideoPlayer(Activity context, VideoViewBase videoView)
        {
            _context = context;
            _videoView = videoView;
            _mjpegPlayer = new MjpegPlayer(new RunOnUiThread(_context.RunOnUiThread));
        }
        //------------------------------------------------------
        //методы
        //------------------------------------------------------
        public void Start(StreamType streamType, VideoStreamFormat streamFormat, Guid camId, VideoMode mode)
        {
            // The display size is read at the moment of the call, so it follows the current
            // orientation.
            Manager.ActiveCamera activeCamera = Manager.ApplicationManager.StartCamera(camId, GetDisplaySize(), streamType, mode);

            _channelId = activeCamera.Id;
            _mode = mode;

            // The preparation is only posted to the UI thread, so when Start runs on another
            // thread, frame delivery below can begin before the view is prepared.
            PrepareToPlayVideo(streamFormat);

            // Every format other than H264 goes through the MJPEG path.
            if (streamFormat == VideoStreamFormat.H264)
                StartDrawingH264Frames(activeCamera, streamType);
            else
                StartDrawingMjpegFrames(activeCamera);
        }
        public void Stop()
        {
            // Removing the handlers first keeps frames that arrive during shutdown away from the
            // view. On the H264 path these handlers were never added, and removing them is then a
            // no-op.
            _mjpegPlayer.FrameReceived -= MjpegFrameReceived;
            _mjpegPlayer.ChangeNoVideoComponentState -= ChangeNoVideoComponentState;

            _mjpegPlayer.Stop();

            //нужно обязательно вызывать stop после stop mjpeg player
            Manager.ApplicationManager.StopCamera(_channelId, _mode);

            // The shared player is reset only after the camera is stopped, so the next Start
            // begins from a reset state.
            Manager.ApplicationManager.Player.Reset();
        }
        private void StartDrawingMjpegFrames(IRawFrameProvider frameProvider)
        {
            // The handlers are added before the player starts so that the first frame is caught.
            // Because each call adds them again, every MJPEG start needs a Stop before the next
            // one, or each frame would be drawn twice.
            _mjpegPlayer.FrameReceived += MjpegFrameReceived;
            _mjpegPlayer.ChangeNoVideoComponentState += ChangeNoVideoComponentState;

            _mjpegPlayer.Start(frameProvider);
        }
        private void MjpegFrameReceived(Common.Helpers.RawFrame frame, IRawFrameProvider frameProvider)
        {
            _videoView.ProcessRawMjpegFrame(frame, true);
            _videoView.ShowDebugInformationIfNeed(frameProvider.GetFrameStatictic());
        }
        private void ChangeNoVideoComponentState(WaitingVideoComponentStat state)
        {
            _videoView.ChangeNoVideoComponentState(state);
        }
        private void PrepareToPlayVideo(VideoStreamFormat selectedStream)
        {
            _context.RunOnUiThread(() =>
                                       {
                                           try
                                           {
                                               // Orientation is read on the UI thread, at the
                                               // moment the view is prepared.
                                               bool isPertraitOrientation =
                                                   SettingsHelper.IsPortraitOrientation(
                                                       _context.WindowManager.DefaultDisplay);

                                               _videoView.PrepareToPlayVideo(selectedStream, isPertraitOrientation);
                                               // If a frame is cached, it is drawn at once so the
                                               // view is not empty while the stream starts. The
                                               // waiting component is then set to the load
                                               // indicator.
                                               var frame = AndroidApplicationManager.LastFrame;

                                               if (frame != null)
                                                   _videoView.ProcessRawMjpegFrame(frame, false);

                                               _videoView.ChangeNoVideoComponentState(
                                                   WaitingVideoComponentStat.LoadIndicator);
                                           }
                                           catch (Exception ex)
                                           {
                                               // Start has already returned by the time this runs,
                                               // so a failure here is only logged and the caller
                                               // never sees it.
                                               Manager.ApplicationManager.Log.LogError(ex,
                                                                                       "58a35cef-72c2-4b58-8353-6e1c1ed325fc",
                                                                                       "StartDrawingFrames_PrepareToPlayVideo",
                                                                                       true);
                                           }
                                       });
        }
        private void StartDrawingH264Frames(IRawFrameProvider cam, StreamType streamType)
        {
            // On the H264 path the view reads frames from the camera itself, and no MjpegPlayer
            // events are involved.
            _videoView.SetRawFrameDataSource(cam);

            Manager.Camera selectedCamera = Manager.ApplicationManager.GetFullScreenCameraInfo();

            // A short toast warns the user when the full-screen camera reports that this stream
            // type would need rotation.
            if (selectedCamera.NeedRotateStream(streamType))
                Toast.MakeText(_context, MyLocalization.Strings.NotRotate, ToastLength.Short).Show();
        }
        private Size GetDisplaySize()
        {
            // Width and height are the default display's current values, so they swap when the
            // orientation changes.
            return new Size(_context.WindowManager.DefaultDisplay.Width, _context.WindowManager.DefaultDisplay.Height);
        }
    }
}

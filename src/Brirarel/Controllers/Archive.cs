/*
 * Plays back the recorded archive of the fullscreen camera and lets the user change direction,
 * speed, date, time and video stream. Each start goes through PlayArchive and each stop through
 * StopArchiveCamera, and every control change pairs the two. For H.264 the video view pulls frames
 * straight from the archive camera and reports each one back through OutputFrameInfoReceived. For
 * Mjpeg a background DrawingFrames thread posts DoOnUiThread calls that pull and draw frames on
 * the UI thread. The UTC time of the last shown frame (_lastFrameTime) is the shared anchor every
 * restart and date or time dialog builds on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Util;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Common.Util;
using Brirarel.UIControls.Adapters;
using Brirarel.UIControls.Containers;
using Brirarel.Util;
using Manager;
using Camera = Manager.Camera;
using Timer = System.Timers.Timer;

namespace Brirarel.Controllers
{
    /// <summary>
    /// Orientation and screen-size changes do not recreate the activity, so playback keeps running
    /// through a rotation and OnConfigurationChanged resizes the view instead.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Black.NoTitleBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class Archive: Activity
    {
        /// <summary>
        /// Created in InitializeVideoView; each method that touches the view assumes OnCreate has
        /// already run.
        /// </summary>
        private VideoViewArchive _videoView;
        /// <summary>
        /// Stop flag for the current Mjpeg drawing thread. Each PlayArchive gives the new thread
        /// its own instance, so clearing an old flag never stops a newer thread.
        /// </summary>
        private StreamActiveStatus _streamActive;
        /// <summary>
        /// Written on the UI thread by DoOnUiThread and read by the drawing thread, hence volatile.
        /// When set, the drawing loop sleeps once before posting the next pull.
        /// </summary>
        private volatile bool _noFramesToDrow;
        private BaseVideoStreamSelector _streamSelector;
        private ListAdapter _speedListAdapter;
        private ListAdapter _dateTimeListAdapter;
        private List<ListItem> _speedItems;
        private List<ListItem> _dateTimeItems;
        private AlertDialog _speedDialog;
        private AlertDialog _dateTimeDialog;

        /// <summary>
        /// Time of the last shown frame, treated as UTC: it is set from UtcNow and converted with
        /// ToLocalTime for every display and dialog.
        /// </summary>
        private DateTime _lastFrameTime;
        /// <summary>
        /// Holds the date or time picked in one dialog while the user switches to the other.
        /// DateTime.MinValue means nothing is pending, and ChangeArchiveDateTime resets it to that.
        /// </summary>
        private DateTime _tmpDate;
        private bool _isArchiveForward;
        private bool _isStreamTypeToastShown;
        /// <summary>
        /// Starts at 1x, which matches the speed item that CreateSpeedMenuItems marks as selected
        /// with Guid.Empty.
        /// </summary>
        private ArchiveSpeedValue _archiveSpeedValue = ArchiveSpeedValue.Speed1;

        /// <summary>
        /// One-shot timer that shows a deferred toast when ShowToast is called too soon after the
        /// previous one.
        /// </summary>
        private readonly Timer _toastTimer = new Timer();
        /// <summary>
        /// Time the last toast was shown; MinValue means none has been shown yet, so the first
        /// toast is never delayed.
        /// </summary>
        private DateTime _toastTime = DateTime.MinValue;
        private string _lastMessage = string.Empty;

        /// <summary>
        /// Stack size in bytes (153600) for the Mjpeg drawing thread started in PlayArchive.
        /// </summary>
        private const int _threadMaxStackSize = 1024*150; // для Mjpeg 150

        /// <summary>
        /// The stream selector must exist before InitializeControls, because the video view and
        /// menus read its format. The steps therefore run in this order after the layout is set.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.archive);
            SetPreferences();
            CreateStreamSelector();
            InitializeControls();
        }

        /// <summary>
        /// Raised by the video view for frames it decodes itself, which is the H.264 path. It
        /// re-enables the playback buttons that PlayArchive disabled, moves the date label, and
        /// once per PlayArchive shows the codec and frame size, for example "H.264 1280 x 720".
        /// </summary>
        private void OutputFrameInfoReceived(OutputFrameInfo frameInfo)
        {
            // Marshalled to the UI thread because it touches views and a toast.
            RunOnUiThread(delegate
                            {
                                SetControlsButtonsEnabled(true);
                                _lastFrameTime = frameInfo.FrameTimeStamp;
                                _videoView.SetArchiveDateLabelText(_lastFrameTime);
                                if (! _isStreamTypeToastShown)
                                {
                                    string codec = _streamSelector.GetSelectedStreamFormat() == VideoStreamFormat.H264 ? "H.264" : "Mjpeg";
                                    Toast.MakeText(this, string.Format("{0} {1} x {2}", codec, frameInfo.FrameSize.Width, frameInfo.FrameSize.Height), ToastLength.Short).Show();
                                    _isStreamTypeToastShown = true;
                                }
                            });
        }

        /// <summary>
        /// The zoom layout is looked up from the already inflated layout, so SetContentView must
        /// precede this.
        /// </summary>
        private void InitializeVideoView()
        {
            bool isPortraitOrientation = SettingsHelper.IsPortraitOrientation(WindowManager.DefaultDisplay);
            _videoView = new VideoViewArchive(this, RunOnUiThread, isPortraitOrientation, AndroidApplicationManager.Debug,FindViewById<LinearLayout>(Resource.Id.zoomControlsLayout));
            _videoView.Initialize();
            
            var frameLayout = FindViewById<FrameLayout>(Resource.Id.frameLayout);
            // Index 0 places the video below the overlay panels that are already in the frame
            // layout.
            frameLayout.AddView(_videoView, 0);
            // записываем первый кадр, чтобы в случае новых подключений была картинка
            RawFrame lastArchiveFrame = AndroidApplicationManager.LastArchiveFrame;
            // LastArchiveFrame is saved by StopArchiveCamera, so a recreated activity shows the
            // previous frame at once. Finish clears it.
            if (lastArchiveFrame != null) _videoView.ProcessRawMjpegFrame(lastArchiveFrame, false);
        }

        /// <summary>
        /// Called from each OnResume and undone in OnPause by ClearVideoViewHeandlers, so each
        /// handler stays subscribed only once.
        /// </summary>
        private void SetVideoViewEventHeandlers()
        {
            _videoView.SetEventHeandlers();
            _videoView.NotEnoughReourcesForDecoding += ChangeVideoStream;
            _videoView.OutputFrameInfoReceived += OutputFrameInfoReceived;
            _videoView.OnClick += VideoViewCliked;
        }

        /// <summary>
        /// Shows or hides the top panel and the playback controls together, keyed on the top
        /// panel's current state.
        /// </summary>
        private void VideoViewCliked()
        {
            var linearLayout = FindViewById<LinearLayout>(Resource.Id.linearLayoutTop);
            var archiveCamControlsLayout = FindViewById<LinearLayout>(Resource.Id.archiveCamControlsLayout);
         
            if (linearLayout.Visibility == ViewStates.Invisible)
            {
                linearLayout.Visibility = ViewStates.Visible;
                archiveCamControlsLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                linearLayout.Visibility = ViewStates.Invisible;
                archiveCamControlsLayout.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Switches between the main and the other stream and restarts playback at the last frame
        /// time in the same direction. It runs when the view reports it cannot decode the stream,
        /// or from the options menu.
        /// </summary>
        private void ChangeVideoStream()
        {
            ActiveCamera fscam = ApplicationManager.GetFullscreenCamera(VideoMode.Archive);
            // With no active archive camera, playback restarts forward.
            bool lastArchiveDirection = fscam != null ? fscam.IsArchiveForward : true;
            // Takes the stream in use from the camera, or from the selector if there is no camera,
            // and asks for the opposite one. If Main is in use, isMain is false.
            bool isMain = !((fscam != null ? fscam.VideoStreamType : _streamSelector.GetSelectedStream()) == StreamType.Main);
            _streamSelector.Choose(isMain, false);
            StopArchiveCamera();
            // The restart is posted to the UI thread and any exception there is only logged, so a
            // failed switch leaves playback stopped without crashing.
            RunOnUiThread(() =>
            {
                try
                {
                    PrepareToPlayVideo();
                    PlayArchive(lastArchiveDirection, _archiveSpeedValue, _lastFrameTime, _streamSelector.GetSelectedStream());
                }
                catch (Exception exception)
                {
                    ApplicationManager.Log.LogError(exception, "", " RunOnUiThread_ArchiveController", true);
                }
            });
        }

        /// <summary>
        /// AutoReset is false, so each Start gives one Elapsed, and ShowToast starts it only when a
        /// toast has to wait.
        /// </summary>
        private void InitializeToastTimer()
        {
            _toastTimer.Enabled = false;
            _toastTimer.AutoReset = false;
            _toastTimer.Elapsed += ToastTimerElapsed;
        }

        /// <summary>
        /// Starts with the main stream. If the camera says that stream would need rotating, it
        /// switches to the other stream at the start.
        /// </summary>
        private void CreateStreamSelector()
        {
            Camera camera = ApplicationManager.GetCameraInfo(ApplicationManager.GetCameraFullscreenId());
            _streamSelector = new AndroidVideoStreamSelector(camera.MainStreamFormat, VideoStreamFormat.NotSelected);
            _streamSelector.Choose(true, true);
            if (camera.NeedRotateStream(_streamSelector.GetSelectedStream())) _streamSelector.Choose(false, false);
        }

        /// <summary>
        /// Exceptions are logged and swallowed, so the activity still opens with whatever part was
        /// set up.
        /// </summary>
        private void InitializeControls()
        {
            try
            {
                InitializeTopPanel();
                InitializeBottomPanel();
                InitializeVideoView();
                InitializeToastTimer();

                CreateSpeedMenuItems();
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "55a8649c-3768-4048-a46f-bb6b1377ce05", " InitializeControlsArchive", true);
            }
        }

        /// <summary>
        /// The camera label is only filled when fullscreen camera info exists.
        /// </summary>
        private void InitializeTopPanel()
        {
            InitializeBackButton();
            InitializeOptionsButton();
            Camera camera = ApplicationManager.GetFullScreenCameraInfo();
            if (camera != null) InitializeCameraLabel(camera.Name);
        }

        private void InitializeBottomPanel()
        {
            // top
            InitializeSpeedButton();
            InitializePlayBackwardButton();
            InitializeStopPlayingButton();
            InitializePlayForwardButton();
            // bottom
            InitializeDateTimeButton();
        }

        private void InitializeCameraLabel(string cameraName)
        {
            var cameraLabelTextView = FindViewById<TextView>(Resource.Id.textViewCameraName);
            cameraLabelTextView.Gravity = GravityFlags.Center;
            cameraLabelTextView.Text = cameraName;
        }

        private void InitializeBackButton()
        {
            var backButton = FindViewById<Button>(Resource.Id.backButton);
            backButton.Text = Localization.MyLocalization.Strings.Back;
            backButton.Click += (s, e) => OnBackPressed();
        }

        private void InitializeOptionsButton()
        {
            var optionsButton = FindViewById<Button>(Resource.Id.buttonOptions);
            optionsButton.Text = Localization.MyLocalization.Strings.Options;
            optionsButton.Click += options_Click;
        }

        /// <summary>
        /// Scales the 1x speed icon to 48x48 for the initial state. speedList_ItemClick replaces it
        /// the same way when the speed changes.
        /// </summary>
        private void InitializeSpeedButton()
        {
            var speedButton = FindViewById<ImageButton>(Resource.Id.buttonLimit);
            using (Bitmap bmp = BitmapHelper.ScaleBitmap(BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.speed_1), 48, 48))
            {
                speedButton.SetImageBitmap(bmp);
            }
            speedButton.Click += (s, e) => ShowSpeedDialog();
        }

        private void InitializeDateTimeButton()
        {
            var dateButton = FindViewById<ImageButton>(Resource.Id.calendarButton);
            dateButton.SetImageResource(Resource.Drawable.time);
            dateButton.Click += (sender, args) => dateTime_Click();
        }

        private void InitializePlayBackwardButton()
        {
            var playBackwardButton = FindViewById<ImageButton>(Resource.Id.play_backward);
            playBackwardButton.SetImageResource(Resource.Drawable.play_c);
            playBackwardButton.Click += (s, e) => ForwardOrBackwardButtonClick(false);
        }

        private void InitializeStopPlayingButton()
        {
            var stopButton = FindViewById<ImageButton>(Resource.Id.buttonArchiveStop);
            stopButton.SetImageResource(Resource.Drawable.stop);
            stopButton.Click += stop_Click;
        }

        private void InitializePlayForwardButton()
        {
            var playForwardButton = FindViewById<ImageButton>(Resource.Id.play_forward);
            playForwardButton.SetImageResource(Resource.Drawable.play);
            playForwardButton.Click += (s, e) => ForwardOrBackwardButtonClick(true);
        }

        /// <summary>
        /// Stops the fullscreen archive camera if any and the Mjpeg drawing thread, and cancels a
        /// pending toast. Errors are logged, so callers can always go on to PlayArchive.
        /// </summary>
        private void StopArchiveCamera()
        {
            try
            {
                ActiveCamera cam = ApplicationManager.GetFullscreenCamera(VideoMode.Archive);
                if (cam != null)
                {
                    // Drops the end-of-archive handler before stopping, so stopping does not run
                    // EndArchive, which would call back into this method.
                    cam.ArchiveEnded = null;
                    // Keeps a copy of the last frame for InitializeVideoView on the next creation.
                    AndroidApplicationManager.LastArchiveFrame = cam.GetRawFrameCopy();
                    ApplicationManager.StopCamera(cam.Id, VideoMode.Archive);

                    ApplicationManager.Player.Reset();
                }

                if (_streamActive != null) _streamActive.StreamActive = false;
                _toastTimer.Enabled = false;
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", "StopArchiveCamera", true);
            }
        }

        /// <summary>
        /// Starts playback only when no archive camera is active. The first start begins 5 minutes
        /// before the current UTC time, going forward at the current speed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // Restores the orientation the app stored globally.
            RequestedOrientation = AndroidApplicationManager.Orientation;
            ActiveCamera activeCamera = ApplicationManager.GetFullscreenCamera(VideoMode.Archive);
            if (activeCamera == null)
            {
                _lastFrameTime = DateTime.UtcNow.AddMinutes(-5);
                PrepareToPlayVideo();
                PlayArchive(true, _archiveSpeedValue, _lastFrameTime, _streamSelector.GetSelectedStream());
            } 
            SetVideoViewEventHeandlers();
        }

        /// <summary>
        /// Stops playback and clears the view on each pause, so a later OnResume finds no active
        /// camera and starts again from 5 minutes ago.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            StopArchiveCamera();
            _videoView.Clear(true);
            ClearVideoViewHeandlers();
        }

        private void ClearVideoViewHeandlers()
        {
            _videoView.OutputFrameInfoReceived -= OutputFrameInfoReceived;
            _videoView.NotEnoughReourcesForDecoding -= ChangeVideoStream;
            _videoView.OnClick -= VideoViewCliked;
        }

        /// <summary>
        /// Leaves the screen and stops the archive camera. Finish also stops it and clears the
        /// saved frame.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            StopArchiveCamera();
        }

        /// <summary>
        /// Subtracts the status bar from the height in portrait and from the width in landscape.
        /// For example, 1080x1920 portrait with a 72 px bar gives 1080x1848.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            int statusBarHeight = GetStatusBarHeight();
            Display display = WindowManager.DefaultDisplay;
            Size newSize = SettingsHelper.IsPortraitOrientation(WindowManager.DefaultDisplay) ? new Size(display.Width, display.Height - statusBarHeight) : new Size(display.Width- statusBarHeight, display.Height);
            _videoView.UpdateVisualizerSize(newSize);
        }

        /// <summary>
        /// Reads the system status bar dimension and returns 0 if the resource is not found.
        /// </summary>
        private int GetStatusBarHeight()
        {
            int result = 0;
            int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0) result = Resources.GetDimensionPixelSize(resourceId);
            return result;
        }

        /// <summary>
        /// Sets the view up for the selected stream's decoder and shows the load indicator until
        /// frames arrive.
        /// </summary>
        private void PrepareToPlayVideo()
        {
            var isPortraitOrientation = SettingsHelper.IsPortraitOrientation(WindowManager.DefaultDisplay);
            VideoStreamFormat selectedStreamFormat = _streamSelector.GetSelectedStreamFormat();
            _videoView.PrepareToPlayVideo(selectedStreamFormat, isPortraitOrientation);
            _videoView.ChangeNoVideoComponentState(WaitingVideoComponentStat.LoadIndicator);
        }

        /// <summary>
        /// Fullscreen follows the boolean "full" shared preference, which defaults to false. The
        /// holo dialog theme is applied only where the OS helper reports support.
        /// </summary>
        private void SetPreferences()
        {
            var prefLight = PreferenceManager.GetDefaultSharedPreferences(this.ApplicationContext);
            if (prefLight.GetBoolean("full", false)) Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            if (AndroidApplicationManager.AndroidOsHelper.IsSupportHoloTheme()) SetTheme(Android.Resource.Style.ThemeHoloDialogNoActionBar);
        }

        /// <summary>
        /// Starts the archive camera at arcTime, formatted as "dd.MM.yyyy H:mm:ss", with the given
        /// direction, speed, display size and stream. Then it wires the frame path for the selected
        /// format. The buttons stay disabled until the first frame arrives.
        /// </summary>
        private void PlayArchive(bool isForward, ArchiveSpeedValue spd, DateTime arcTime, StreamType streamType)
        {
            _videoView.Clear(false);
            SetControlsButtonsEnabled(false);

            ActiveCamera camera = ApplicationManager.StartArchiveCamera(ApplicationManager.GetCameraFullscreenId(), arcTime.ToString("dd.MM.yyyy H:mm:ss"), isForward, ArchiveHelper.SpeedValue(spd), GetFrameSize(), streamType);
            if (_streamSelector.GetSelectedStreamFormat() == VideoStreamFormat.H264)
            {
                camera.ArchiveEnded += EndArchive;
                // For H.264 the view reads frames from the camera itself and reports them through
                // OutputFrameInfoReceived.
                _videoView.SetRawFrameDataSource(camera);
            }
            else
            {
                // Stops any previous drawing thread before starting one with a fresh flag.
                if (_streamActive != null) _streamActive.StreamActive = false;
                _streamActive = new StreamActiveStatus { StreamActive = true };
                // Background thread, so it does not keep the process alive. Its argument is the
                // flag that StopArchiveCamera clears.
                new Thread(DrawingFrames, _threadMaxStackSize) { Name = "DrawingThread", IsBackground = true }.Start(_streamActive);
            }
            _isArchiveForward = isForward;

            // Такие уведомления только для H.264 потоков.
            if (_streamSelector.GetSelectedStreamFormat() == VideoStreamFormat.H264)
            {
                Camera cameraInfo = ApplicationManager.GetFullScreenCameraInfo();
                if (cameraInfo.NeedRotateStream(streamType))
                {
                    Toast.MakeText(this, Localization.MyLocalization.Strings.NotRotate, ToastLength.Long).Show();
                }
            }

            // Builds a message such as PlayArchive + Forward + Speed + "2" + X from the localized
            // pieces.
            string toastMeseage = isForward ? Localization.MyLocalization.Strings.PlayArchive + Localization.MyLocalization.Strings.Forward : Localization.MyLocalization.Strings.PlayArchive + Localization.MyLocalization.Strings.Backward;
            toastMeseage = toastMeseage + Localization.MyLocalization.Strings.Speed + ArchiveHelper.Speed(spd) + Localization.MyLocalization.Strings.X;
            ShowToast(toastMeseage);
            // Lets OutputFrameInfoReceived show the codec toast again for this new stream.
            _isStreamTypeToastShown = false;
        }

        #region button`s click

        /// <summary>
        /// Stops playback but keeps the last frame on screen, with the playback buttons enabled so
        /// it can be restarted from _lastFrameTime.
        /// </summary>
        private void stop_Click(object sender, EventArgs e)
        {
            StopArchiveCamera();
            _videoView.HideNoVideoComponent();
            SetControlsButtonsEnabled(true);
            ShowToast(Localization.MyLocalization.Strings.StopArchive);
        }

        /// <summary>
        /// PlayArchive disables these buttons, and the first received frame or a stop enables them
        /// again.
        /// </summary>
        private void SetControlsButtonsEnabled(bool enabled)
        {
            var backwardButton = FindViewById<ImageButton>(Resource.Id.play_backward);
            var forwardButton = FindViewById<ImageButton>(Resource.Id.play_forward);
            var stopButton = FindViewById<ImageButton>(Resource.Id.buttonArchiveStop);

            backwardButton.Enabled = enabled;
            forwardButton.Enabled = enabled;
            stopButton.Enabled = enabled;
        }

        /// <summary>
        /// Keeps toasts at least 2500 ms apart. If the last toast was 1000 ms ago, the message is
        /// stored and the timer fires after 1500 ms. When several messages arrive within the
        /// window, only the latest stored one is shown.
        /// </summary>
        private void ShowToast(string message)
        {
            if (_toastTime != DateTime.MinValue)
            {
                double dif = (DateTime.UtcNow - _toastTime).TotalMilliseconds;
                if (dif < 2500)
                {
                    // Sets the wait to the time left in the 2500 ms window.
                    _toastTimer.Interval = 2500 - dif;
                    _lastMessage = message;
                    if (!_toastTimer.Enabled) _toastTimer.Start();
                    return;
                }
            }
            Toast.MakeText(this, message, ToastLength.Short).Show();
            _toastTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Runs on a timer thread, so the toast is posted to the UI thread. The message is copied
        /// to a local first so a later ShowToast does not change what this post shows.
        /// </summary>
        private void ToastTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string lastMessage = _lastMessage;
            RunOnUiThread(() => Toast.MakeText(this, lastMessage, ToastLength.Short).Show());
            _toastTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Mjpeg pump: while its flag is set, it posts DoOnUiThread calls. The queue counts posted
        /// calls that have not finished, and each call dequeues in finally. Because it posts only
        /// while the count is at most 1, at most two pulls wait on the UI thread at once.
        /// </summary>
        private void DrawingFrames(object obj)
        {
            try
            {
                var streamActive = obj as StreamActiveStatus;

                ActiveCamera cam = ApplicationManager.GetFullscreenCamera(VideoMode.Archive);
                // Subscribed here instead of in PlayArchive because the Mjpeg path never goes
                // through the H.264 branch.
                cam.ArchiveEnded += EndArchive;

                var queue = new DataQueue<object>(16, false, false);
                while (streamActive != null && streamActive.StreamActive)
                {
                    // Backs off 5 ms when the UI thread is behind, or once after a pull found no
                    // frame.
                    if (queue.Count > 1 || _noFramesToDrow)
                    {
                        _noFramesToDrow = false;
                        Thread.Sleep(5);
                    }
                    else
                    {
                        queue.Enqueue(new object());
                        RunOnUiThread(() => DoOnUiThread(cam, queue));
                    }
                }
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", " 9876", true);
            }
        }

        /// <summary>
        /// Pulls one raw frame and draws it. A missing frame sets _noFramesToDrow and updates the
        /// waiting indicator. The finally block always dequeues the signal, so the drawing loop
        /// keeps posting even when drawing throws.
        /// </summary>
        private void DoOnUiThread(ActiveCamera cam, IQueueReader<object> signalQueue)
        {
            try
            {
                try
                {
                    RawFrame frame = cam.GetRawFrame(0);
                    if (frame != null)
                    {
                        _videoView.ProcessRawMjpegFrame(frame, true);
                        SetControlsButtonsEnabled(true);
                        // The frame time is also what restarts, the options menu and the date or
                        // time dialogs use.
                        _lastFrameTime = frame.TimeStamp;
                        _videoView.SetArchiveDateLabelText(_lastFrameTime);
                        _videoView.ShowDebugInformationIfNeed(cam.GetFrameStatictic());
                    }
                    else
                    {
                        _noFramesToDrow = true;
                        CreateLoadIndicatorOrLabelText(cam);
                    }
                }
                catch (Exception exception)
                {
                    ApplicationManager.Log.LogError(exception, "", "DrawingFramesRunOnUiThreadFullScreen", true);
                }
            }
            finally
            {
                signalQueue.Dequeue();
            }
        }

        /// <summary>
        /// Clears the saved frame after stopping, because StopArchiveCamera has just stored one, so
        /// the next opening of this screen starts blank.
        /// </summary>
        public override void Finish()
        {
            StopArchiveCamera();
            AndroidApplicationManager.LastArchiveFrame = null;
            base.Finish();
        }

        /// <summary>
        /// Метод, который сработает, когда закончился архив, то есть на архиве стало пусто. 
        /// </summary>
        private void EndArchive()
        {
            // Stops the camera and posts the end label to the UI thread.
            StopArchiveCamera();
            RunOnUiThread(() => _videoView.ShowEndArchiveLabel());
        }

        /// <summary>
        /// Chooses the waiting state from how long ago the camera last drew a frame. Below
        /// WaitConnectionTimeout seconds nothing changes, below LostConnectionTimeout the load
        /// indicator shows, and from then on the no-connection label shows.
        /// </summary>
        private void CreateLoadIndicatorOrLabelText(ActiveCamera cam)
        {
            try
            {
                if (cam == null) return;
                TimeSpan difference = DateTime.UtcNow.Subtract(cam.LastDrawnFrameTime);
                if (difference.TotalSeconds < ApplicationManager.WaitConnectionTimeout) return;
                WaitingVideoComponentStat newStat = difference.TotalSeconds < ApplicationManager.LostConnectionTimeout ? WaitingVideoComponentStat.LoadIndicator : WaitingVideoComponentStat.NoConnectLabel;
                _videoView.ChangeNoVideoComponentState(newStat);
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", "CreateLoadIndicatorOrLabelText", true);
            }
        }

        /// <summary>
        /// Maps the current speed to its icon resource and returns 0 for a value outside the
        /// switch.
        /// </summary>
        private int GetSpeedIcon()
        {
            int speeedIcon = 0;
            switch (_archiveSpeedValue)
            {
                case ArchiveSpeedValue.Speed01:
                    speeedIcon = Resource.Drawable.speed_01;
                    break;
                case ArchiveSpeedValue.Speed02:
                    speeedIcon = Resource.Drawable.speed_02;
                    break;
                case ArchiveSpeedValue.Speed05:
                    speeedIcon = Resource.Drawable.speed_05;
                    break;
                case ArchiveSpeedValue.Speed1:
                    speeedIcon = Resource.Drawable.speed_1;
                    break;
                case ArchiveSpeedValue.Speed2:
                    speeedIcon = Resource.Drawable.speed_2;
                    break;
                case ArchiveSpeedValue.Speed5:
                    speeedIcon = Resource.Drawable.speed_5;
                    break;
                case ArchiveSpeedValue.Speed10:
                    speeedIcon = Resource.Drawable.speed_10;
                    break;
                case ArchiveSpeedValue.Speed20:
                    speeedIcon = Resource.Drawable.speed_20;
                    break;
            }
            return speeedIcon;
        }

        /// <summary>
        /// Builds the options list for the current state, so positions shift between openings. The
        /// position-to-type dictionary lets the click handler find the chosen action.
        /// </summary>
        private void options_Click(object sender, EventArgs e)
        {
            View rootView = LayoutInflater.Inflate(Resource.Layout.spinner_list, null);
            var dialogList = rootView.FindViewById<ListView>(Resource.Id.spinnerList);
            _dateTimeItems = new List<ListItem>();
            var titleContol = rootView.FindViewById<TextView>(Resource.Id.TextViewTitle);
            titleContol.Text = Localization.MyLocalization.Strings.Options;

            List<ListItem> items = new List<ListItem>
                                       {
                                           new ListItem( Localization.MyLocalization.Strings.SelectionDate, Resource.Drawable.icon, ListItemType.SelectionDate) { Description = _lastFrameTime.ToLocalTime().ToString("dd.MM.yyyy")},
                                           new ListItem( Localization.MyLocalization.Strings.SelectionTime, Resource.Drawable.time, ListItemType.SelectionTime) { Description = _lastFrameTime.ToLocalTime().ToString("H:mm:ss")},
                                           new ListItem( Localization.MyLocalization.Strings.SelectionSpeed, GetSpeedIcon(), ListItemType.SelectionSpeed) { Description = ArchiveHelper.Speed(_archiveSpeedValue) + Localization.MyLocalization.Strings.X},
                                           new ListItem( Localization.MyLocalization.Strings.Screenshot, Resource.Drawable.icon_screenshot, ListItemType.ScreenShot),
                                           new ListItem( Localization.MyLocalization.Strings.Zoom, Resource.Drawable.zoom_ic, ListItemType.Zoom),
                                           new ListItem( Localization.MyLocalization.Strings.SwitchVideoStream, Resource.Drawable.stream, ListItemType.SwitchVideoStream)
                                       };
            // Removes the screenshot item for H.264, so for that format every later position moves
            // up by one.
            if (_streamSelector.GetSelectedStreamFormat() == VideoStreamFormat.H264) items.Remove(items.Find(item => item.Type == ListItemType.ScreenShot));   // скриншоты не создаются для h264
            Camera cam = ApplicationManager.GetFullScreenCameraInfo();
            Server connectedServer = ApplicationManager.GetConnectedServer();

            // Sound is offered only at 1x forward playback, with sound enabled on the camera and
            // supported by the server.
            if (cam.IsSoundOn && connectedServer.CanReceiveSound && _archiveSpeedValue == ArchiveSpeedValue.Speed1 && _isArchiveForward)
            {
                // A volume below 1 is treated as muted, so the item offers to turn sound on.
                string soundOptionText = ApplicationManager.Player.Volume < 1 ? Localization.MyLocalization.Strings.SoundOn : Localization.MyLocalization.Strings.SoundOff;
                int icon = ApplicationManager.Player.Volume < 1 ? Resource.Drawable.sound : Resource.Drawable.icon_mute;
                // Inserted at index 3, right after speed. For Mjpeg with sound, the positions run
                // date, time, speed, sound, screenshot, zoom, switch stream.
                items.Insert(3, new ListItem( soundOptionText, icon, ListItemType.Sound));
            } 

            var optionsId = new Dictionary<int, ListItemType>(); // нужно вывести человекопонятную часть параметров, но при этом знать какая опция в каким пунктом связана, то создаём словарь <number, ListItemType>
            for (int i = 0; i < items.Count; i++) optionsId.Add(i, items[i].Type);

            var adapter = new Brirarel.UIControls.Adapters.BaseListAdapter(this, items);
            dialogList.Adapter = adapter;
            dialogList.ItemClick += (s, args) => optionsList_ItemClick(args, optionsId);
            var builder = new AlertDialog.Builder(this);
            builder.SetView(rootView);

            // Shares the _dateTimeDialog field with the date/time list, which lets
            // optionsList_ItemClick hide it.
            _dateTimeDialog = builder.Create();
            _dateTimeDialog.Show();
        }

        /// <summary>
        /// Hides the options dialog and runs the action mapped to the clicked position.
        /// </summary>
        private void optionsList_ItemClick(AdapterView.ItemClickEventArgs e, IDictionary<int, ListItemType> options)
        {
            _dateTimeDialog.Hide();
            switch (options[e.Position])
            {
                case ListItemType.SelectionDate:
                    ShowDateDialog();
                    break;
                case ListItemType.SelectionTime:
                    ShowTimeDialog();
                    break;
                case ListItemType.SelectionSpeed:
                    ShowSpeedDialog();
                    break;
                case ListItemType.ScreenShot:
                    GuiUtil.MakeScreenShot(this, _videoView);
                    break;
                case ListItemType.Zoom:
                    _videoView.ChangeZoomControlsVisibility();
                    break;
                case ListItemType.Sound:
                    // Toggles between full volume and mute.
                    ApplicationManager.Player.Volume = ApplicationManager.Player.Volume < 1 ? 1 : 0;
                    break;
                case ListItemType.SwitchVideoStream:
                    ChangeVideoStream();
                    break;
            }
        }

        /// <summary>
        /// With no camera it starts playback from the last frame time. With a camera already going
        /// the other way it restarts in the new direction. Pressing the current direction again
        /// returns before the indicator update.
        /// </summary>
        private void ForwardOrBackwardButtonClick(bool isForward)
        {
            ActiveCamera camera = ApplicationManager.GetFullscreenCamera(VideoMode.Archive);
            if (camera == null) PlayArchive(isForward, _archiveSpeedValue, _lastFrameTime, _streamSelector.GetSelectedStream());
            else
            {
                if (camera.IsArchiveForward == isForward) return;//чтобы не перезаряжать то же самое
                StopArchiveCamera();
                PlayArchive(isForward, _archiveSpeedValue, _lastFrameTime, _streamSelector.GetSelectedStream());
            }

            _videoView.HideNoVideoComponent();
            _videoView.ChangeNoVideoComponentState(WaitingVideoComponentStat.LoadIndicator);
        }

        /// <summary>
        /// Order must match the position switch in speedList_ItemClick. Guid.Empty marks the
        /// selected item, initially 1x at position 3.
        /// </summary>
        private void CreateSpeedMenuItems()
        {
            _speedItems = new List<ListItem>
                              {
                                  new ListItem( Localization.MyLocalization.Strings.Speed01, Resource.Drawable.speed_01, Guid.NewGuid()),
                                  new ListItem( Localization.MyLocalization.Strings.Speed02, Resource.Drawable.speed_02, Guid.NewGuid()),
                                  new ListItem( Localization.MyLocalization.Strings.Speed05, Resource.Drawable.speed_05, Guid.NewGuid()),
                                  new ListItem( Localization.MyLocalization.Strings.Speed1, Resource.Drawable.speed_1, Guid.Empty),
                                  new ListItem( Localization.MyLocalization.Strings.Speed2, Resource.Drawable.speed_2, Guid.NewGuid()),
                                  new ListItem( Localization.MyLocalization.Strings.Speed5, Resource.Drawable.speed_5, Guid.NewGuid()),
                                  new ListItem( Localization.MyLocalization.Strings.Speed10, Resource.Drawable.speed_10, Guid.NewGuid()),
                                  new ListItem( Localization.MyLocalization.Strings.Speed20, Resource.Drawable.speed_20, Guid.NewGuid())
                              };
        }

        /// <summary>
        /// Title view used by the date and time dialogs: 50 px tall with 20 dip centred text.
        /// </summary>
        private TextView CreateCustomTitle(string titleText)
        {
            var textView = new TextView(this);
            textView.SetHeight(50);
            textView.SetTextSize(ComplexUnitType.Dip, 20);
            textView.Text = titleText;
            textView.Gravity = GravityFlags.Center;
            textView.SetBackgroundResource(Resource.Drawable.dialog_title_background);
            return textView;
        }

        /// <summary>
        /// Opens on the local date of the last frame. The picker's month is zero-based, hence Month
        /// - 1. With the holo theme, a Time button keeps the picked date in _tmpDate and moves on
        /// to the time dialog, and Done applies the date directly.
        /// </summary>
        private void ShowDateDialog()
        {
            DateTime current = _lastFrameTime.ToLocalTime();
            var datePickerDialog = new DatePickerDialog(this, OnDateSet, current.Year, current.Month - 1, current.Day);
            if (AndroidApplicationManager.AndroidOsHelper.IsSupportHoloTheme())
            {
                datePickerDialog.SetButton2(Localization.MyLocalization.Strings.Time, (s, e) =>
                                                                          {
                                                                              _tmpDate = CreateReqTime(datePickerDialog.DatePicker);
                                                                              datePickerDialog.Hide();
                                                                              ShowTimeDialog();
                                                                          });
                datePickerDialog.SetButton(Localization.MyLocalization.Strings.Done, (s, e) => ChangeArchiveDateTime(CreateReqTime(datePickerDialog.DatePicker)));
            }
            datePickerDialog.SetCustomTitle(CreateCustomTitle(Localization.MyLocalization.Strings.SelectionDate));
            datePickerDialog.Show();
        }

        /// <summary>
        /// Custom hour, minute and second pickers (0-23, 0-59, 0-59) set to the local time of the
        /// last frame. Date keeps the picked time in _tmpDate and opens the date dialog, and Done
        /// applies it.
        /// </summary>
        private void ShowMyTimeDialog()
        {
            LayoutInflater inflater = (LayoutInflater) GetSystemService(Context.LayoutInflaterService);
            View view = inflater.Inflate(Resource.Layout.time_picker, null);
            var hourPicker = view.FindViewById<NumberPicker>(Resource.Id.numberPicker);
            hourPicker.MaxValue = 23;
            hourPicker.MinValue = 0;
            hourPicker.Value = _lastFrameTime.ToLocalTime().Hour;

            var minutePicker = view.FindViewById<NumberPicker>(Resource.Id.numberPicker1);
            minutePicker.MaxValue = 59;
            minutePicker.MinValue = 0;
            minutePicker.Value = _lastFrameTime.ToLocalTime().Minute;

            var secondPicker = view.FindViewById<NumberPicker>(Resource.Id.numberPicker2);
            secondPicker.MaxValue = 59;
            secondPicker.MinValue = 0;
            secondPicker.Value = _lastFrameTime.ToLocalTime().Second;
            
            var builder = new AlertDialog.Builder(this);
            // Declared before the builder so the Date button's lambda can hide the dialog. It is
            // assigned only after Create, hence the null check.
            AlertDialog timePickerDialog = null;
            builder.SetView(view);
            builder.SetNegativeButton(Localization.MyLocalization.Strings.Date, (s, e) =>
                                                                   {
                                                                       _tmpDate = CreateReqTime(hourPicker, minutePicker, secondPicker);
                                                                       if (timePickerDialog != null) timePickerDialog.Hide();
                                                                       ShowDateDialog();
                                                                   });
            builder.SetPositiveButton(Localization.MyLocalization.Strings.Done, (sender, args) => OnTimeSetByMyPicker(hourPicker, minutePicker, secondPicker));
            timePickerDialog = builder.Create();
            timePickerDialog.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            timePickerDialog.SetCustomTitle(CreateCustomTitle(Localization.MyLocalization.Strings.SelectionTime));
            timePickerDialog.Show();
        }

        /// <summary>
        /// Combines the picker's date with the time of day from _tmpDate if set, else from the last
        /// frame, and converts it to UTC. For example, picker 15, month index 2, with stored
        /// 10:20:30 gives 15 March 10:20:30 local. An invalid date is logged and the last frame
        /// time is returned.
        /// </summary>
        private DateTime CreateReqTime(DatePicker datePicker)
        {
            try
            {
                DateTime current = _tmpDate == DateTime.MinValue ? _lastFrameTime.ToLocalTime() : _tmpDate.ToLocalTime();
                var reqDataTime = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth, current.Hour, current.Minute, current.Second, DateTimeKind.Local);
                return reqDataTime.ToUniversalTime();
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", "CreateReqTimeTimeDialog", true);
                return _lastFrameTime;
            }
        }

        /// <summary>
        /// Without the holo theme, picking a date applies it at once. On holo-theme systems the
        /// dialog's own Done button applies it, so the date set event is ignored there.
        /// </summary>
        private void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            if (!AndroidApplicationManager.AndroidOsHelper.IsSupportHoloTheme()) ChangeArchiveDateTime(CreateReqTime(e));
        }

        private void OnTimeSet(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            ChangeArchiveDateTime(CreateReqTime(e));
        }

        private void OnTimeSetByMyPicker(NumberPicker hourPicker, NumberPicker minutePicker, NumberPicker secondPicker)
        {
            ChangeArchiveDateTime(CreateReqTime(hourPicker, minutePicker, secondPicker));
        }

        /// <summary>
        /// Restarts playback at the requested UTC time in the current camera's direction, or
        /// forward with no camera, then clears the pending _tmpDate.
        /// </summary>
        private void ChangeArchiveDateTime(DateTime reqTime)
        {
            bool direction = true;
            ActiveCamera camera = ApplicationManager.GetFullscreenCamera(VideoMode.Archive);
            if (camera != null) direction = camera.IsArchiveForward;

            StopArchiveCamera();
            _videoView.HideNoVideoComponent();
            PlayArchive(direction, _archiveSpeedValue, reqTime, _streamSelector.GetSelectedStream());
            _videoView.ChangeNoVideoComponentState(WaitingVideoComponentStat.LoadIndicator);
            _tmpDate = DateTime.MinValue;
        }

        /// <summary>
        /// Used without the holo theme: the picked date plus the last frame's time of day, with a
        /// zero-based month shifted by one, converted to UTC.
        /// </summary>
        private DateTime CreateReqTime(DatePickerDialog.DateSetEventArgs e)
        {
            try
            {
                DateTime current = _lastFrameTime.ToLocalTime();
                DateTime reqDataTime = new DateTime(e.Year, e.MonthOfYear + 1, e.DayOfMonth, current.Hour, current.Minute, current.Second, DateTimeKind.Local);
                return reqDataTime.ToUniversalTime();
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", "CreateReqDateDialog", true);
                return _lastFrameTime;
            }
        }

        /// <summary>
        /// The system time picker gives no seconds, so seconds are set to 0 on the last frame's
        /// local date.
        /// </summary>
        private DateTime CreateReqTime(TimePickerDialog.TimeSetEventArgs e)
        {
            try
            {
                DateTime current = _lastFrameTime.ToLocalTime();
                DateTime reqDataTime = new DateTime(current.Year, current.Month, current.Day, e.HourOfDay, e.Minute, 0, DateTimeKind.Local);
                return reqDataTime.ToUniversalTime();
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", "CreateReqTimeTimeDialog", true);
                return _lastFrameTime;
            }
        }

        /// <summary>
        /// Takes the date from _tmpDate if the user came through the date dialog, else from the
        /// last frame, and adds the picked time. Picking 15 March and then 10:20:30 gives that
        /// moment in local time, converted to UTC.
        /// </summary>
        private DateTime CreateReqTime(NumberPicker hourPicker, NumberPicker minutePicker, NumberPicker secondPicker)
        {
            try
            {
                DateTime current = _tmpDate == DateTime.MinValue ? _lastFrameTime.ToLocalTime() : _tmpDate.ToLocalTime();
                DateTime reqDataTime = new DateTime(current.Year, current.Month, current.Day, hourPicker.Value, minutePicker.Value, secondPicker.Value, DateTimeKind.Local);
                return reqDataTime.ToUniversalTime();
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", "CreateReqTimeFromMyDataPicker", true);
                return _lastFrameTime;
            }
        }

        /// <summary>
        /// System 24-hour time picker, used only where the holo theme is not supported by the OS
        /// helper.
        /// </summary>
        private void ShowSystemTimeDialog()
        {
            var timePicker = new TimePickerDialog(this, OnTimeSet, _lastFrameTime.ToLocalTime().Hour, _lastFrameTime.ToLocalTime().Minute, true);
            timePicker.SetCustomTitle(CreateCustomTitle(Localization.MyLocalization.Strings.SelectionTime));
            if (AndroidApplicationManager.AndroidOsHelper.IsSupportHoloTheme()) timePicker.SetButton2(Localization.MyLocalization.Strings.Date, (o, args) =>
                                                                          {
                                                                              timePicker.Hide();
                                                                              ShowDateDialog();
                                                                          });
            timePicker.Show();
        }

        /// <summary>
        /// Holo systems get the custom picker with seconds, others the system picker.
        /// </summary>
        private void ShowTimeDialog()
        {
            if (!AndroidApplicationManager.AndroidOsHelper.IsSupportHoloTheme()) ShowSystemTimeDialog();
            else ShowMyTimeDialog();
        }

        /// <summary>
        /// Small list whose positions 0 and 1 open the date and time dialogs, each showing the
        /// current local value as its description.
        /// </summary>
        private void dateTime_Click()
        {
            DateTime current = _lastFrameTime.ToLocalTime();

            View rootView = LayoutInflater.Inflate(Resource.Layout.spinner_list, null);
            var dialogList = rootView.FindViewById<ListView>(Resource.Id.spinnerList);
            _dateTimeItems = new List<ListItem>();
            var titleContol = rootView.FindViewById<TextView>(Resource.Id.TextViewTitle);
            titleContol.Text = Localization.MyLocalization.Strings.SelectionDateTime;
            _dateTimeItems.Add(new ListItem(Localization.MyLocalization.Strings.SelectionDate, current.ToString("dd.MM.yyyy"), Resource.Drawable.icon));
            _dateTimeItems.Add(new ListItem(Localization.MyLocalization.Strings.SelectionTime, current.ToLocalTime().ToString("H:mm:ss"), Resource.Drawable.time));

            _dateTimeListAdapter = new Brirarel.UIControls.Adapters.BaseListAdapter(this, _dateTimeItems);
            dialogList.Adapter = _dateTimeListAdapter;
            dialogList.ItemClick += dateTimeList_ItemClick;
            var builder = new AlertDialog.Builder(this);
            builder.SetView(rootView);
            _dateTimeDialog = builder.Create();
            _dateTimeDialog.Show();
        }

        private void dateTimeList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            _dateTimeDialog.Hide();
            switch (e.Position)
            {
                case 0:
                    ShowDateDialog();
                    break;
                case 1:
                    ShowTimeDialog();
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Item ids 0-3 match the cases in OnOptionsItemSelected, and id 2 (screenshot) is only
        /// added for non-H.264 streams.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Add(0, 0, 0, Localization.MyLocalization.Strings.SelectionDateTime).SetIcon(Resource.Drawable.timeMenu);
            menu.Add(0, 1, 1, Localization.MyLocalization.Strings.SelectionSpeed).SetIcon(Resource.Drawable.speed_1);
            if (_streamSelector.GetSelectedStreamFormat() != VideoStreamFormat.H264) menu.Add(0, 2, 2, Localization.MyLocalization.Strings.Screenshot).SetIcon(Resource.Drawable.PhotoIcon);
            menu.Add(0, 3, 3, Localization.MyLocalization.Strings.Zoom).SetIcon(Resource.Drawable.LOUPE);
            return true;
        }

        /// <summary>
        /// Errors are logged and the item is always reported as handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                switch (item.ItemId)
                {
                    case 0:
                        dateTime_Click();
                        break;
                    case 1:
                        ShowSpeedDialog();
                        break;
                    case 2:
                        GuiUtil.MakeScreenShot(this, _videoView);
                        break;
                    case 3:
                        _videoView.ChangeZoomControlsVisibility();
                        break;
                }
            }
            catch (Exception exception)
            {
                ApplicationManager.Log.LogError(exception, "", " 28c", true);
            }
            return true;
        }

        /// <summary>
        /// Builds a new adapter over the shared _speedItems on each opening, so the mark set by the
        /// last choice carries over.
        /// </summary>
        private void ShowSpeedDialog()
        {
            View rootView = LayoutInflater.Inflate(Resource.Layout.spinner_list, null);
            var titleContol = rootView.FindViewById<TextView>(Resource.Id.TextViewTitle);
            titleContol.Text = Localization.MyLocalization.Strings.SelectionSpeed;

            var dialogList = rootView.FindViewById<ListView>(Resource.Id.spinnerList);
            _speedListAdapter = new SpinnerListAdapter(this, _speedItems);
            dialogList.Adapter = _speedListAdapter;
            dialogList.ItemClick += speedList_ItemClick;
            var builder = new AlertDialog.Builder(this);
            builder.SetView(rootView);
            _speedDialog = builder.Create();
            _speedDialog.Show();
        }

        /// <summary>
        /// Marks the tapped item with Guid.Empty and gives the others new Guids, updates the button
        /// icon, and restarts playback only if the speed actually changed.
        /// </summary>
        private void speedList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Finds the tapped item by Id through the adapter, so it has to run before the Ids are
            // regenerated on the next line.
            ListItem element = _speedItems.Find(a => a.Id == _speedListAdapter.GetItemAtPosition(e.Position).Id);

            foreach (ListItem item in _speedItems) item.Id = item != element ? Guid.NewGuid() : Guid.Empty;
            _speedListAdapter.NotifyDataSetChanged();

            _speedDialog.Cancel();
            var speedButton = FindViewById<ImageButton>(Resource.Id.buttonLimit);
            int iconResourceId = 0;
            var oldSpeed = _archiveSpeedValue;
            // Positions 0-7 follow the list order from CreateSpeedMenuItems, from 0.1x up to 20x.
            switch (e.Position)
            {
                case 0:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed01;
                    iconResourceId = Resource.Drawable.speed_01;
                    break;
                case 1:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed02;
                    iconResourceId = Resource.Drawable.speed_02;
                    break;
                case 2:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed05;
                    iconResourceId = Resource.Drawable.speed_05;
                    break;
                case 3:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed1;
                    iconResourceId = Resource.Drawable.speed_1;
                    break;
                case 4:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed2;
                    iconResourceId = Resource.Drawable.speed_2;
                    break;
                case 5:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed5;
                    iconResourceId = Resource.Drawable.speed_5;
                    break;
                case 6:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed10;
                    iconResourceId = Resource.Drawable.speed_10;
                    break;
                case 7:
                    _archiveSpeedValue = ArchiveSpeedValue.Speed20;
                    iconResourceId = Resource.Drawable.speed_20;
                    break;
            }
            using (var bmp = BitmapHelper.ScaleBitmap(BitmapFactory.DecodeResource(this.Resources, iconResourceId), 48, 48))
            {
                speedButton.SetImageBitmap(bmp);
            }
            
            if (oldSpeed == _archiveSpeedValue) return; // без этой проверки при любой выборе скорости включается перемотка, даже если нажимали открывать окно со скоростями.
            // Keeps the current direction, defaulting to forward, and restarts from the last frame
            // time at the new speed.
            bool direction = true;
            ActiveCamera camera = ApplicationManager.GetFullscreenCamera(VideoMode.Archive);
            if (camera != null) direction = camera.IsArchiveForward;

            StopArchiveCamera();
            _videoView.HideNoVideoComponent();
            PlayArchive(direction, _archiveSpeedValue, _lastFrameTime, _streamSelector.GetSelectedStream());
            _videoView.ChangeNoVideoComponentState(WaitingVideoComponentStat.LoadIndicator);
        }

        /// <summary>
        /// The full display size in pixels, passed to StartArchiveCamera with each start.
        /// </summary>
        private Size GetFrameSize()
        {
            return new Size(WindowManager.DefaultDisplay.Width, WindowManager.DefaultDisplay.Height);
        }
    }
}

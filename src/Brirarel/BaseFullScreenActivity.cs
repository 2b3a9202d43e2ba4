/*
 * Abstract base for full-screen video activities. It wires buttons and text views from layout ids,
 * toggles the top and bottom panels on each tap, and starts the player on the application's
 * fullscreen camera. The options dialog is rebuilt on every call from the subclass's base items,
 * plus extras that depend on the stream format and on debug mode. One flag links starting playback
 * to later frame reports, so that a format and frame-size toast appears only once per stream.
 * Subclasses must assign VideoPlayer and VideoView before any member that uses them runs, because
 * none of those members checks for null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
using Localization;
using Brirarel.UIControls.Adapters;
using Brirarel.UIControls.Containers;
using Brirarel.Util;
using Manager;
using AlertDialog = Android.App.AlertDialog;
using App = Android.App.Application;
using Canvas = Android.Graphics.Canvas;
using Color = Android.Graphics.Color;

namespace Brirarel
{
    /// <summary>
    /// Listing orientation and screen-size changes here stops Android from recreating the activity
    /// on rotation, so OnConfigurationChanged runs instead.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Black.NoTitleBar", ConfigurationChanges =  ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public abstract class BaseFullScreenActivity : Activity
    {
        protected VideoPlayer VideoPlayer;
        protected VideoViewBase VideoView;
        private bool _isStreamTypeToastShown;
        
        /// <summary>
        /// The list returned here is the one ShowOptionsDialog extends. For MJPEG it needs at least
        /// one item, because AddAdditionalOptionItems inserts at index 1.
        /// </summary>
        protected abstract List<ListItem> CreateBaseOptionsItems();

        protected void ShowOptionsDialog(VideoStreamFormat format)
        {
            var options = CreateOptionsItems(format);
            var opsDlg = new OptionsDialog(this, options);
            opsDlg.Show();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            // The view survives rotation, so its visualizer has to be resized here to the new
            // display width and height.
            VideoView.UpdateVisualizerSize(GetDisplaySize());
        }

        protected virtual void StartDrawingFrames(StreamType streamType, VideoStreamFormat streamFormat, VideoMode mode)
        {
            // The stored last frame drawn while starting gets no toast; reset after it so the
            // format toast shows once per stream, on the stream's own first frame.
            _isStreamTypeToastShown = true;
            VideoPlayer.Start(streamType, streamFormat, ApplicationManager.GetCameraFullscreenId(), mode);
            _isStreamTypeToastShown = false;
        }

        protected void OutputFrameInfoReceived(OutputFrameInfo frameInfo)
        {
            // Skips the report if the toast was already shown for this stream, or if the report's
            // format differs from the format the view currently expects.
            if (_isStreamTypeToastShown || VideoView.GetVideoFormat() != frameInfo.VideoFormat)
                return;

            // The toast is posted through RunOnUiThread, so it is built on the UI thread whatever
            // thread delivers the report. The text is the format name followed by the frame size,
            // such as "… 1280 x 720".
            RunOnUiThread(() => Toast.MakeText(this, string.Format("{0} {1} x {2}", frameInfo.GetVideoFormatName(), frameInfo.FrameSize.Width, frameInfo.FrameSize.Height), ToastLength.Short).Show());
            // The flag is set right after posting, so later frames of the same stream stop at the
            // first check.
            _isStreamTypeToastShown = true;
        }

        protected void VideoViewCliked()
        {
            var topPanel = FindViewById<LinearLayout>(Resource.Id.topPanel);
            var bottomPanel = FindViewById<LinearLayout>(Resource.Id.bottomPanel);
            // Only the top panel's state is read, and the bottom panel follows it. Any state other
            // than Invisible, including Gone, leads to both panels being set Invisible.
            if (topPanel.Visibility == ViewStates.Invisible)
            {
                topPanel.Visibility = ViewStates.Visible;
                bottomPanel.Visibility = ViewStates.Visible;
            }
            else
            {
                topPanel.Visibility = ViewStates.Invisible;
                bottomPanel.Visibility = ViewStates.Invisible;
            }
        }

        protected void SetPreferences()
        {
            ISharedPreferences myPrefs = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
            // A missing "full" key counts as false. A false value leaves the window flags
            // unchanged, so fullscreen is never cleared here.
            if (myPrefs.GetBoolean("full", false))
                Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
        }

        protected virtual Size GetDisplaySize()
        {
            return new Size(WindowManager.DefaultDisplay.Width, WindowManager.DefaultDisplay.Height);
        }

        protected int GetStatusBarHeight()
        {
            int resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            // GetIdentifier returns 0 when no such resource exists, and the height is then
            // reported as 0.
            return resourceId > 0 ? Resources.GetDimensionPixelSize(resourceId) : 0;
        }

        protected virtual void AddAdditionalOptionItems(List<ListItem> options, VideoStreamFormat format)
        {
            // With base items [A, B] and an MJPEG stream, the list becomes [A, Screenshot, B]. In
            // debug mode the Log item is then appended last.
            if (format == VideoStreamFormat.MJPEG)
                options.Insert(1, CreateScreenshotListItem());
            if (AndroidApplicationManager.Debug)
                options.Add(CreateLogViewListItem());
        }

        protected void InitializeImageButton(int viewId, int imageId, Action click, bool enable = true)
        {
            var btn = FindViewById<ImageButton>(viewId);
            btn.SetImageResource(imageId);
            // Each call adds another Click handler, so initializing the same id twice runs the
            // action twice per tap.
            btn.Click += (sender, e) => click();
            btn.Enabled = enable;
        }

        protected void InitializeTextView(int viewId, string title)
        {
            var textView = FindViewById<TextView>(viewId);
            textView.Gravity = GravityFlags.Center;
            textView.Text = title;
        }

        protected void InitializeButton(int viewId, string title, Action click)
        {
            var btn = FindViewById<Button>(viewId);
            btn.Text = title;
            btn.Click += (sender, e) => click();
        }

        private List<ListItem> CreateOptionsItems(VideoStreamFormat format)
        {
            // A new list is built for every dialog, so items added here never build up across
            // dialogs.
            List<ListItem> options = CreateBaseOptionsItems();
            AddAdditionalOptionItems(options, format);
            return options;
        }

        private OptionListItem CreateScreenshotListItem()
        {
            return new OptionListItem(MyLocalization.Strings.Screenshot, Resource.Drawable.screenShot1, ListItemType.ScreenShot,
                () => GuiUtil.MakeScreenShot(this, VideoView));
        }

        private OptionListItem CreateLogViewListItem()
        {
            return new OptionListItem("Log", Resource.Drawable.ic_menu_info_details, ListItemType.LogError,
                () => GuiUtil.ShowErrorLog(this));
        }
    }
}

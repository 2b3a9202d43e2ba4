/*
 * Activity that shows several camera channels in a grid. OnCreate builds the model from the stored
 * settings and the view from the model's grids. OnResume applies orientation and the screen lock,
 * starts the cameras at the size of one grid cell, and attaches the model's frame and waiting
 * callbacks to the view. OnPause and Finish undo this through Clear, which stops the cameras and
 * drops the callbacks so that the next resume attaches them exactly once. Picking a grid
 * reconnects the cameras at the new cell size, and a full-screen request opens the full-screen
 * activity only while a global flag is unset.
 */
using System;
using System.Drawing;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Brirarel.Models;
using Brirarel.Util;
using Brirarel.Views;
using Manager;
using Brirarel.UIControls.Additional;

namespace Brirarel.Controllers
{
    [Activity(Theme = "@android:style/Theme.Black.NoTitleBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class MultiPictureController : Activity
    {
        /// <summary>
        /// Applied in CreateView only when the device reports Holo theme support.
        /// </summary>
        private const int HoloThemeStyleId = Android.Resource.Style.ThemeHoloDialogNoActionBar;

        private MultiPictureView _view;
        private MultiPictureModel _model;
        /// <summary>
        /// Created lazily by SetScreenLock and set to null whenever the lock is turned off, so each
        /// resume works with a new lock.
        /// </summary>
        private PowerManager.WakeLock _wakeLock;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                var settings = new ApplicationSettings(this);
                // The model receives RunOnUiThread as its way to run actions on the UI thread.
                _model = new MultiPictureModel(settings, RunOnUiThread);
                SettingsHelper.SetFullScreenMode(_model.IsFullscreen(), Window);
                CreateView();
            }
            catch (Exception ex)
            {
               _model.LogError(ex, "9dafef06-3c95-47c2-8d2d-888893633e05", " OnCreateMultiPicture");
            }

        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Everything below uses _view, so CreateView must have completed in OnCreate.
                RequestedOrientation = SettingsHelper.GetScreenOrientation();
                SetScreenLock(_model.WakeLockMode());
                // Cameras start at the cell size of the grid the view currently shows.
                _model.StartUserCameras(GetSize());
                // These handlers are added on every resume. Clear sets both delegates to null on
                // pause, so they never stack up across pause and resume cycles.
                _model.DrawFrame += _view.DrawingFrame;
                _model.ShowWaitingVideoComponent += _view.ShowLoadIndicatorOrNoConnectText;
                _view.UpdateChannelsContainers();
            }
            catch (Exception ex)
            {
                _model.LogError(ex, "", " OnResumeMulti-Picture");
            }
        }

        private Size GetSize()
        {
            Greed gridType = _view.GetGridType();
            bool portraite = _view.IsPortraitOpientation();
            // Orientation decides the column and row counts. For example, 1080 x 1920 pixels with
            // 2 columns and 2 rows gives 540 x 960; integer division drops any remainder.
            return new Size((Resources.DisplayMetrics.WidthPixels / GridTypesHelper.ColumnsCount(gridType, portraite)),
                (Resources.DisplayMetrics.HeightPixels / GridTypesHelper.RowsCount(gridType, portraite)));
        }

        protected override void OnPause()
        {
            base.OnPause();
            SetScreenLock(false);
            Clear();
        }

        public override void Finish()
        {
            base.Finish();
            // When the activity finishes, Clear runs here and again in OnPause, so it is called
            // twice on that path.
            Clear();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            try
            {
                base.OnConfigurationChanged(newConfig);
                // Only Portrait counts as portrait; Landscape and Undefined are both passed on as
                // landscape.
                bool portraitOrientation = newConfig.Orientation == Android.Content.Res.Orientation.Portrait;
                _view.OnConfigurationChanged(portraitOrientation);
            }
            catch (Exception ex)
            {
                _model.LogError(ex, "", " OnConfigurationChanged");
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            menu.Add(0, 0, 0, Localization.MyLocalization.Strings.Back).SetIcon(Resource.Drawable.ic_menu_back);
            if (AndroidApplicationManager.Debug)
                menu.Add(1,1,1,"Log").SetIcon(Resource.Drawable.ic_menu_info_details);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Id 1 is the debug-only Log entry. Every other id, including the Back item 0,
            // finishes the activity.
            switch (item.ItemId)
            {
                case 1:
                    GuiUtil.ShowErrorLog(this);
                    break;
                default:
                    Finish();
                    break;
            }
            return true;
        }

        private void CreateView()
        {
            Greed[] grids = _model.GetAllGrids();
            int currGrid = _model.GetCurrentGridIndex();
            _view = new MultiPictureView(this, currGrid, grids, OnBackPressed, RunOnUiThread);
            SetContentView(_view);
            if (AndroidApplicationManager.AndroidOsHelper.IsSupportHoloTheme())
                SetTheme(HoloThemeStyleId);
            SaveProportionsMode mode = _model.GetProportionMode();
            // Orientation is read once from the display at creation; later changes arrive through
            // OnConfigurationChanged.
            bool portraitOrientation = SettingsHelper.IsPortraitOrientation(WindowManager.DefaultDisplay);
            _view.Initialization(portraitOrientation, mode);
            _view.GoToFullScreen += GoToFullScreen;
            // The selected index is ignored. The size is recomputed from whatever grid the view
            // reports at that moment.
            _view.SelectGrid += (viewInd) => _model.ReConnectCameras(GetSize());
        }

        private void Clear()
        {
            _model.StopUserCameras();
            _model.DrawFrame = null;
            _model.ShowWaitingVideoComponent = null;
        }

        private void GoToFullScreen()
        {
            // The global flag turns repeated requests into no-ops. This method only sets the flag
            // and never clears it.
            if (AndroidApplicationManager.FullScreen) return;

            StartActivity(typeof(FullScreen));
            AndroidApplicationManager.FullScreen = true;
        }

        private void SetScreenLock(bool on)
        {
            try
            {
                if (_wakeLock == null)
                {
                    var pm = (PowerManager)GetSystemService(PowerService);
                    _wakeLock = pm.NewWakeLock(WakeLockFlags.ScreenBright, "WakeLock");
                }

                if (on)
                {
                    // Acquire is counted: the hold taken on resume is released again in OnPause.
                    _wakeLock.Acquire();
                }
                else
                {
                    // Release runs only while the lock is held, because releasing an unheld lock
                    // throws on Android.
                    if (_wakeLock.IsHeld)
                        _wakeLock.Release();
                    _wakeLock = null;
                }
            }
            catch (Exception ex)
            {
                _model.LogError(ex, "", " SetScreenLock");
            }
        }
    }
}

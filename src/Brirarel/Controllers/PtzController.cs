/*
 * Runs the full-screen PTZ screen for one camera: it shows live video in a PTZ video view and
 * turns button and options-menu taps into commands on an AndroidPtzModel. OnCreate builds the
 * controls from the model's PTZ capabilities. Supported features get green, enabled buttons and
 * unsupported ones get red, disabled buttons. Video starts in OnResume and stops in OnPause, and
 * the view's event handlers are attached and detached in step with that pair. The presets button
 * and menu entry depend on _presetsDialog, which is built at start-up if presets are already
 * known. Otherwise it is built later, when the model raises GotPresets with a non-empty list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Common.PTZ;
using Brirarel.Models;
using Brirarel.UIControls;
using Brirarel.UIControls.Additional;
using Brirarel.UIControls.Adapters;
using Brirarel.UIControls.Containers;
using Brirarel.Util;
using Manager;

namespace Brirarel.Controllers
{
    [Activity(Theme = "@android:style/Theme.Black.NoTitleBar",
              ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)] 
    public class PtzController : BaseFullScreenActivity
    {
        /// <summary>
        /// Built as a field initializer, so the PTZ requester and stream selector exist before
        /// OnCreate reads capabilities and presets from it.
        /// </summary>
        private readonly AndroidPtzModel _model = new AndroidPtzModel();
        private CustomToast _toast;
        /// <summary>
        /// Stays null while no presets are known; a null here drives the red, disabled presets
        /// button and leaves the Presets item out of the options list.
        /// </summary>
        private StyledDialog _presetsDialog;
        
        #region Override

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ptz);

            // Called before InitializeControls, so the preferences are applied before any view is
            // built.
            SetPreferences();
            
            InitializeControls();
            // Subscribed only after InitializeBottomPanel has had its chance to build the dialog
            // from presets already held by the model.
            _model.GotPresets += SetPresetsControlEnable;
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Re-applied on each resume so the activity follows the orientation stored in the
                // application manager.
                RequestedOrientation = AndroidApplicationManager.Orientation;
                StartDrawingFrames(_model.GetCurrentCameraStreamType(), _model.GetSelectedStreamFormat(), VideoMode.Ptz);
                // Subscribed after drawing starts; OnPause removes the same three handlers, so
                // repeated resume and pause cycles never stack duplicates.
                SetVideoViewEventHeandlers();
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "b7dc0d44-1d60-4a33-b0c6-74848f6a0867", "OnResume_PtzController", true);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                VideoPlayer.Stop();
                VideoView.Clear(true);
                // Detaches the handlers added in OnResume, so a paused activity no longer reacts
                // to frame info, decoder-resource events or taps.
                ClearVideoViewHeandlers();
                _toast.Clear();
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "4141dda1-f2c3-4865-92cf-79fe25f73c46", "OnPause_PtzControllere", true);
            }
        }

        #endregion

        #region Actions for native code events

        private void SetVideoViewEventHeandlers()
        {
            VideoView.SetEventHeandlers();
            VideoView.OutputFrameInfoReceived += OutputFrameInfoReceived;
            VideoView.NotEnoughReourcesForDecoding += ChangeVideoStream;
            VideoView.OnClick += VideoViewCliked;
        }

        private void ClearVideoViewHeandlers()
        {
            VideoView.OutputFrameInfoReceived -= OutputFrameInfoReceived;
            VideoView.NotEnoughReourcesForDecoding -= ChangeVideoStream;
            VideoView.OnClick -= VideoViewCliked;
        }

        /// <summary>
        /// Handles GotPresets, which may fire more than once. An empty or null list is ignored and
        /// the subscription is kept, so a later non-empty list can still enable the button. Once a
        /// list arrives, the handler builds the dialog and unsubscribes itself, so it runs once.
        /// The sender is cast to PtzModel because PtzModel raises the event with itself as sender.
        /// </summary>
        private void SetPresetsControlEnable(object sender, PtzEventArgs ptzEventArgs)
        {
            var presetsList = ptzEventArgs.PresetsList;
            if (presetsList == null || presetsList.Length == 0) return;

            _presetsDialog = CreatePresetsDialog(presetsList);
            ((PtzModel)sender).GotPresets -= SetPresetsControlEnable;
            // The button change is posted to the UI thread, because the event arrives from the
            // model rather than from a view callback.
            RunOnUiThread(() =>
                {
                    try
                    {
                        var presetsButton = FindViewById<ImageButton>(Resource.Id.ButtonPresets);
                        presetsButton.SetImageResource(Resource.Drawable.ICManualPtzPresetGreen);
                        presetsButton.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        ApplicationManager.Log.LogError(ex, "f1dfae25-19d1-4db4-8b10-aabd1df03be5", "PtzView_InvokeOnUIThread", true);
                    }
                });
        }

        #endregion

        /// <summary>
        /// Runs both when the view reports too few decoding resources and from the Switch video
        /// stream option. It stops playback, then restarts drawing with the stream type that the
        /// model's ChangeVideoStream picks.
        /// </summary>
        private void ChangeVideoStream()
        {
            VideoPlayer.Stop();
            StartDrawingFrames(_model.ChangeVideoStream(), _model.GetSelectedStreamFormat(), VideoMode.Ptz);
        }

        /// <summary>
        /// Each item's Tag holds its index in presetsList; OnPresetsDialogItemClick later passes
        /// that Tag to GoToPreset, so list order must match the requester's preset order.
        /// </summary>
        private static List<ListItem> CreatePresetItems(string[] presetsList)
        {
            var items = new List<ListItem>(presetsList.Length);
            for (int i = 0; i < presetsList.Length; i++)
            {
                items.Add(new ListItem(presetsList[i], Resource.Drawable.PresetItem, Guid.NewGuid())
                {
                    Tag = i
                });
            }

            return items;
        }

        /// <summary>
        /// Gives the options menu the same commands as the bottom panel, but only the supported
        /// ones, in a fixed order. The presets entry appears only if the dialog exists when the
        /// menu is built. Switch video stream is always added.
        /// </summary>
        protected override List<ListItem> CreateBaseOptionsItems()
        {
            var capabilities = _model.GetPtzCapabilities();

            var items = new List<ListItem>();
            if (capabilities.MoveToSupports)
            {
                items.Add(new OptionListItem(Localization.MyLocalization.Strings.MoveToShort, Resource.Drawable.ICMoveToMode, 
                    ListItemType.MoveToMode, MoveToBtnClick));
            }
            if (capabilities.HomePositionSupports)
            {
                items.Add(new OptionListItem(Localization.MyLocalization.Strings.Home, Resource.Drawable.ICManualPtzHome, 
                    ListItemType.HomePosition, HomePositionBtnClick));
            }
            if (_presetsDialog != null)
            {
                items.Add(new OptionListItem(Localization.MyLocalization.Strings.Presets, Resource.Drawable.ICManualPtzPresetGreen, 
                    ListItemType.Presets, ShowPresetsDialog));
            }
            if (capabilities.AutoFocusSupports)
            {
                items.Add(new OptionListItem(Localization.MyLocalization.Strings.Autofocus, Resource.Drawable.ICManualPtzFocusAutoGreen, 
                    ListItemType.FocusAuto, FocusAutoClick));
            }
            if (capabilities.ManualFocusSupports)
            {
                items.Add(new OptionListItem(Localization.MyLocalization.Strings.FocusNearTitle, Resource.Drawable.ICManualPtzFocusMinGreen, 
                    ListItemType.FocusNear, FocusNearClick));
                items.Add(new OptionListItem(Localization.MyLocalization.Strings.FocusFarTitle, Resource.Drawable.ICManualPtzFocusPlusGreen,
                    ListItemType.FocusFar, FocusFarClick));
            }
            items.Add(new OptionListItem(Localization.MyLocalization.Strings.SwitchVideoStream, Resource.Drawable.ICManualPtzStreamGreen,
                ListItemType.SwitchVideoStream, ChangeVideoStream));

            return items;
        }

        private void OnPresetsDialogItemClick(ListItem selectedItem)
        {
            _toast.Show(Localization.MyLocalization.Strings.Execute + selectedItem.Name);
            // The Tag set in CreatePresetItems is the preset's list index, which is what
            // GoToPreset receives.
            _model.GoToPreset(selectedItem.Tag);
        }

        #region Initialization

        private void InitializeControls()
        {
            // The toast is created first because every click handler and OnPause use it.
            _toast = new CustomToast(this, RunOnUiThread);
            InitializeTopPanel();
            InitializeBottomPanel();
            InitializeVideoView();

            // The player is created after InitializeVideoView because it needs the view instance.
            VideoPlayer = new VideoPlayer(this, VideoView);
        }

        private void InitializeVideoView()
        {
            VideoView = new VideoViewPtz(this, GetVideoViewCreationOptions());
            VideoView.Initialize();

            var container = FindViewById<FrameLayout>(Resource.Id.PtzVideoViewContainer);
            // Index 0 puts the video view beneath the container's other children, so controls
            // inside the same container draw over the video.
            container.AddView(VideoView, 0);
        }

        private PtzVideoViewCreationOptions GetVideoViewCreationOptions()
        {
            var capabilities = _model.GetPtzCapabilities();
            // The step flags are the inverse of continuous support. For example,
            // ContiniousMovingSupports false with ContiniousZoomSupports true gives step moving
            // with continuous zoom.
            var manipulatorCreationParams = new ManipulatorCreationParams(
                                capabilities.SupportMoving,
                                capabilities.ZoomSupports,
                                !capabilities.ContiniousMovingSupports,
                                capabilities.SupportDiagonalMoving,
                                !capabilities.ContiniousZoomSupports);

            return new PtzVideoViewCreationOptions(RunOnUiThread, GetDisplaySize(), _model, 
                manipulatorCreationParams);
        }

        private void InitializeTopPanel()
        {
            InitializeButton(Resource.Id.BackBtn, Localization.MyLocalization.Strings.Back, OnBackPressed);
            InitializeButton(Resource.Id.OptionsBtn, Localization.MyLocalization.Strings.Options, 
                             () => ShowOptionsDialog(_model.GetSelectedStreamFormat()));
            InitializeTextView(Resource.Id.CameraName, ApplicationManager.GetFullScreenCameraInfo().Name);
        }

        private StyledDialog CreatePresetsDialog(string[] presetsList)
        {
                StyledDialog dialog = new StyledDialog(this, Localization.MyLocalization.Strings.Presets, CreatePresetItems(presetsList),
                    ListViewType.Base);
                dialog.ItemSelected += OnPresetsDialogItemClick;
                return dialog;
        }

        private void InitializeBottomPanel()
        {
            var capabilities = _model.GetPtzCapabilities();
            var presetsList = _model.GetPtzPresetsList();
            // Presets already known at start-up build the dialog now; otherwise
            // SetPresetsControlEnable builds it when GotPresets delivers them.
            if (presetsList != null && presetsList.Length != 0)
                _presetsDialog = CreatePresetsDialog(presetsList);

            bool moveToStatusActive = capabilities.MoveToSupports;
            InitializeImageButton(Resource.Id.ButtonMoveToMode, 
                    moveToStatusActive ? Resource.Drawable.ICMoveToMode : Resource.Drawable.ICMoveToModeRed, 
                    MoveToBtnClick, moveToStatusActive);

            InitializeImageButton(Resource.Id.ButtonHome, 
                    capabilities.HomePositionSupports ? Resource.Drawable.ICManualPtzHome : Resource.Drawable.ICManualPtzHomeRed,
                    HomePositionBtnClick, capabilities.HomePositionSupports);

            InitializeImageButton(Resource.Id.ButtonAutoFocus, 
                    capabilities.AutoFocusSupports ? Resource.Drawable.ICManualPtzFocusAutoGreen : Resource.Drawable.ICManualPtzFocusAutoRed,
                    FocusAutoClick, capabilities.AutoFocusSupports);

            InitializeImageButton(Resource.Id.ButtonFocusNear, 
                    capabilities.ManualFocusSupports ? Resource.Drawable.ICManualPtzFocusMinGreen : Resource.Drawable.ICManualPtzFocusMinRed,
                    FocusNearClick, capabilities.ManualFocusSupports);

            InitializeImageButton(Resource.Id.ButtonFocusFar, 
                    capabilities.ManualFocusSupports ? Resource.Drawable.ICManualPtzFocusPlusGreen : Resource.Drawable.ICManualPtzFocusPlusRed,
                                 FocusFarClick, capabilities.ManualFocusSupports);

            InitializeImageButton(Resource.Id.ButtonPresets, 
                                  _presetsDialog != null ? Resource.Drawable.ICManualPtzPresetGreen : Resource.Drawable.ICManualPtzPresetRed, 
                                  ShowPresetsDialog, _presetsDialog != null);
        }

        #endregion

        #region Buttons click actions

        private void MoveToBtnClick()
        {
            // The view flips its move-to mode and reports the new state through moveToStatus,
            // which then picks the icon and the toast text.
            bool moveToStatus;
            ((VideoViewPtz)VideoView).ChangeMoveToMode(out moveToStatus);

            ImageButton moveToBtn = FindViewById<ImageButton>(Resource.Id.ButtonMoveToMode);
            moveToBtn.SetImageResource(moveToStatus ? Resource.Drawable.ICMoveToModeSelected : Resource.Drawable.ICMoveToMode);

            _toast.Show(Localization.MyLocalization.Strings.MoveTo + (moveToStatus ? Localization.MyLocalization.Strings.Activate : Localization.MyLocalization.Strings.Deactivate));
        }

        private void HomePositionBtnClick()
        {
            _model.GoHome();
            _toast.Show(Localization.MyLocalization.Strings.Home);
        }

        private void FocusAutoClick()
        {
            _model.AutoFocus();
            _toast.Show(Localization.MyLocalization.Strings.Autofocus);
        }

        private void FocusNearClick()
        {
            _model.FocusChange(true);
            _toast.Show(Localization.MyLocalization.Strings.FocusNear);
        }

        private void FocusFarClick()
        {
            _model.FocusChange(false);
            _toast.Show(Localization.MyLocalization.Strings.FocusFar);
        }

        private void ShowPresetsDialog()
        {
            // Only reachable once _presetsDialog exists, because the button is enabled and the
            // menu item added only in that case.
            _presetsDialog.Show();
        }

        #endregion
    }
}

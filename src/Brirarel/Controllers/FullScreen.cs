/*
 * Shows one camera's live video full screen, with a top panel (back, options, camera name) and a
 * bottom panel (archive, PTZ, sound). OnCreate builds the stream selector, the panels, the video
 * view and the player. Each OnResume starts drawing the selected stream and attaches the view's
 * handlers, and OnPause stops the player, clears the view and detaches them. The selector's
 * current format is shared state: it decides whether screenshots are offered in the menu and on
 * the button. ChangeVideoStream picks another stream when the view reports too few resources to
 * decode. Opening PTZ may poll for capabilities on a timer thread, and all UI work from that
 * thread is posted back with RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.PTZ;
using Common.Util;
using Common.Helpers;
using Localization;
using Brirarel.UIControls.Containers;
using Brirarel.UIControls.Adapters;
using Brirarel.Util;
using Manager;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;

namespace Brirarel.Controllers
{
  /// <summary>
  /// With orientation and screen size listed in ConfigurationChanges, Android does not recreate the
  /// activity on rotation, so OnCreate and the video view built there are not run again.
  /// </summary>
  [Activity(Theme = "@android:style/Theme.Black.NoTitleBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
  public class FullScreen : BaseFullScreenActivity
  {
    /// <summary>
    /// Assigned in OnCreate and read by OnResume, the menu, the screenshot button, the options
    /// dialog and stream switching.
    /// </summary>
    private BaseVideoStreamSelector _streamSelector;

    #region Events
    protected override void OnCreate(Bundle savedInstanceState)
    {
      try
      {
        base.OnCreate(savedInstanceState);
        // The layout must be set before InitializeControls, because the panels and the video
        // container are looked up with FindViewById.
        SetContentView(Resource.Layout.fullscreen_layout);

        SetPreferences();
        // Only logged on failure, like every handler here, so the activity stays open even if a
        // later step did not run.
        CreateStreamSelector();
        InitializeControls();
      }
      catch (Exception ex)
      {
        // Each handler logs with its own fixed identifier and a context name and does not rethrow.
        ApplicationManager.Log.LogError(ex, "7be30804-beaa-428a-8160-bfce42ddf522", "Create_FullscreenMode");
      }
    }

    /// <summary>
    /// The status bar is taken from the height in portrait and from the width in landscape. For
    /// example, a 1080x1920 base size with a 72 px bar gives 1080x1848, and 1920x1080 gives
    /// 1848x1080. A square display counts as landscape.
    /// </summary>
    protected override System.Drawing.Size GetDisplaySize()
    {
      // Из размера изображения высчитаем размер канвы для отображения изображения
      // Взависимости от ориентации также уменьшить / увеличить размер отображения с учетом сохранения пропорций
      var videoSize = base.GetDisplaySize();
      var statusBarHeight = GetStatusBarHeight();
      return SettingsHelper.IsPortraitOrientation(WindowManager.DefaultDisplay) ? 
        new System.Drawing.Size(videoSize.Width, videoSize.Height - statusBarHeight) : 
        new System.Drawing.Size(videoSize.Width - statusBarHeight, videoSize.Height);
    }

    protected override void OnResume()
    {
      try
      {
        base.OnResume();
        // Дожидаемся перехода полноэкранного режима с учетом настроек ориентации //
        RequestedOrientation = AndroidApplicationManager.Orientation;

        // The volume lives in the shared player, so the icon is refreshed each time the activity
        // returns to the foreground.
        UpdateSoundIcon();

        // Запускаем вывод кадров
        StartDrawingFrames(_streamSelector.GetSelectedStream(), _streamSelector.GetSelectedStreamFormat(), VideoMode.FullScreenRT);

        // Устанавливаем обработку событий видеоокна
        SetVideoViewEventHeandlers();
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "f6ca747c-a892-4f75-a462-f1e47fa68a53", "OnResume_PtzController");
      }
    }

    protected override void OnPause()
    {
      try
      {
        // Stopping, clearing and detaching here mirror OnResume, so repeated resume and pause
        // cycles never stack duplicate handlers.
        base.OnPause();
        // Останавливаем плеер
        VideoPlayer.Stop();

        // Останавливаем вывод кадров
        VideoView.Clear(true);

        ClearVideoViewHeandlers();
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "3b0dc2af-b6f0-4d07-b4a3-8d432a5e4daf", "OnPause_PtzController");
      }
    }

    public override void OnBackPressed()
    {
      try
      {
        // The shared fullscreen flag is cleared before the base call closes the activity; the
        // on-screen back button also comes through here.
        AndroidApplicationManager.FullScreen = false;
        base.OnBackPressed();
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "15f412b3-862b-4c69-8d7b-474c9743e7ad", "OnBackPressed_FullscreenMode");
      }
    }

    /// <summary>
    /// Item ids 0 to 3 must match the cases in OnOptionsItemSelected. Screenshot is added only for
    /// a non-H264 format and Log only in debug mode. True is returned even after a logged failure.
    /// </summary>
    public override bool OnCreateOptionsMenu(IMenu menu)
    {
      try
      {
        menu.Add(Menu.None, 0, 0, MyLocalization.Strings.ArchiveMenu).SetIcon(Resource.Drawable.archive_icon);
        if (_streamSelector.GetSelectedStreamFormat() != VideoStreamFormat.H264)
        {
          menu.Add(Menu.None, 1, 1, MyLocalization.Strings.Screenshot).SetIcon(Resource.Drawable.screenshot_icon);
        }
        menu.Add(Menu.None, 2, 2, MyLocalization.Strings.Zoom).SetIcon(Resource.Drawable.zoom_icon);
        // Если мы в режиме отладки - то покажем пункт меню доступа к окну логов ошибок
        if (AndroidApplicationManager.Debug)
          menu.Add(Menu.None, 3, 3, "Log").SetIcon(Resource.Drawable.menu_debuginfo);
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "975db620-5aa1-4450-a1eb-53be182099ec", "OnCreateOptionsMenu_FullscreenMode");
      }
      return true;
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      try
      {
        // Ids not listed are ignored, and true is always returned, so the selection counts as
        // handled.
        switch (item.ItemId)
        {
          case 0: // Архив
            TrySwitchToArchive();
            break;
          case 1: // Снять скриншот
            GuiUtil.MakeScreenShot(this, VideoView);
            break;
          // VideoView is always created as a VideoViewFullScreen in InitializeVideoView, so this
          // cast holds once OnCreate has run.
          case 2: // Включить/выключить отображения окна масштабирования видеопотока
            (VideoView as VideoViewFullScreen).ChangeZoomControlsVisibility();
            break;
          case 3: // Показать лог ошибок
            GuiUtil.ShowErrorLog(this);
            break;
        }
      }
      catch (Exception ex)
      {
        ApplicationManager.Log.LogError(ex, "df4de644-cf37-4e96-9771-4ab0194e5f37", "OnOptionsItemSelected_FullscreenMode");
      }

      return true;
    }
    #endregion

    /// <summary>
    /// Both OnResume and ChangeVideoStream restart frames through here, so the screenshot button is
    /// reconfigured whenever the format may have changed.
    /// </summary>
    protected override void StartDrawingFrames(StreamType streamType, VideoStreamFormat streamFormat, VideoMode mode)
    {
      base.StartDrawingFrames(streamType, streamFormat, mode);
      RunOnUiThread(SetSceenshotButtonParams);
    }

    /// <summary>
    /// Запускает обработку событий видеокадров
    /// </summary>
    private void SetVideoViewEventHeandlers()
    {
      //Задаем обработку событий видеоокна
      VideoView.SetEventHeandlers();
      // NotEnoughReourcesForDecoding leads to ChangeVideoStream, which picks another stream.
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

    private void InitializeControls()
    {
      InitializeTopPanel();
      InitializeBottomPanel();

      InitializeVideoView();

      // The player takes the view, so it must be created after InitializeVideoView.
      VideoPlayer = new VideoPlayer(this, VideoView);
    }

    private void InitializeVideoView()
    {
      // The orientation is read once when the view is created.
      var isPortraitOrientation = SettingsHelper.IsPortraitOrientation(WindowManager.DefaultDisplay);
      VideoView = new VideoViewFullScreen(this, RunOnUiThread, isPortraitOrientation, AndroidApplicationManager.Debug);
      VideoView.Initialize();

      // Добавим созданное видеоокно в закладку
      var container = FindViewById<FrameLayout>(Resource.Id.frame_container_fs);
      // Добавляем в контейнер элемент отменив создание LayoutParams, так как оно уже сделано
      container.AddView(VideoView, 0);
    }

    private void ChangeVideoStream()
    {
      // The stream flags follow from VideoStreamType. Main gives main only; Alternative gives
      // neither flag; any other type gives both. The flags are passed in alternative-then-main
      // order.
      var camera = ApplicationManager.GetActiveCameraIfExist(ApplicationManager.GetCameraFullscreenId(), VideoMode.FullScreenRT);

      var mainStreamExist = camera.VideoStreamType != StreamType.Alternative;
      var alternativeSteamExist = mainStreamExist && camera.VideoStreamType != StreamType.Main;

      var streamType = _streamSelector.Choose(alternativeSteamExist, mainStreamExist);

      // Останавливаем плеер
      VideoPlayer.Stop();

      // The player is stopped before frames restart with the newly chosen stream and its format.
      StartDrawingFrames(streamType, _streamSelector.GetSelectedStreamFormat(), VideoMode.FullScreenRT);
    }

    private void InitializeTopPanel()
    {
      // The back button reuses OnBackPressed, so it also clears the fullscreen flag.
      InitializeButton(Resource.Id.backButton, MyLocalization.Strings.Back, OnBackPressed);
      // The lambda reads the format at click time, so the dialog reflects the latest stream
      // switch.
      InitializeButton(Resource.Id.optionsButton, MyLocalization.Strings.Options,
                       () => ShowOptionsDialog(_streamSelector.GetSelectedStreamFormat()));

      InitializeTextView(Resource.Id.title_control, ApplicationManager.GetFullScreenCameraInfo().Name);
    }

    /// <summary>
    /// Key is true only when the camera has sound on and the server can receive sound. Value is
    /// NoSoundButton otherwise, or SoundOn when the volume is above 0, or SoundOff.
    /// </summary>
    private KeyValuePair<bool, int> GetSoundBtnParam()
    {
      var camera = ApplicationManager.GetFullScreenCameraInfo();
      var currentServer = ApplicationManager.GetConnectedServer();
      var soundImgResource = Resource.Drawable.NoSoundButton;
      var soundSupport = camera.IsSoundOn && currentServer.CanReceiveSound;
      if (soundSupport)
        soundImgResource = ApplicationManager.Player.Volume > 0 ? Resource.Drawable.SoundOn : Resource.Drawable.SoundOff;
      return new KeyValuePair<bool, int>(soundSupport, soundImgResource);
    }

    /// <summary>
    /// Key is true only when the camera has PTZ on and the server can do PTZ; Value is the matching
    /// active or inactive drawable.
    /// </summary>
    private KeyValuePair<bool, int> GetPtzBtnParam()
    {
      var camera = ApplicationManager.GetFullScreenCameraInfo();
      var currentServer = ApplicationManager.GetConnectedServer();
      var ptzSupport = camera.IsPtzOn && currentServer.CanPtz;
      var ptzImgResource = ptzSupport ? Resource.Drawable.control_active_ptz : Resource.Drawable.control_no_active_ptz;
      return new KeyValuePair<bool, int>(ptzSupport, ptzImgResource);
    }

    private void InitializeBottomPanel()
    {
      // Инициализируем кнопку архива
      InitializeImageButton(Resource.Id.archiveButton, Resource.Drawable.archive_icon, TrySwitchToArchive, true);
      // Инициализируем кнопку ПТЗ
      var ptzParams = GetPtzBtnParam();
      // The support flag goes in the same last argument that the archive button sets to true.
      InitializeImageButton(Resource.Id.ptzButton, ptzParams.Value, TryToGoPtz, ptzParams.Key);
      // Иницилизация кнопки звука
      var soundParams = GetSoundBtnParam();
      InitializeImageButton(Resource.Id.soundButton, soundParams.Value, SoundButtonClick, soundParams.Key);
    }

    /// <summary>
    /// Screenshots are offered only when the selected format is not H264; otherwise the button
    /// shows the inactive icon and has no click handler.
    /// </summary>
    private void SetSceenshotButtonParams()
    {
      var screenshotBtn = FindViewById<ImageButton>(Resource.Id.screenShotButton);
      var screenShotAvailable = _streamSelector.GetSelectedStreamFormat() != VideoStreamFormat.H264;
      screenshotBtn.Enabled = screenShotAvailable;
      screenshotBtn.SetImageResource(screenShotAvailable ? Resource.Drawable.screenshot_icon : Resource.Drawable.screenshotnoactive_icon);
      // The handler is detached first, so frames starting again never attach a second one.
      screenshotBtn.Click -= ScreenshotButtonClick;
      if (screenShotAvailable)
        screenshotBtn.Click += ScreenshotButtonClick;
    }

    private void ScreenshotButtonClick(object sender, EventArgs args)
    {
      GuiUtil.MakeScreenShot(this, VideoView);
    }

    /// <summary>
    /// If capabilities are already known, the PTZ screen opens at once; otherwise they are polled
    /// for.
    /// </summary>
    private void TryToGoPtz()
    {
      // Если PTZ моделе задана, то запуск
      if (PtzModel.ExistPtzCapabilities(ApplicationManager.GetCameraFullscreenId()))
        StartActivity(typeof(PtzController));
      else
        // Если PTZ модели нет - сделаем запрос к серверу на получение ПТЗ исходя из выбранной/степени сжатия видео камеры
        WaitPtzCapabilities();
    }

    /// <summary>
    /// Polls every 500 ms until capabilities appear or timeoutMs has passed since start; the
    /// default of 10000 allows about 20 ticks. The timeout is checked before the capabilities on
    /// each tick. Elapsed runs off the UI thread, so both outcomes post their UI work.
    /// </summary>
    private void WaitPtzCapabilities(int timeoutMs = 10000)
    {
      // Создадим диалог
      var progressDialog = CreateProgressDialog(MyLocalization.Strings.PleaseWait, MyLocalization.Strings.RequestPTZ);
      // The dialog cannot be cancelled, so it stays until one of the two outcomes hides it.
      progressDialog.Show();

      var startTime = System.Environment.TickCount;
      var timer = new Timer(500);
      timer.Elapsed += (sender, args) => 
      {
        // Если истекло время ожидания, то выведем отобращение описания
        if (BaseUtil.IsTimeOver(startTime, timeoutMs))
          NoPtzAction(progressDialog, timer);
        else if (PtzModel.ExistPtzCapabilities(ApplicationManager.GetCameraFullscreenId()))
          GoToPtzMode(progressDialog, timer);
      };

      timer.Start();
    }

    // Сценарий в случае отсутствия PTZ
    private void NoPtzAction(Dialog dialog, Timer timer)
    {
      // Остановим таймер
      StopWaitingTimer(timer);

      // The dialog and the error message are handled on the UI thread because this runs from the
      // timer's thread.
      RunOnUiThread(() =>
                {
                  // Закроем диалог
                  dialog.Hide();
                  // Сообщим об отсутствии PTZ
                  ShowErrorDialog(MyLocalization.Strings.NoPTZ);
                });
    }

    // Сценарий для запуска окна управления PTZ
    private void GoToPtzMode(Dialog dialog, Timer timer)
    {
      // The timer is stopped and disposed first, so no further tick starts another outcome.
      StopWaitingTimer(timer);

      RunOnUiThread(() =>
      {
        // Закроем диалог
        dialog.Hide();
        // Запустим окно управления PTZ
        StartActivity(typeof(PtzController));
      });
    }

    private void StopWaitingTimer(Timer timer)
    {
      timer.Stop();
      timer.Dispose();
    }

    private ProgressDialog CreateProgressDialog(string title, string message)
    {
      var progressDialog = new ProgressDialog(this);
      progressDialog.SetTitle(title);
      progressDialog.SetMessage(message);
      progressDialog.SetCancelable(false);

      return progressDialog;
    }

    private void ShowErrorDialog(string message)
    {
      var builder = new AlertDialog.Builder(this);
      builder.SetTitle(MyLocalization.Strings.Error);
      builder.SetIcon(Resource.Drawable.info_icon);
      builder.SetMessage(message);
      builder.SetCancelable(true);

      // The handler is empty; pressing the button just closes the dialog.
      builder.SetNeutralButton(MyLocalization.Strings.Ok, (s, e) => { });
      var alert = builder.Create();
      alert.Show();
    }


    /// <summary>
    /// The first choice passes true for both flags. If the camera needs rotation for that stream,
    /// the selector chooses again with both flags false.
    /// </summary>
    private void CreateStreamSelector()
    {
      var camera = ApplicationManager.GetFullScreenCameraInfo();

      _streamSelector = new AndroidVideoStreamSelector(camera.MainStreamFormat, camera.AlternativeStreamFormat);

      // На старте всегда выбирая встроенное разрешение
      _streamSelector.Choose(true, true);

      // Если нет встроенного разрешения, то пробуем опрашивать остальные повторно
      if (camera.NeedRotateStream(_streamSelector.GetSelectedStream()))
        _streamSelector.Choose(false, false);
    }

    #region Работа с элементами списка диалога настроек

    /// <summary>
    /// Archive, Zoom and stream switching are listed in that order; AddAdditionalOptionItems may
    /// insert sound after the first item.
    /// </summary>
    protected override List<ListItem> CreateBaseOptionsItems()
    {
      var options = new List<ListItem>();

      options.Add(new OptionListItem(MyLocalization.Strings.ArchiveMenu, Resource.Drawable.archive_icon,
                                     ListItemType.Archive, TrySwitchToArchive));

      options.Add(new OptionListItem(MyLocalization.Strings.Zoom, Resource.Drawable.zoom_item_icon, ListItemType.Zoom,
                                    (VideoView as VideoViewFullScreen).ChangeZoomControlsVisibility));
      options.Add(new OptionListItem(MyLocalization.Strings.SwitchVideoStream, Resource.Drawable.available_icon, 
                                     ListItemType.SwitchVideoStream, ChangeVideoStream));

      return options;
    }

    protected override void AddAdditionalOptionItems(List<ListItem> options, VideoStreamFormat format)
    {
      base.AddAdditionalOptionItems(options, format);

      if (!IsSoundSupport()) return;
      // Inserted at index 1, right after the first item, and only when sound is supported.
      options.Insert(1, CreateSoundControlListItem());
    }

    private OptionListItem CreateSoundControlListItem()
    {
      // Any volume below 1.0 counts as muted here, so at volume 0.5 the item offers turning sound
      // on.
      var soundMute = ApplicationManager.Player.Volume < 1.0f;
      var title = soundMute ? MyLocalization.Strings.SoundOn : MyLocalization.Strings.SoundOff;
      var imageResource = soundMute ? Resource.Drawable.SoundOn : Resource.Drawable.SoundOff;

      return new OptionListItem(title, imageResource, ListItemType.Sound, SoundButtonClick);
    }

    /// <summary>
    /// Uses the same condition as GetSoundBtnParam and UpdateSoundIcon.
    /// </summary>
    private bool IsSoundSupport()
    {
      var camera = ApplicationManager.GetFullScreenCameraInfo();
      var currentServer = ApplicationManager.GetConnectedServer();
      return camera.IsSoundOn && currentServer.CanReceiveSound;
    }

    // Обновляет иконки для кнопки звука, в соответствии с активностью звука и выбранной громкостью
    private void UpdateSoundIcon()
    {
      int imgResource;
      var camera = ApplicationManager.GetFullScreenCameraInfo();
      var serverInfo = ApplicationManager.GetConnectedServer();
      var soundBtn = FindViewById<ImageButton>(Resource.Id.soundButton);
      // Unsupported sound shows NoSoundButton whatever the volume is.
      if (!(camera.IsSoundOn && serverInfo.CanReceiveSound))
      {
        imgResource = Resource.Drawable.NoSoundButton;
      }
      else
        imgResource = ApplicationManager.Player.Volume > 0 ? Resource.Drawable.SoundOn : Resource.Drawable.SoundOff;
      soundBtn.SetImageResource(imgResource);
    }

    /// <summary>
    /// Volume below 1 becomes 1, otherwise it becomes 0; the icon then follows volume above 0. So
    /// 0.5 becomes 1 and shows SoundOn.
    /// </summary>
    private void SoundButtonClick()
    {
      // Переключаем звук
      ApplicationManager.Player.Volume = ApplicationManager.Player.Volume < 1.0f ? 1 : 0;
      // Перерисовываем кнопку
      var soundButton = FindViewById<ImageButton>(Resource.Id.soundButton);
      soundButton.SetImageResource(ApplicationManager.Player.Volume > 0 ? Resource.Drawable.SoundOn : Resource.Drawable.SoundOff);
    }

    /// <summary>
    /// Opens the archive only when archiving is enabled and allowed. It shows NoAccessToArchive
    /// when archiving is enabled but not allowed, and ArchiveDisable when it is disabled. The
    /// player is stopped before the archive screen starts.
    /// </summary>
    private void TrySwitchToArchive()
    {
      var cameraInfo = ApplicationManager.GetFullScreenCameraInfo();
      if (cameraInfo.IsArchivingEnabled && cameraInfo.AllowedArchive)
      {
        // Останавливаем плеер
        VideoPlayer.Stop();
        StartActivity(typeof(Archive));
      }
      else
        ShowAlertDialog(cameraInfo.IsArchivingEnabled ? MyLocalization.Strings.NoAccessToArchive : MyLocalization.Strings.ArchiveDisable);
    }

    private void ShowAlertDialog(string message)
    {
      var builder = new AlertDialog.Builder(this);
      builder.SetTitle(MyLocalization.Strings.Error);
      builder.SetIcon(Resource.Drawable.info_icon);
      builder.SetCancelable(true);
      builder.SetMessage(message);
      builder.SetNeutralButton(MyLocalization.Strings.Ok, (s, e) => { });

      var alert = builder.Create();
      alert.Show();
    }
    #endregion
  }
}

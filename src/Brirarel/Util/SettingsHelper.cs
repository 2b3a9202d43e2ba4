/*
 * Static helpers for orientation, fullscreen window flags and mapping a localized proportions text
 * to SaveProportionsMode.
 */
using Android.Content.PM;
using Android.Views;
using Common.Util;
using Localization;

namespace Brirarel.Util
{
  public static class SettingsHelper
  {
    public static bool IsPortraitOrientation(Display display)
    {
      // A square display counts as not portrait.
      return display.Height > display.Width;
    }

    public static ScreenOrientation GetScreenOrientation()
    {
      return AndroidApplicationManager.Orientation;
    }

    public static void SetFullScreenMode(bool fullScreen, Window window)
    {
      if (fullScreen) window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
    }

    public static SaveProportionsMode GetProportionsMode(string proportionMode)
    {
      if (proportionMode == MyLocalization.Strings.Save) return SaveProportionsMode.Save;
      // Any text other than the localized Save or NotSave yields Auto.
      return proportionMode == MyLocalization.Strings.NotSave ? SaveProportionsMode.NotSave : SaveProportionsMode.Auto;
    }
  }
}

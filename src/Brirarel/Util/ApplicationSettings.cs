/*
 * Reads three display settings once from the default shared preferences when constructed; the
 * setters are private, so later preference changes need a new instance.
 */
using Android.Content;
using Android.Preferences;
using Localization;

namespace Brirarel.Util
{
    public class ApplicationSettings
    {
        public bool FullScreenMode { get; private set; }

        public bool WakeLockMode { get; private set; }
        
        public SaveProportionsMode ProportionsMode { get; private set; }

        public ApplicationSettings(Context context)
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
            FullScreenMode = prefs.GetBoolean("full", false);
            WakeLockMode = prefs.GetBoolean("lock", false);
            // If the key is missing, the localized Auto text is used, and SettingsHelper converts
            // the text into the mode.
            ProportionsMode = SettingsHelper.GetProportionsMode(prefs.GetString("proportion", MyLocalization.Strings.Auto));
        }
    }
}

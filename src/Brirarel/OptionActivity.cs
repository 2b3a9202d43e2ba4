/*
 * Shows and edits the app's settings screen, loaded from an XML preference resource. Each resume
 * relabels every entry with the current localization strings, attaches listeners, rebuilds the
 * reset and frame-rate error dialogs, and applies the saved screen orientation. The nested
 * listener classes check what the user enters and copy accepted values into ApplicationManager
 * fields under ApplicationManager.LockObj. They reach the activity and the dialogs through static
 * fields, which OnCreate and OnResume fill, so those must run before any listener fires. OnPause
 * detaches the click handlers that OnResume attaches, so handlers do not pile up across resumes.
 */
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Java.Lang;
using Brirarel.Controllers;
using Brirarel.Util;
using Manager;

namespace Brirarel
{
    [Activity(Theme = "@android:style/Theme.Black.NoTitleBar")]
    public class OptionActivity : PreferenceActivity
    {
        /// <summary>
        /// Accepts a frame rate from 1 to 30 for the "fps" entry and mirrors it into
        /// ApplicationManager.Fps. Out-of-range numbers are rejected and Fps falls back to 10. Text
        /// that is not an integer is rejected without touching Fps.
        /// </summary>
        private class PreferenceChangeListenerFps : Object, Preference.IOnPreferenceChangeListener
        {
            #region Public methods

            /// <summary>
            /// A Preference has been changed by the user. This is called before the state of the Preference is about to be updated and before the state is persisted.
            /// </summary>
            /// <param name="preference">The changed Preference</param>
            /// <param name="newValue">The new value of the Preference.</param>
            /// <returns>True to update the state of the Preference with the new value.</returns>
            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                int fps;
                // The edit box delivers a Java string, so ToString gives its text; "abc" or an
                // empty string fails to parse and takes the branch at the end.
                if (int.TryParse(newValue.ToString(), out fps))
                {
                    // Example: "45" or "0" lands here, while "30" and "1" pass; both bounds are
                    // inclusive.
                    if (fps > 30 || fps < 1)
                    {
                        _dialogFps.Show();
                        // SetDefaultValue only changes the value used when nothing is stored yet;
                        // returning false keeps the preference's current stored text.
                        preference.SetDefaultValue(new Java.Lang.String("10"));
                        // Every write to an ApplicationManager field in these listeners goes
                        // through LockObj.
                        lock (ApplicationManager.LockObj)
                        {
                            ApplicationManager.Fps = 10;
                        }
                        return false;
                    }
                    lock (ApplicationManager.LockObj)
                    {
                        ApplicationManager.Fps = fps;
                    }
                    return true;
                }
                // Unlike the out-of-range case, Fps keeps its previous value here.
                _dialogFps.Show();
                preference.SetDefaultValue(new Java.Lang.String("10"));
                return false;
            }

            #endregion
        }

        /// <summary>
        /// Same scheme as the "fps" listener for the "fpsMulti" entry, but with the range 1 to 10,
        /// a fallback of 4, and ApplicationManager.FpsMulti as the target.
        /// </summary>
        private class PreferenceChangeListenerFpsMulti : Object, Preference.IOnPreferenceChangeListener
        {
            #region Public methods

            /// <summary>
            /// A Preference has been changed by the user. This is called before the state of the Preference is about to be updated and before the state is persisted.
            /// </summary>
            /// <param name="preference">The changed Preference</param>
            /// <param name="newValue">The new value of the Preference.</param>
            /// <returns>True to update the state of the Preference with the new value.</returns>
            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                int fps;
                if (int.TryParse(newValue.ToString(), out fps))
                {
                    // Example: "11" is rejected, "10" is accepted as is.
                    if (fps > 10 || fps < 1)
                    {
                        _dialogFps.Show();
                        // The default becomes "4", and FpsMulti is set to that default.
                        preference.SetDefaultValue(new Java.Lang.String("4"));
                        lock (ApplicationManager.LockObj)
                        {
                            ApplicationManager.FpsMulti = 4;
                        }
                        return false;
                    }
                    lock (ApplicationManager.LockObj)
                    {
                        ApplicationManager.FpsMulti = fps;
                    }
                    return true;
                }
                // Text that is not an integer leaves FpsMulti unchanged.
                _dialogFps.Show();
                preference.SetDefaultValue(new Java.Lang.String("4"));
                return false;
            }

            #endregion
        }

        /// <summary>
        /// Applies the chosen orientation at once. The list's entry values are the localized labels
        /// themselves, so the new value is compared with the label strings of the current language.
        /// </summary>
        private class PreferenceChangeListenerOrientation : Object, Preference.IOnPreferenceChangeListener
        {
            #region Public methods

            /// <summary>
            /// A Preference has been changed by the user. This is called before the state of the Preference is about to be updated and before the state is persisted.
            /// </summary>
            /// <param name="preference">The changed Preference</param>
            /// <param name="newValue">The new value of the Preference.</param>
            /// <returns>True to update the state of the Preference with the new value.</returns>
            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                // The three checks are independent; a value equal to none of the labels leaves
                // RequestedOrientation as it was. AndroidApplicationManager.Orientation is not
                // updated here; GetScreenOrientation updates it from storage on the next resume.
                if (newValue.ToString() == Localization.MyLocalization.Strings.Automatic)
                    _currentActivity.RequestedOrientation = ScreenOrientation.Sensor;
                if (newValue.ToString() == Localization.MyLocalization.Strings.Portrait)
                    _currentActivity.RequestedOrientation = ScreenOrientation.Portrait;
                if (newValue.ToString() == Localization.MyLocalization.Strings.Landscape)
                    _currentActivity.RequestedOrientation = ScreenOrientation.Landscape;
                // Always accepts, so the label is stored even when no orientation matched.
                return true;
            }

            #endregion
        }

        /// <summary>
        /// Copies the debug-only "buffer" choice into ApplicationManager.BufferSize and always
        /// accepts it.
        /// </summary>
        private class PreferenceChangeListenerBuffer : Object, Preference.IOnPreferenceChangeListener
        {
            #region Public methods

            /// <summary>
            /// A Preference has been changed by the user. This is called before the state of the Preference is about to be updated and before the state is persisted.
            /// </summary>
            /// <param name="preference">The changed Preference</param>
            /// <param name="newValue">The new value of the Preference.</param>
            /// <returns>True to update the state of the Preference with the new value.</returns>
            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                lock (ApplicationManager.LockObj)
                {
                    // The out argument writes straight into the shared field; all the list's
                    // values are digit strings such as "1500", and a failed parse would set the
                    // field to 0.
                    int.TryParse(newValue.ToString(), out ApplicationManager.BufferSize);
                }
                return true;
            }

            #endregion
        }

        /// <summary>
        /// Switches the app's localization when the language list changes. When the language
        /// actually differs, it sends the parent tab host back to its first tab. Entries here are
        /// relabelled in OnResume, not by this listener.
        /// </summary>
        private class PreferenceChangeLanguageListener : Object, Preference.IOnPreferenceChangeListener
        {
            #region Public methods

            /// <summary>
            /// A Preference has been changed by the user. This is called before the state of the Preference is about to be updated and before the state is persisted.
            /// </summary>
            /// <param name="preference">The changed Preference</param>
            /// <param name="newValue">The new value of the Preference.</param>
            /// <returns>True to update the state of the Preference with the new value.</returns>
            public bool OnPreferenceChange(Preference preference, Object newValue)
            {
                // Read before SetStrings, because that call replaces the Strings object this value
                // comes from.
                string lastLanguage = Localization.MyLocalization.Strings.Language;
                // Only the Russian label selects the Russian strings; any other value, including
                // the English label, selects MyLocalizationStringsEn.
                Localization.MyLocalization.SetStrings(newValue.ToString() == Localization.MyLocalization.Strings.Russian
                                                            ? new Localization.MyLocalizationStrings()
                                                            : new Localization.MyLocalizationStringsEn());
                // Choosing the language already in use skips the tab switch.
                if (lastLanguage != Localization.MyLocalization.Strings.Language)
                {
                    try
                    {
                        // The outer catch logs a failure to post the action; the inner one logs
                        // failures inside it, such as a Parent that is null or not a TabActivity.
                        _currentActivity.RunOnUiThread(() =>
                        {
                            try
                            {
                                var tb = (TabActivity)_currentActivity.Parent;
                                tb.TabHost.CurrentTab = 0;
                            }
                            catch (System.Exception ee)
                            {
                                ApplicationManager.Log.LogError(ee, "", " PreferenceChangeLanguageListener_0", true);
                            }
                        });
                    }
                    catch (System.Exception ee)
                    {
                        ApplicationManager.Log.LogError(ee, "", " PreferenceChangeLanguageListener", true);
                    }
                }
                return true;
            }

            #endregion
        }

        /// <summary>
        /// Shows the reset confirmation dialog built in CreateResetDialog. Returning false reports
        /// the click as not handled, so the preference's default click handling still runs.
        /// </summary>
        private class PreferenceClickListener : Object, Preference.IOnPreferenceClickListener
        {
            #region Public methods

            /// <summary>
            /// The Preference has been clicked by the user.
            /// </summary>
            /// <param name="preference"/>
            public bool OnPreferenceClick(Preference preference)
            {
                _dialog.Show();
                return false;
            }

            #endregion
        }


        

        /// <summary>
        /// Static so the nested listener classes, which hold no reference to the activity, can
        /// reach it; a newer instance overwrites these in its own OnCreate and OnResume.
        /// </summary>
        private static OptionActivity _currentActivity;
        /// <summary>
        /// Rebuilt on every resume so the dialog text follows the current language.
        /// </summary>
        private static AlertDialog _dialog;
        private static AlertDialog _dialogFps;

        #region Protected methods

        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        /// <param name="savedInstanceState">
        /// </param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Set first so listeners attached later can reach this instance.
                _currentActivity = this;
                base.OnCreate(savedInstanceState);
                // Every key looked up below comes from this resource, apart from "buffer", which
                // debug builds may add in code.
                AddPreferencesFromResource(Resource.Xml.ChannelOption);
            }
            catch (System.Exception e)
            {
                ApplicationManager.Log.LogError(e, "d1dd15c1-40ac-46c7-aa89-fa9613d08608", " OptionActivity_OnResume", true);
            }
        }

        /// <summary>
        /// Called when the activity starts interacting with the user.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                // The categories are relabelled on every resume, so a language change shows up the
                // next time the screen comes back. Most helpers catch their own exceptions; the
                // dialog builders and GetScreenOrientation do not, so a failure there skips the
                // steps after it.
                base.OnResume();
                // This is the default store that PreferenceActivity persists entries to, so the
                // values read here are the ones the user last saved.
                ISharedPreferences sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
                CreateFpsPreferenceCategory();
                CreateImagePreferenceCategory(sharedPreferences);
                CreateOtherPreferenceCategory(sharedPreferences);
                CreateLocalizationPreferences(sharedPreferences);
                // Attaches click handlers with +=; OnPause removes them, otherwise each resume
                // would add another copy and one click would start the target activity several
                // times.
                CreateAboutPreferences();
                CreateResetDialog();
                // The frame-rate listeners attached earlier show this dialog, so it must exist
                // before the user can edit those entries.
                CreateFpsDialog();
                RequestedOrientation = GetScreenOrientation();
            }
            catch (System.Exception e)
            {
                ApplicationManager.Log.LogError(e, "d1dd15c1-40ac-46c7-aa89-fa9613d08608", " OptionActivity_OnResume", true);
            }
        }

        /// <summary>
        /// Undoes the handler subscriptions made in CreateAboutPreferences.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            // Removing a handler that was never attached has no effect on a C# event.
            FindPreference("link").PreferenceClick -= link_PreferenceClick;
            // In the "Callevel" language the email entry has been removed, so FindPreference would
            // return null.
            if (Localization.MyLocalization.Strings.Language != "Callevel")
                FindPreference("email").PreferenceClick -= SendEmail;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// base is not called, so Back does not close this activity; it selects the parent tab
        /// host's first tab instead.
        /// </summary>
        public override void OnBackPressed()
        {
            (Parent as TabActivity).TabHost.CurrentTab = 0;
        }

        

        #endregion

        #region Private methods

        /// <summary>
        /// Labels the "about" section and wires its version link and support email. For the
        /// "Callevel" language, the email entry is dropped instead.
        /// </summary>
        private void CreateAboutPreferences()
        {
            try
            {
                var about = (PreferenceCategory)FindPreference("about");
                about.Title = Localization.MyLocalization.Strings.About;
                var link = FindPreference("link");
                link.Title = Localization.MyLocalization.Strings.Version;
                link.Summary = Localization.MyLocalization.Strings.WebAddress;
                // Paired with the removal in OnPause.
                link.PreferenceClick += link_PreferenceClick;
                var email = FindPreference("email");
                // The "Callevel" language hides technical support by taking the email entry out of
                // the list.
                if (Localization.MyLocalization.Strings.Language == "Callevel")
                {
                    // After a first resume has removed the entry, later lookups return null, hence
                    // the check.
                    if (email != null)
                        @about.RemovePreference(email);
                }
                else
                {
                    // Outside "Callevel" the email entry is expected to be present in the XML.
                    email.Title = Localization.MyLocalization.Strings.TechnicalSupport;
                    email.Summary = Localization.MyLocalization.Strings.TechnicalSupportRequest;
                    email.PreferenceClick += SendEmail;
                }
            }
            catch (System.Exception e)
            {

                ApplicationManager.Log.LogError(e, "629b7de6-9197-4a71-9e61-0629487ad511", " OptionActivity_CreateAboutPreferences", true);

            }
        }

        /// <summary>
        /// Reads the stored orientation label (Automatic label by default) and maps it to a
        /// ScreenOrientation, e.g. the Portrait label gives Portrait. It also records the result in
        /// AndroidApplicationManager.Orientation. A label matching none of the three returns
        /// whatever Orientation already held.
        /// </summary>
        private ScreenOrientation GetScreenOrientation()
        {
            ISharedPreferences sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
            string orient = sharedPreferences.GetString("orient", Localization.MyLocalization.Strings.Automatic);
            if (orient == Localization.MyLocalization.Strings.Automatic) AndroidApplicationManager.Orientation = ScreenOrientation.Sensor;
            if (orient == Localization.MyLocalization.Strings.Portrait) AndroidApplicationManager.Orientation = ScreenOrientation.Portrait;
            if (orient == Localization.MyLocalization.Strings.Landscape) AndroidApplicationManager.Orientation = ScreenOrientation.Landscape;
            return AndroidApplicationManager.Orientation;
        }

        /// <summary>
        /// Titles the frame-rate section, then sets up its two entries; any exception is logged and
        /// the rest of the section is skipped.
        /// </summary>
        private void CreateFpsPreferenceCategory()
        {
            try
            {
                var fpsCategory = FindPreference("fpsSection") as PreferenceCategory;
                fpsCategory.Title = Localization.MyLocalization.Strings.Fps;
                CreateFpsPreferences();
            }
            catch (System.Exception e)
            {

                ApplicationManager.Log.LogError(e, "61f44d58-1e53-4e22-aab6-ef04b0accb4c", " OptionActivity_CreateFpsPreferenceCategory", true);

            }
        }

        /// <summary>
        /// Sets up the image section in order: GPU acceleration, proportions, full screen, buffer.
        /// An exception in one step skips the steps after it.
        /// </summary>
        private void CreateImagePreferenceCategory(ISharedPreferences sp)
        {
            try
            {
                var image = (PreferenceCategory)FindPreference("image");
                image.Title = Localization.MyLocalization.Strings.Image;

                // May remove the GPU entry from this category, so the category is passed in.
                CreateGpuAccelerationPreference(image);

                CreateProportionsPreference(sp);

                CreateFullScreenPreference();

                CreateBufferPreference(sp, image);
            }
            catch (System.Exception e)
            {

                ApplicationManager.Log.LogError(e, "141344b8-bff9-48f2-87ae-0a29c85d5970", " OptionActivity_CreateImagePreferenceCategory", true);

            }
        }

        /// <summary>
        /// Sets up the remaining section: orientation, keep-awake and the reset button.
        /// </summary>
        private void CreateOtherPreferenceCategory(ISharedPreferences sp)
        {
            try
            {
                var other = (PreferenceCategory)FindPreference("other");
                other.Title = Localization.MyLocalization.Strings.Other;
                CreateOrientationPreference(sp);
                CreateWakeLockPreference();
                CreateResetPreference();
            }
            catch (System.Exception e)
            {

                ApplicationManager.Log.LogError(e, "25796686-c77e-4d8e-adc8-04a99d9e77ec", " OptionActivity_CreateOtherPreferenceCategory", true);

            }
        }

        /// <summary>
        /// Restores defaults by writing through the preference objects, which also stores the new
        /// values. Setting Text or Value in code does not call the change listeners, so orientation
        /// is applied by hand below, and ApplicationManager.Fps and FpsMulti are left as they were.
        /// </summary>
        private void Reset()
        {
            (FindPreference("fps") as EditTextPreference).Text = "10";
            (FindPreference("fpsMulti") as EditTextPreference).Text = "4";
            (FindPreference("proportion") as ListPreference).Value = Localization.MyLocalization.Strings.Auto;
            (FindPreference("orient") as ListPreference).Value = Localization.MyLocalization.Strings.Automatic;
            // Done directly because the orientation listener is not called for a value set in
            // code.
            AndroidApplicationManager.Orientation = ScreenOrientation.Sensor;
            RequestedOrientation = ScreenOrientation.Sensor;
            (FindPreference("lock") as CheckBoxPreference).Checked = false;
            (FindPreference("full") as CheckBoxPreference).Checked = false;
            lock (Manager.ApplicationManager.LockObj)
            {
                // Empties the shared server list under the same lock the listeners use.
                ApplicationManager.Servers.Clear();
            }
            // Raises a flag kept in AndroidApplicationManager; this method never lowers it.
            AndroidApplicationManager.ResetPref = true;
        }

        /// <summary>
        /// Fills the proportion list with three localized labels. It selects the stored one, using
        /// the Automatic label as the default.
        /// </summary>
        private void CreateProportionsPreference(ISharedPreferences sp)
        {
            string[] entries ={ Localization.MyLocalization.Strings.Auto, Localization.MyLocalization.Strings.NotSave, Localization.MyLocalization.Strings.Save };
            var pp = (ListPreference)FindPreference("proportion");
            pp.Title = Localization.MyLocalization.Strings.Proportion;
            pp.Summary = Localization.MyLocalization.Strings.SetProportionMode;
            pp.DialogTitle = Localization.MyLocalization.Strings.FrameProportion;
            pp.SetEntries(entries);
            // Entries and values are the same labels, so the stored value is the label text in the
            // language active when it was saved.
            pp.SetEntryValues(entries);
            string proportion = sp.GetString("proportion", Localization.MyLocalization.Strings.Automatic);
            // A stored value equal to none of the three checks leaves the list on the value it
            // loaded from storage.
            if (proportion == Localization.MyLocalization.Strings.Automatic)
                pp.SetValueIndex(0);
            if (proportion == Localization.MyLocalization.Strings.NotSave)
                pp.SetValueIndex(1);
            if (proportion == Localization.MyLocalization.Strings.Save)
                pp.SetValueIndex(2);
        }

        /// <summary>
        /// Attaches the range-checking listeners to both frame-rate entries and sets their
        /// localized texts.
        /// </summary>
        private void CreateFpsPreferences()
        {
            var fps = (EditTextPreference)FindPreference("fps");
            fps.OnPreferenceChangeListener = new PreferenceChangeListenerFps();
            fps.Title = Localization.MyLocalization.Strings.FullScreen;
            fps.Summary = Localization.MyLocalization.Strings.FpsSummary;
            fps.DialogTitle = Localization.MyLocalization.Strings.FpsTitle;

            var fpsmulti = (EditTextPreference)FindPreference("fpsMulti");
            fpsmulti.OnPreferenceChangeListener = new PreferenceChangeListenerFpsMulti();
            fpsmulti.Title = Localization.MyLocalization.Strings.MultiPicture;
            fpsmulti.Summary = Localization.MyLocalization.Strings.FpsSummary;
            fpsmulti.DialogTitle = Localization.MyLocalization.Strings.FpsTitleMulti;
        }

        /// <summary>
        /// Fills the orientation list with localized labels and selects the stored one. Unlike the
        /// proportion list, an unmatched value falls back to index 0 (automatic).
        /// </summary>
        private void CreateOrientationPreference(ISharedPreferences sp)
        {
            string[] entries ={ Localization.MyLocalization.Strings.Automatic, Localization.MyLocalization.Strings.Portrait, Localization.MyLocalization.Strings.Landscape};
            var op = (ListPreference)FindPreference("orient");
            op.Title = Localization.MyLocalization.Strings.Orientation;
            op.Summary = Localization.MyLocalization.Strings.SetInterfaceOrientation;
            op.SetEntries(entries);
            op.SetEntryValues(entries);
            string orientation = sp.GetString("orient", Localization.MyLocalization.Strings.Automatic);
            int index = 0;
            if (orientation == Localization.MyLocalization.Strings.Automatic) index = 0;
            if (orientation == Localization.MyLocalization.Strings.Portrait) index = 1;
            if (orientation == Localization.MyLocalization.Strings.Landscape) index = 2;
            op.SetValueIndex(index);
            op.DialogTitle = Localization.MyLocalization.Strings.SetOrientation;
            // Attached after SetValueIndex; values set in code do not reach the listener anyway.
            op.OnPreferenceChangeListener = new PreferenceChangeListenerOrientation();
        }

        /// <summary>
        /// Outside the "Callevel" language, this fills the language list and attaches the language
        /// listener. For "Callevel", it removes the whole localization section from the "main"
        /// screen.
        /// </summary>
        private void CreateLocalizationPreferences(ISharedPreferences sp)
        {
            try
            {
                var localization = (PreferenceCategory)FindPreference("localization");
                var lp = (ListPreference)FindPreference("language");
                if (Localization.MyLocalization.Strings.Language != "Callevel")
                {
                    localization.Title = Localization.MyLocalization.Strings.MyLocalization;
                    lp.Title = Localization.MyLocalization.Strings.LanguageCaption;
                    lp.WidgetLayoutResource = Resource.Layout.IconFoward;
                    lp.SetDialogIcon(Resource.Drawable.ic_action_globe);
                    lp.Summary = Localization.MyLocalization.Strings.LanguageSummary;
                    string[] entries ={ Localization.MyLocalization.Strings.Russian ,Localization.MyLocalization.Strings.English };
                    lp.SetEntries(entries);
                    lp.SetEntryValues(entries);
                    // Without a stored choice, the device locale's country code is used, e.g. "RU"
                    // selects Russian (index 0) and "US" selects English (index 1).
                    string language = sp.GetString("language", Resources.Configuration.Locale.Country);
                    // Matches either the Russian label saved from this list or the raw country
                    // code from the fallback.
                    if (language == Localization.MyLocalization.Strings.Russian || language == "RU")
                        lp.SetValueIndex(0);
                    else lp.SetValueIndex(1);
                    lp.DialogTitle = Localization.MyLocalization.Strings.SetLanguage;
                    lp.OnPreferenceChangeListener = new PreferenceChangeLanguageListener();
                }
                // In the "Callevel" language the whole localization section is taken off the main
                // screen.
                if (Localization.MyLocalization.Strings.Language == "Callevel")
                {
                    try
                    {
                        // A later resume finds no section after it was removed once, so the lookup
                        // gives null.
                        if (localization != null)
                        {
                            // The list is taken out of its category before the category is taken
                            // off the screen.
                            localization.RemovePreference(lp);
                            var mainpref = (PreferenceScreen)FindPreference("main");
                            mainpref.RemovePreference(localization);
                        }
                    }
                    catch (System.Exception ee)
                    {
                        ApplicationManager.Log.LogError(ee, "4d14073d-e89a-48bc-90dd-54c3acb0577f", "ChangeLanguage", true);
                    }
                }
                
            }
            catch (System.Exception e)
            {

                ApplicationManager.Log.LogError(e, "cab4fb7e-eaa8-431d-8fbb-b6b1c1ecd53b", " OptionActivity_CreateLocalizationPreferences", true);

            }

        }

        /// <summary>
        /// Starts the activity described by a new EmailDialog.
        /// </summary>
        private void SendEmail(object sender, Preference.PreferenceClickEventArgs e)
        {
            StartActivity(new EmailDialog());
        }

        /// <summary>
        /// Starts the Logo activity.
        /// </summary>
        private void link_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            StartActivity(typeof(Logo));
        }

        /// <summary>
        /// Keeps the GPU acceleration entry only where AndroidOsHelper reports H.264 codec support,
        /// and removes it otherwise.
        /// </summary>
        private void CreateGpuAccelerationPreference(PreferenceCategory image)
        {
            var gpuAccelerationPreference = FindPreference("gpuAcceleration") as CheckBoxPreference;

            // Null once a previous resume has removed the entry.
            if (gpuAccelerationPreference == null) return;

            if (!AndroidApplicationManager.AndroidOsHelper.IsSupportH264Codec())
            {
                image.RemovePreference(gpuAccelerationPreference);
            }
            else
            {
                gpuAccelerationPreference.Title = Localization.MyLocalization.Strings.GpuAcceleration;
                gpuAccelerationPreference.Summary = Localization.MyLocalization.Strings.GpuAccelerationSummary;
            }
        }

        /// <summary>
        /// Debug builds add a buffer list with values from 0 to 3500 in steps of 500; other builds
        /// remove any "buffer" entry.
        /// </summary>
        private void CreateBufferPreference(ISharedPreferences sp, PreferenceCategory image)
        {
            if (AndroidApplicationManager.Debug)
            {
                // A debug build adds the entry only while it is absent, so it is not added twice on
                // each resume.
                if (FindPreference("buffer") == null)
                {
                    // Created in code rather than the XML; the key "buffer" makes it persist under
                    // the same key read below.
                    var lp = new ListPreference(this);
                    lp.SetDialogIcon(Resource.Drawable.ic_action_compose);
                    lp.WidgetLayoutResource = Resource.Layout.IconBack;
                    lp.Key = "buffer";
                    lp.Title = "Буфер";
                    lp.Summary = "Размер буфера, мс";
                    lp.DialogTitle = "Величина буфера";
                    var arr = new[] { "0", "500", "1000", "1500", "2000", "2500", "3000", "3500" };
                    lp.SetEntries(arr);
                    lp.SetEntryValues(arr);
                    // Defaults to "1000", which selects index 2; a stored string outside the eight
                    // values matches no case and leaves the list on its loaded value.
                    switch (sp.GetString("buffer", "1000"))
                    {
                        case "0":
                            lp.SetValueIndex(0);
                            break;
                        case "500":
                            lp.SetValueIndex(1);
                            break;
                        case "1000":
                            lp.SetValueIndex(2);
                            break;
                        case "1500":
                            lp.SetValueIndex(3);
                            break;
                        case "2000":
                            lp.SetValueIndex(4);
                            break;
                        case "2500":
                            lp.SetValueIndex(5);
                            break;
                        case "3000":
                            lp.SetValueIndex(6);
                            break;
                        case "3500":
                            lp.SetValueIndex(7);
                            break;
                    }
                    lp.OnPreferenceChangeListener = new PreferenceChangeListenerBuffer();
                    image.AddPreference(lp);
                }
            }
            else
            {
                // FindPreference gives null when the XML has no such entry, and nothing is
                // removed.
                var lp = (ListPreference)FindPreference("buffer");
                if (lp != null) image.RemovePreference(lp);
            }
        }

        /// <summary>
        /// Only sets the localized texts of the full-screen checkbox.
        /// </summary>
        private void CreateFullScreenPreference()
        {
            var fullScrean = (CheckBoxPreference)FindPreference("full");
            fullScrean.Title = Localization.MyLocalization.Strings.HideBar;
            fullScrean.Summary = Localization.MyLocalization.Strings.FullScreenSummary;
        }

        /// <summary>
        /// Labels the reset button and makes its click open the confirmation dialog.
        /// </summary>
        private void CreateResetPreference()
        {
            Preference reset = FindPreference("button");
            reset.Title = Localization.MyLocalization.Strings.Reset;
            reset.Summary = Localization.MyLocalization.Strings.ResetSummary;
            reset.OnPreferenceClickListener = new PreferenceClickListener();
        }

        /// <summary>
        /// Only sets the localized texts of the keep-awake checkbox.
        /// </summary>
        private void CreateWakeLockPreference()
        {
            var wakelock = (CheckBoxPreference)FindPreference("lock");
            wakelock.Title = Localization.MyLocalization.Strings.NotSleep;
            wakelock.Summary = Localization.MyLocalization.Strings.NotSleepSummary;
        }

        /// <summary>
        /// Builds the reset confirmation in the current language and stores it in the static field
        /// the click listener shows. Yes restores the defaults, then returns the tab host to its
        /// first tab.
        /// </summary>
        private void CreateResetDialog()
        {
            var dialogBuilder = new AlertDialog.Builder(this);
            dialogBuilder.SetTitle(Localization.MyLocalization.Strings.Warning);
            dialogBuilder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            dialogBuilder.SetCancelable(true);
            dialogBuilder.SetMessage(Localization.MyLocalization.Strings.ResetDialog);

            dialogBuilder.SetPositiveButton(Localization.MyLocalization.Strings.Yes,
                                            (s, evt) =>
                                            {
                                                // Runs before the tab switch, so the defaults are in
                                                // place when the screen is next shown.
                                                Reset();
                                                try
                                                {
                                                    RunOnUiThread(() =>
                                                    {
                                                        try
                                                        {
                                                            var tb = (TabActivity)Parent;
                                                            tb.TabHost.CurrentTab = 0;
                                                        }
                                                        catch (System.Exception e)
                                                        {
                                                            // Catches a Parent that is null or not a
                                                            // TabActivity.
                                                            ApplicationManager.Log.LogError(e, "", " 45", true);
                                                        }
                                                    });
                                                }
                                                catch (System.Exception e)
                                                {
                                                    ApplicationManager.Log.LogError(e, "", " 5", true);
                                                }
                                            });
            // The empty handler only closes the dialog, which AlertDialog does on any button
            // press.
            dialogBuilder.SetNegativeButton(Localization.MyLocalization.Strings.No, (s, evt) => { });
            _dialog = dialogBuilder.Create();
        }

        /// <summary>
        /// Builds the error message the frame-rate listeners show on bad input; it has no buttons,
        /// and being cancelable lets the Back key close it.
        /// </summary>
        private void CreateFpsDialog()
        {
            var dialogBuilder = new AlertDialog.Builder(this);
            dialogBuilder.SetTitle(Localization.MyLocalization.Strings.Error);
            dialogBuilder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            dialogBuilder.SetCancelable(true);
            dialogBuilder.SetMessage(Localization.MyLocalization.Strings.InputFps);
            _dialogFps = dialogBuilder.Create();
        }

        #endregion
    }
}

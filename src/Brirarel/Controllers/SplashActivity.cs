/*
 * Launcher activity that prepares shared application state, then opens MainActivity and closes
 * itself. It picks the localized string set, installs the logger, and loads stored servers and
 * views from two private preference files. When no servers are stored it seeds demo servers, and
 * it creates the shared audio player. Seeding and player creation run under the application-wide
 * lock. Because NoHistory is set, the splash screen never stays in the back stack.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Localization;
using Brirarel.Sound;
using Brirarel.Util;
using Manager;
using Java.Util;

namespace Brirarel.Controllers
{
    [Activity(MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true, Icon = "@drawable/brirarel")]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Raises the process-wide default per-host connection limit, which applies to each
            // ServicePoint created after this line.
            System.Net.ServicePointManager.DefaultConnectionLimit = 512;
            // A package name containing "callevel" always selects the Callevel strings and ignores the
            // stored language preference.
            if (ApplicationContext.PackageName.ToLower().Contains("callevel"))
            {
                MyLocalization.SetStrings(new MyLocalizationStringsCallevel());
            }
            else
            {
                var preferences = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
                // The stored language falls back to the device locale's country code. Either "RU"
                // or the Russian language name selects the Russian strings; any other value gets
                // English.
                var language = preferences.GetString("language", Resources.Configuration.Locale.Country);
                if (language == "RU" || language == "Русский")
                    MyLocalization.SetStrings(new MyLocalizationStrings());
                else
                    MyLocalization.SetStrings(new MyLocalizationStringsEn());
            }
            
            ApplicationManager.Log = new AndroidLogger();
            // The two preference files must be attached before PutServers and PutViews read from
            // them.
            AndroidApplicationManager.ConfigStorage.SetSharedPreferences(GetSharedPreferences("Servers", FileCreationMode.Private), GetSharedPreferences("Views", FileCreationMode.Private));
            AndroidApplicationManager.ConfigStorage.PutServers();
            AndroidApplicationManager.ConfigStorage.PutViews();
            lock (ApplicationManager.LockObj)
            {
                // Seeding happens only when loading found no servers, so deleting every server
                // brings the demo entries back at the next start.
                if (ApplicationManager.Servers.Count == 0)
                {
                    // This depends on the string set chosen above. The alternate set seeds one
                    // demo server, and all other sets seed two.
                    if (MyLocalization.Strings.Language != "Callevel")
                    {
                        // Each seeded server gets a new Guid, which is stored both in ServersId
                        // and in the server's FindServ.
                        Guid demoServerId = Guid.NewGuid();
                        Guid vestaDemoServerId = Guid.NewGuid();
                        var demoServer = new Server
                        {
                            Address = "http://demo.videoserver.example:8080",
                            UserName = "root",
                            Password = string.Empty,
                            FindServ = demoServerId,
                            IsDemo = true
                        };
                        AndroidApplicationManager.ConfigStorage.ServersId.Add(demoServerId);
                        ApplicationManager.Servers.Add(demoServer);
                        Server vestaDemoServer = new Server()
                        {
                            Address = "http://203.0.113.10:8080",
                            UserName = "root",
                            Password = string.Empty,
                            FindServ = vestaDemoServerId,
                            IsVestaDemo = true
                        };
                        AndroidApplicationManager.ConfigStorage.ServersId.Add(vestaDemoServerId);
                        ApplicationManager.Servers.Add(vestaDemoServer);
                    }
                    else 
                    {
                        Guid demoServerId = Guid.NewGuid();
                        var demoServer = new Server
                        {
                            Address = "http://203.0.113.11:8080",
                            UserName = "root",
                            Password = string.Empty,
                            FindServ = demoServerId,
                            IsDemo = true
                        };
                        AndroidApplicationManager.ConfigStorage.ServersId.Add(demoServerId);
                        ApplicationManager.Servers.Add(demoServer);
                    }
                    // Saved once, after whichever seeding branch ran.
                    AndroidApplicationManager.ConfigStorage.SaveServerChange();
                }

                // A new player is created on every start of this activity and replaces any earlier
                // one.
                ApplicationManager.Player = new AudioPlayerAndroid(8000, true);
            }           
            // MainActivity starts before Finish. With NoHistory set, pressing back from there does
            // not return to this screen.
            StartActivity(typeof(MainActivity));
            Finish();
        }
    }
}

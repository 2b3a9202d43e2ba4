/*
 * Builds the app's three-tab main screen and the two tab pages that list the saved servers and the
 * connected server's views. MainActivity hosts ServerActivity, ViewActivity and OptionActivity as
 * tab contents and recolours and retitles the tab strip on every change. On each resume it also
 * stops the connected server's active camera channels and turns the orientation preference into
 * AndroidApplicationManager.Orientation, which both pages read. ServerActivity connects through a
 * background config request; dismissing its progress dialog then either switches to the views tab
 * or shows an error. ViewActivity opens a view in MultiPictureController or routes to
 * AddViewActivity. Both pages work on the shared ApplicationManager server list and take
 * ApplicationManager.LockObj around the config request and around removals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Preferences;
using Brirarel.UIControls.Adapters;
using Manager;
using System.Threading;
using Localization;
using Brirarel.Util;
using Android.Content.PM;
using Android;

namespace Brirarel.Controllers
{
    /// <summary>
    /// Tab host for the whole UI: tab indices 0, 1 and 2 are Servers, Views and Settings, in the
    /// order they are added, and the pages switch tabs by those numbers through their Parent.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.NoTitleBar")]
    public class MainActivity : TabActivity
    {
        #region Методы
        /// <summary>
        /// Adds the three tabs, paints every indicator with the unselected background, marks tab 0
        /// as selected and only then subscribes to tab changes. Any failure is logged and
        /// swallowed, so a broken resource leaves a partly built screen instead of a crash.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.TabWidget);

                // The same divider drawable goes on both ends of the tab strip, so the strip looks
                // symmetric around the indicators.
                TabHost.TabWidget.SetLeftStripDrawable(Resources.GetDrawable(Resource.Drawable.tab_divider));
                TabHost.TabWidget.SetRightStripDrawable(Resources.GetDrawable(Resource.Drawable.tab_divider));

                // Создаем Intent для вызова ServerActivity
                Intent intentServer = new Intent(this, typeof(ServerActivity));
                // Each tab page starts from an intent carrying NewTask; the same flag is set on
                // all three tab intents below.
                intentServer.AddFlags(ActivityFlags.NewTask);

                // Инициализируем TabSpec для ServerActivity
                TabHost.TabSpec tabSpecServer = TabHost.NewTabSpec("Servers");
                // Indicator titles come from the current MyLocalization strings at creation time;
                // TabHost_TabChanged writes them again later, so a language change shows up after
                // the next tab switch.
                tabSpecServer.SetIndicator(MyLocalization.Strings.Servers, Resources.GetDrawable(Resource.Drawable.server1));
                tabSpecServer.SetContent(intentServer);

                // Добавляем вкладки в TabHost
                TabHost.AddTab(tabSpecServer);

                // Создаем Intent для вызова ViewActivity
                Intent intentView = new Intent(this, typeof(ViewActivity));
                intentView.AddFlags(ActivityFlags.NewTask);

                // Инициализируем TabSpec для ViewActivity
                TabHost.TabSpec tabSpecView = TabHost.NewTabSpec("views");
                tabSpecView.SetIndicator(MyLocalization.Strings.Views, Resources.GetDrawable(Resource.Drawable.image1));
                tabSpecView.SetContent(intentView);

                // Добавляем вкладки в TabHost
                TabHost.AddTab(tabSpecView);

                // Создаем Intent для вызова OptionActivity
                Intent intentOption = new Intent(this, typeof(OptionActivity));
                intentOption.AddFlags(ActivityFlags.NewTask);

                // Инициализируем TabSpec для OptionActivity
                TabHost.TabSpec tabSpecOption = TabHost.NewTabSpec("option");
                tabSpecOption.SetIndicator(MyLocalization.Strings.Settings, Resources.GetDrawable(Resource.Drawable.sett1));
                tabSpecOption.SetContent(intentOption);

                // Добавляем вкладки в TabHost
                TabHost.AddTab(tabSpecOption);

                // Starts every indicator on the unselected background; the loop runs over
                // ChildCount, so it covers all three tabs added above.
                for (var i = 0; i < TabHost.TabWidget.ChildCount; i++)
                    TabHost.TabWidget.GetChildAt(i).SetBackgroundResource(Resource.Drawable.tabon);

                // Selects the Servers tab and highlights it here by hand, because the TabChanged
                // handler is attached only afterwards and would not run for this first selection.
                TabHost.CurrentTab = 0;
                TabHost.TabWidget.GetChildAt(0).SetBackgroundResource(Resource.Drawable.tabselect);

                // From here on, every tab switch restyles the strip through TabHost_TabChanged.
                TabHost.TabChanged += TabHost_TabChanged;
            }
            catch (Exception ex)
            {
                // Errors during tab setup are only logged; OnCreate returns normally either way.
                ApplicationManager.Log.LogError(ex, "", " gui", true);
            }
        }
        #endregion
        /// <summary>
        /// Resets all indicators to the unselected background and rewrites their titles, then
        /// highlights only TabHost.CurrentTab. Example: switching from Servers to Views leaves tabs
        /// 0 and 2 on tabon and tab 1 on tabselect.
        /// </summary>
        private void TabHost_TabChanged(object sender, TabHost.TabChangeEventArgs e)
        {
            for (var i = 0; i < TabHost.TabWidget.ChildCount; i++)
            {
                TabHost.TabWidget.GetChildAt(i).SetBackgroundResource(Resource.Drawable.tabon);
                // Reaches the title TextView of the indicator through the platform's Title id; the
                // cast needs that view to exist in each indicator layout, otherwise tabTextView is
                // null and SetText throws.
                TextView tabTextView = (TextView)TabHost.TabWidget.GetChildAt(i).FindViewById(Android.Resource.Id.Title);
                // The case numbers follow the order in which OnCreate adds the tabs, so reordering
                // the AddTab calls would require reordering these cases too.
                switch (i)
                {
                    case 0:
                        tabTextView.SetText(MyLocalization.Strings.Servers, TextView.BufferType.Normal);
                        break;
                    case 1:
                        tabTextView.SetText(MyLocalization.Strings.Views, TextView.BufferType.Normal);
                        break;
                    case 2:
                        tabTextView.SetText(MyLocalization.Strings.Settings, TextView.BufferType.Normal);
                        break;
                }
            }
            // The highlight is applied after the loop, so the loop's reset of every indicator
            // cannot overwrite it.
            TabHost.TabWidget.GetChildAt(TabHost.CurrentTab).SetBackgroundResource(Resource.Drawable.tabselect);
        }

        /// <summary>
        /// Turns the "orient" preference into a ScreenOrientation, stores it in the shared
        /// AndroidApplicationManager.Orientation and applies it to this activity. The child pages
        /// copy that shared value into their own RequestedOrientation in their Orientation methods.
        /// </summary>
        private void Orientation()
        {
            try
            {
                ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
                // The preference holds the localized label text itself, and a missing key defaults
                // to the Automatic label, which maps to FullSensor.
                string orientation = preferences.GetString("orient", MyLocalization.Strings.Automatic);

                lock (ApplicationManager.LockObj)
                {
                    // The three checks compare against the labels of the current language; a
                    // stored value that matches none of them leaves the previous shared
                    // orientation in place, and that value is then applied below.
                    if (orientation == MyLocalization.Strings.Automatic)
                        AndroidApplicationManager.Orientation = ScreenOrientation.FullSensor;

                    if (orientation == MyLocalization.Strings.Portrait)
                        AndroidApplicationManager.Orientation = ScreenOrientation.Portrait;

                    if (orientation == MyLocalization.Strings.Landscape)
                        AndroidApplicationManager.Orientation = ScreenOrientation.Landscape;

                    // Applied inside the lock so the value written to the shared field and the one
                    // requested here are the same.
                    RequestedOrientation = AndroidApplicationManager.Orientation;
                }
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "", " sdf", true);
            }
        }

        /// <summary>
        /// Runs when the tab host comes back to the foreground: it stops the connected server's
        /// active channels first, then re-reads the orientation preference, and only then calls the
        /// base resume.
        /// </summary>
        protected override void OnResume()
        {
            lock (ApplicationManager.LockObj)
            {
                // Если выходим с трансляции камеры останавливаем стрим и декодик
                Server server = ApplicationManager.GetConnectedServer();
                if (server != null)
                {
                    // StopAnyCamera is called once per camera Id in ActiveChannels while the lock
                    // is held; with no connected server nothing is stopped.
                    foreach (Camera camera in server.ActiveChannels) ApplicationManager.StopAnyCamera(camera.Id);
                    
                }
            }
            // Orientation is refreshed on every resume, so a change made on the Settings tab takes
            // effect as soon as the tab host resumes.
            Orientation();
            base.OnResume();
        }

        /// <summary>
        /// Finishing the tab host also ends the process: base.Finish runs first, then the process
        /// kills itself by its own pid. The tab pages' Exit menu items reach this through their own
        /// Finish.
        /// </summary>
        public override void Finish()
        {
            base.Finish();

            try
            {
                // KillProcess with MyPid ends the whole app process, including any threads still
                // running, such as a pending config request.
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid ());
            }
            catch (Exception ex)
            { ApplicationManager.Log.LogError(ex, "b8ff2ad9-a952-4b8e-a461-e0a9db9cae57", " 17", true); }
        }

        /// <summary>
        /// Servers tab: lists each saved server, connects or disconnects it, and offers add, edit
        /// and remove. It switches the parent tab host to the Views tab once a connection succeeds.
        /// </summary>
        [Activity]
        public class ServerActivity : Activity
        {
            #region Поля
            /// <summary>
            /// Backing rows for the adapter; UpdateList clears and rebuilds them, and the last row
            /// is the Guid.Empty "add server" entry.
            /// </summary>
            private readonly List<ListItem> _items = new List<ListItem>();

            /// <summary>
            /// Adapter and progress dialog are created once in OnCreate and reused; the dialog's
            /// dismissal is what drives the result of a connection attempt.
            /// </summary>
            private ListAdapter _listAdapter;
            private ProgressDialog _dialog;

            /// <summary>
            /// Id of the server last clicked or long-clicked; the options menu, removal, connection
            /// and the dismiss handler all act on this value instead of taking a parameter.
            /// </summary>
            private Guid _selectItemGuid;
            #endregion
            /// <summary>
            /// Set by the first Back press and cleared by resume and by list clicks, so only two
            /// Back presses in a row leave the page.
            /// </summary>
            private bool _doubleBackToExitPressedOnce;

            #region Методы
            /// <summary>
            /// Creates the connection progress dialog and hooks its DismissEvent once, so every
            /// later dismissal of this same dialog runs dialog_DismissEvent. The list is then bound
            /// to _items with click and long-click handlers.
            /// </summary>
            protected override void OnCreate(Bundle bundle)
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.listview);
                _dialog = new ProgressDialog(this);
                _dialog.SetTitle(MyLocalization.Strings.ConnectingServer);
                _dialog.SetMessage(MyLocalization.Strings.LongPressHint);
                _dialog.DismissEvent += dialog_DismissEvent;
                // Not cancelable, so the dialog closes only through the Dismiss call in
                // ReqwestServerConfig, which keeps the dismiss handler tied to the end of a
                // request.
                _dialog.SetCancelable(false);

                var ls = FindViewById<ListView>(Resource.Id.lstView);
                _listAdapter = new ServersListAdapter(this, _items);
                ls.Adapter = _listAdapter;
                ls.ItemClick += ListView_ItemClick;
                ls.ItemLongClick += ListView_LongClick;
            }

            /// <summary>
            /// Copies the orientation that MainActivity.Orientation computed; it is read here
            /// without taking LockObj.
            /// </summary>
            private void Orientation()
            {
                RequestedOrientation = AndroidApplicationManager.Orientation;
            }
            #endregion

            /// <summary>
            /// Rebuilds the rows from ApplicationManager.Servers under LockObj and adds the "add
            /// server" row last, then notifies the adapter. Any exception is logged and the list
            /// keeps whatever rows were added before it.
            /// </summary>
            public void UpdateList()
            {
                // Cleared before the lock is taken, so the duplicate check below only sees rows
                // from this pass.
                _items.Clear();
                try
                {
                    lock (ApplicationManager.LockObj)
                    {
                        foreach (var serv in ApplicationManager.Servers)
                        {
                            // Servers are keyed by FindServ; a second server with an Id already
                            // listed is skipped, so the first one in ApplicationManager.Servers
                            // wins.
                            var servertmp = _items.Find(it => it.Id == serv.FindServ);
                            if (servertmp != null) continue;
                            // Only ServerStat.Off shows the plain icon; every other status gets
                            // the server_on icon.
                            var icon = serv.Stat == ServerStat.Off ? Resource.Drawable.server : Resource.Drawable.server_on;
                            var name = serv.ServerName;
                            // An empty ServerName falls back to the localized default name.
                            if (string.IsNullOrEmpty(name))
                                name =MyLocalization.Strings.ServerDefaultName;
                            var description = serv.Address.Substring(7, serv.Address.Length - 7);
                            // Demo servers take the shared demo name. CreateOptionsDialog relies
                            // on that name to offer the shorter two-item menu.
                            if (serv.IsDemo)
                            {
                                name = MyLocalization.Strings.DemoServerName;
                                // The demo subtitle depends on the language: Perm when the
                                // language is anything other than "Callevel", Moskow when it is
                                // "Callevel".
                                description = MyLocalization.Strings.Language != "Callevel"
                                                  ? MyLocalization.Strings.Perm
                                                  : MyLocalization.Strings.Moskow;
                            }
                            // Checked after IsDemo, so a server flagged both ways ends up with the
                            // Novosibirsk subtitle.
                            if (serv.IsVestaDemo)
                            {
                                name = MyLocalization.Strings.DemoServerName;
                                description = MyLocalization.Strings.Novosibirsk;
                            }
                            // The row Id is FindServ, which is the key that
                            // ApplicationManager.GetServer is later called with.
                            _items.Add(new ListItem(name, icon, serv.FindServ) { Description = description });
                        }
                        // The "add server" row uses Guid.Empty as its Id. A server whose FindServ
                        // were Guid.Empty would already fill that Id and stop the row from being
                        // added.
                        var findserver = _items.Find(it => it.Id == Guid.Empty);
                        if (findserver == null)
                            _items.Add(new ListItem(MyLocalization.Strings.ServerAdd,  Resource.Drawable.add_server, Guid.Empty)
                            { Description = MyLocalization.Strings.ServerDefaultName });
                    }
                    // Called outside the lock, after the rows are final, so the adapter redraws
                    // from the complete list.
                    _listAdapter.NotifyDataSetChanged();
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "7bb7bd40-081e-4f5b-988f-333c23414f01", " 22", true);
                }
            }
            /// <summary>
            /// Refreshes everything that can change while the page is away: dialog texts for a new
            /// language, the Back flag, the demo servers after a preference reset, the stored
            /// configuration when nothing is loaded, and a pending jump to the Views tab. It then
            /// rebuilds the list and sets the language-specific artwork.
            /// </summary>
            protected override void OnResume()
            {
                _dialog.SetTitle(MyLocalization.Strings.ConnectingServer);
                _dialog.SetMessage(MyLocalization.Strings.LongPressHint);
                _doubleBackToExitPressedOnce = false;
                // Each demo server gets a fresh Guid, which goes into both its FindServ and
                // ConfigStorage.ServersId, so the stored Id list and the server list stay in step.
                Guid demoServerId, vestaDemoServerId;
                lock (ApplicationManager.LockObj)
                {
                    // After a preference reset the preset demo servers are created again; which
                    // set is added depends on the current language, one demo server for "Callevel" and
                    // two otherwise.
                    if (AndroidApplicationManager.IsPrefReset())
                    {
                        if (MyLocalization.Strings.Language != "Callevel")
                        {
                            demoServerId = Guid.NewGuid();
                            vestaDemoServerId = Guid.NewGuid();
                            var demoserver = new Server
                            {
                                Address = "http://demo.videoserver.example:8080",
                                UserName = "root",
                                Password = string.Empty,
                                FindServ = demoServerId,
                                IsDemo = true
                            };
                            // The Id is registered in ConfigStorage.ServersId before the server is
                            // added to ApplicationManager.Servers, and the same pair of calls
                            // repeats for every demo server.
                            AndroidApplicationManager.ConfigStorage.ServersId.Add(demoServerId);
                            ApplicationManager.Servers.Add(demoserver);
                            var vestademoserver = new Server
                            {
                                Address = "http://203.0.113.10:8080",
                                UserName = "root",
                                Password = string.Empty,
                                FindServ = vestaDemoServerId,
                                IsVestaDemo = true
                            };
                            AndroidApplicationManager.ConfigStorage.ServersId.Add(vestaDemoServerId);
                            ApplicationManager.Servers.Add(vestademoserver);
                        }
                        else
                        {
                            demoServerId = Guid.NewGuid();
                            var demoserver = new Server
                                                {
                                                    Address = "http://203.0.113.20:8080",
                                                    UserName = "root",
                                                    Password = string.Empty,
                                                    FindServ = demoServerId,
                                                    IsDemo = true
                                                };
                            AndroidApplicationManager.ConfigStorage.ServersId.Add(demoServerId);
                            ApplicationManager.Servers.Add(demoserver);

                        }
                        // Persists the newly added demo servers once, after whichever branch ran,
                        // while the lock is still held.
                        AndroidApplicationManager.ConfigStorage.SaveServerChange();


                    }

                }
                // An empty server list is taken to mean nothing is loaded yet, so the stored
                // servers and views are read through ConfigStorage.PutServers and PutViews.
                if (ApplicationManager.Servers.Count == 0)
                {
                    AndroidApplicationManager.ConfigStorage.PutServers();
                    AndroidApplicationManager.ConfigStorage.PutViews();
                }
                // AddServer is a one-shot flag: when set, the page asks the tab host to show the
                // Views tab and then clears it, so later resumes stay on Servers.
                if (AndroidApplicationManager.AddServer)
                {
                    try
                    {
                        // The tab switch is posted to the UI thread; failures of the post and of
                        // the switch itself are logged separately.
                        RunOnUiThread(() =>
                        {
                            try
                            {
                                // Parent is the hosting TabActivity; setting CurrentTab to 1
                                // selects the Views tab and fires MainActivity's restyling
                                // handler.
                                var tabHost = (TabActivity)Parent;
                                tabHost.TabHost.CurrentTab = 1;
                            }
                            catch (Exception ex)
                            {
                                ApplicationManager.Log.LogError(ex, "", " 27", true);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        ApplicationManager.Log.LogError(ex, "", " 5", true);
                    }
                    AndroidApplicationManager.AddServer = false;
                }

                // Orientation and list refresh run before base.OnResume, so the page is already
                // rebuilt when it becomes active.
                Orientation();
                UpdateList();

                base.OnResume();
                // Any language other than "Callevel" gets an animated image in the list frame;
                // "Callevel" instead gets its logo in main_image.
                if (MyLocalization.Strings.Language != "Callevel")
                {

                    var frameLayout = FindViewById<FrameLayout>(Resource.Id.list_frame);
                    // The child at index 1 is removed before the new image is appended, so the
                    // frame's child count stays the same from one resume to the next instead of
                    // growing.
                    frameLayout.RemoveViewAt(1);
                    var gifImage = new ImageView(this);
                    gifImage.SetImageResource(Resource.Drawable.proba);
                    var layoutParams = new FrameLayout.LayoutParams(
                        ViewGroup.LayoutParams.WrapContent,
                        ViewGroup.LayoutParams.WrapContent, GravityFlags.Bottom | GravityFlags.Right);
                    gifImage.LayoutParameters = layoutParams;
                    frameLayout.AddView(gifImage);
                    // The cast requires Resource.Drawable.proba to be a frame-animation drawable;
                    // Start must be called for its frames to play.
                    var frameAnimation = (AnimationDrawable)gifImage.Drawable;
                    frameAnimation.Start();
                }
                else
                {
                    var image = FindViewById<ImageView>(Resource.Id.main_image);
                    image.SetImageResource(Resource.Drawable.logo_callevel);
                }
            }

            /// <summary>
            /// Back needs two presses in a row: the first only shows a hint toast and sets the
            /// flag, the second runs the default Back handling.
            /// </summary>
            public override void OnBackPressed()
            {
                if (_doubleBackToExitPressedOnce)
                {
                    base.OnBackPressed();
                    return;
                }
                _doubleBackToExitPressedOnce = true;
                // When no language change is pending, the hint comes from the current strings.
                if (string.IsNullOrEmpty(AndroidApplicationManager.ChangingToLanguage))
                    Toast.MakeText(this, MyLocalization.Strings.GoBack, ToastLength.Short).Show();
                else
                {
                    // With a language change pending, the hint is taken from a new
                    // MyLocalizationStrings when the target equals the Russian label and from
                    // MyLocalizationStringsEn otherwise, so the text follows ChangingToLanguage
                    // instead of the current strings.
                    if (AndroidApplicationManager.ChangingToLanguage == MyLocalization.Strings.Russian)
                        Toast.MakeText(this, new MyLocalizationStrings().GoBack, ToastLength.Short).Show();
                    else
                        Toast.MakeText(this, new MyLocalizationStringsEn().GoBack, ToastLength.Short).Show();
                }
            }
            /// <summary>
            ///   Выполняем -  нажатие по элементу списка камер
            /// </summary>
            private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
            {
                // Any click cancels a pending double-Back exit.
                _doubleBackToExitPressedOnce = false;
                _selectItemGuid = _listAdapter.GetItemAtPosition(args.Position).Id;

                // A Guid.Empty Id means the "add server" row, which opens an empty
                // AddServerActivity; any other row connects or opens views.
                if (_selectItemGuid == Guid.Empty)
                {
                    // Создаем Intent для вызова AddServerActivity
                    Intent intentServer = new Intent(this, typeof(AddServerActivity));
                    StartActivity(intentServer);
                }
                else
                {
                    ConnectOrOpenViews();
                }
            }
            /// <summary>
            ///   Создание Dialog - элемента действий
            /// </summary>
            private AlertDialog CreateOptionsDialog(string name, Guid id)
            {
                try
                {
                    // Options dialog for one server, titled with the row name. The entries depend
                    // on the server's state: the first entry is Connect or Disconnect, and demo
                    // servers get no Edit. ListClicked decodes the chosen position according to
                    // this layout.
                    var builder = new AlertDialog.Builder(new ContextThemeWrapper(this, Android.Resource.Style.ThemePanel));
                    builder
                            .SetCancelable(true)
                            .SetTitle(name)
                            .SetIcon(Resource.Drawable.server);


                    // The id comes from a listed row, so the server is expected to exist; if it
                    // does not, the Stat read throws and the method returns null through the
                    // catch.
                    var server = ApplicationManager.GetServer(id);

                    string[] strings;
                    // Demo rows are recognised by their display name, which UpdateList sets for
                    // both demo kinds. Example: the demo server while Off gets [Connect, Remove],
                    // so position 1 is Remove.
                    if (name == MyLocalization.Strings.DemoServerName)
                    {
                        // Any status other than On offers Connect; On offers Disconnect.
                        if (server.Stat != ServerStat.On)
                            strings = new[] { MyLocalization.Strings.Connect,  MyLocalization.Strings.Remove };
                        else
                            strings = new[] { MyLocalization.Strings.Disconnect,  MyLocalization.Strings.Remove };
                    }
                    else
                    {
                        if (server.Stat != ServerStat.On)
                            strings = new[] { MyLocalization.Strings.Connect, MyLocalization.Strings.Edit,  MyLocalization.Strings.Remove };
                        else
                            strings = new[] { MyLocalization.Strings.Disconnect,  MyLocalization.Strings.Edit,  MyLocalization.Strings.Remove };
                    }
                    // Every entry routes to ListClicked, which reads _selectItemGuid instead of
                    // the dialog's title.
                    builder.SetItems(strings, ListClicked);
                    return builder.Create();
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", "CreateOptionsDialog_Servers", true);
                    // A null return tells the caller to show nothing.
                    return null;
                }
            }
            /// <summary>
            /// Records the long-pressed server, cancels the double-Back state and opens the options
            /// dialog; the "add server" row is ignored.
            /// </summary>
            private void ListView_LongClick(object sender, AdapterView.ItemLongClickEventArgs args)
            {
                try 
                {
                    // _selectItemGuid is set before the Guid.Empty check, so a long press on the
                    // add row still replaces the previous selection.
                    _selectItemGuid = _items[args.Position].Id;
                    _doubleBackToExitPressedOnce = false;
                    var selectedItem = _listAdapter.GetItemAtPosition(args.Position);

                    if (selectedItem.Id == Guid.Empty)
                        return;
                    AlertDialog dialog = CreateOptionsDialog(selectedItem.Name, selectedItem.Id);
                    if (dialog != null)
                        dialog.Show();
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " ListView_LongClick_Servers", true);
                }
            }

            /// <summary>
            /// Maps a chosen position to an action. Position 0 is always Connect or Disconnect.
            /// Position 1 is Remove for demo servers, whose menu has only two entries, and Edit for
            /// the others. Position 2 exists only in the three-entry menu and is Remove.
            /// </summary>
            private void ListClicked(object sender, DialogClickEventArgs e)
            {
                try
                {
                    switch (e.Which)
                    {
                        case 0:
                            Connect();
                            break;
                        // Demo servers are detected here by their IsDemo and IsVestaDemo flags,
                        // while the dialog used the display name; both match because UpdateList
                        // gives every demo row the demo name.
                        case 1:
                            var server = ApplicationManager.GetServer(_selectItemGuid);
                            if (server.IsDemo || server.IsVestaDemo)
                                RemoveServer();
                            else
                            {
                                Intent intentAddServer = new Intent(this, typeof(AddServerActivity));
                                // The edit screen gets the server Id as a string extra named
                                // "selectServer".
                                intentAddServer.PutExtra("selectServer", _selectItemGuid.ToString());
                                 
                                StartActivity(intentAddServer);
                            }
                           
                            break;
                        case 2:
                            RemoveServer();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " ListClicked_Servers", true);
                }
            }
            /// <summary>
            /// Asks for confirmation and, on Yes, removes the selected row, deletes the server from
            /// ApplicationManager.Servers under LockObj, saves the change and rebuilds the list.
            /// </summary>
            private void RemoveServer()
            {
                try
                {
                    // A selection that is not in the adapter makes Find return null and the Id
                    // read throw, which ends in the catch.
                    var selectedItem = _listAdapter.Items.Find(item => item.Id == _selectItemGuid);
                    // The "add server" row cannot be removed.
                    if (selectedItem.Id == Guid.Empty)
                        return;
                    var builderDelete = new AlertDialog.Builder(this);
                    builderDelete.SetMessage(MyLocalization.Strings.RemoveServer + selectedItem.Name + " ?");
                    builderDelete.SetCancelable(false);
                    // Nothing changes until Yes is pressed. The dialog is not cancelable, so it
                    // closes only through Yes or No.
                    builderDelete.SetPositiveButton(MyLocalization.Strings.Yes, delegate
                    {
                        _listAdapter.Items.Remove(selectedItem);
                        lock (ApplicationManager.LockObj)
                        {
                            // If the server has already vanished, the delegate returns inside the
                            // lock, so neither the save nor UpdateList runs, although the row was
                            // already taken out of the adapter.
                            var server = ApplicationManager.GetServer(selectedItem.Id);
                            if (server == null)
                                return;
                            
                            ApplicationManager.Servers.Remove(server);
                            AndroidApplicationManager.ConfigStorage.SaveServerChange();
                        }
                        // Rebuilding from ApplicationManager.Servers makes the list match the
                        // saved state again.
                        UpdateList();
                    });
                    builderDelete.SetNegativeButton(MyLocalization.Strings.No, (s, e) => { });

                    var dialogDelete = builderDelete.Create();
                    dialogDelete.Show();
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " 7", true);
                }
            }
            /// <summary>
            /// Menu item ids 0, 1 and 2 are the cases handled in OnOptionsItemSelected.
            /// </summary>
            public override bool OnCreateOptionsMenu(IMenu menu)
            {
                menu.Add(0, 0, 0, MyLocalization.Strings.ServerAdd).SetIcon(
                    Resource.Drawable.add_server);
                menu.Add(0, 1, 1, MyLocalization.Strings.Info).SetIcon(
                    Resource.Drawable.info);
                menu.Add(0, 2, 2, MyLocalization.Strings.Exit).SetIcon(
                    Resource.Drawable.exit);
                return true;
            }

            /// <summary>
            /// Handles the options menu: 0 opens AddServerActivity without a selection, 1 shows
            /// Logo, 2 finishes the activity, and 3 shows the logged errors. Every path returns
            /// true.
            /// </summary>
            public override bool OnOptionsItemSelected(IMenuItem item)
            {
                switch (item.ItemId)
                {
                    //Добавить сервер
                    case 0:
                        Intent intentServer = new Intent(this, typeof(AddServerActivity));
                        StartActivity(intentServer);
                        break;
                    //Лого
                    case 1:
                        StartActivity(typeof(Logo));
                        break;
                    //Выход
                    case 2:
                        // The tab page's own Finish.
                        Finish();
                        break;
                    //Ошибки - типа тестовая версия
                    case 3:
                        var builder = new AlertDialog.Builder(this);
                        builder.SetTitle("Errors");
                        builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        builder.SetCancelable(true);
                        // The dialog body is the text returned by GetLogErrorStrings.
                        builder.SetMessage(ApplicationManager.Log.GetLogErrorStrings());
                        var dialog = builder.Create();
                        dialog.Show();
                        break;
                }

                return true;
            }
            /// <summary>
            /// Запрос на соединение к серверу по id
            /// </summary>
            private void ConnectOrOpenViews()
            {
                var server = ApplicationManager.GetServer(_selectItemGuid);
                try
                {
                    if (server == null)
                        return;
                    if (server.Stat == ServerStat.Off)
                    {
                        // The dialog is shown before the request thread starts, so its later
                        // dismissal always follows this Show.
                        _dialog.Show();
                        ReqwestServerConfig(server);
                    }
                    else
                        ((TabActivity)Parent).TabHost.CurrentTab = 1;
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "f75e8fd8-e63c-4ae0-ac26-4d31c47f43a3", " 8", true);
                }
            }

            /// <summary>
            /// Runs ApplicationManager.ServerConfigReq on a new thread while holding LockObj, then
            /// dismisses the progress dialog on the UI thread. That dismissal triggers
            /// dialog_DismissEvent, which inspects the resulting server status.
            /// </summary>
            private void ReqwestServerConfig(Server server)
            {
                new Thread(() =>
                {
                    // Other users of LockObj, including UpdateList and the resume handlers on the
                    // UI thread, wait until the request returns.
                    lock (ApplicationManager.LockObj)
                    {
                        ApplicationManager.ServerConfigReq(server,AndroidApplicationManager.AndroidOsHelper.GetOsVersion());
                    }
                    // Dismiss runs on the UI thread and only after the lock is released.
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            _dialog.Dismiss();
                        }
                        catch (Exception ex)
                        {
                            ApplicationManager.Log.LogError(ex, "fb138758-297e-462f-a2d8-92bce3b1bbda", "ReqwestServerConfig", true);
                        }
                    });
                }).Start();
            }

            /// <summary>
            /// Toggles the selected server: Off starts the same request path as a click, and any
            /// other status is set to Off locally before the list is rebuilt.
            /// </summary>
            private void Connect()
            {
                var server = ApplicationManager.GetServer(_selectItemGuid);
                if (server == null)
                    return;
                if (server.Stat == ServerStat.Off)
                {
                    _dialog.Show();
                    ReqwestServerConfig(server);
                }
                else
                {
                    // Disconnecting only changes the status field, with no LockObj taken; the
                    // refreshed list then shows the plain Off icon.
                    ApplicationManager.GetServer(_selectItemGuid).Stat = ServerStat.Off;
                    UpdateList();
                }
            }

            //Обрабатываем событие закрытия прогресс бара, при закрытии как по таймауту так и при получении данных от сервера. 
            private void dialog_DismissEvent(object sender, EventArgs e)
            {
                // Decides the outcome once the request has finished. If the server is now On, the
                // page switches to the Views tab and, for PTZ-capable servers, asks for the PTZ
                // capabilities of all cameras. Otherwise it shows an error dialog.
                var server = ApplicationManager.GetServer(_selectItemGuid);
                if (server.Stat == ServerStat.On)
                {
                    // This handler already runs on the UI thread; the switch is still posted as a
                    // separate step.
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            var tabHost = (TabActivity)Parent;
                            tabHost.TabHost.CurrentTab = 1;
                        }
                        catch (Exception ex)
                        {
                            ApplicationManager.Log.LogError(ex, "", " 40", true);
                        }
                    });
                    // The Stat check repeats the outer condition, so the capability request
                    // depends only on CanPtz here.
                    if ((server.Stat == ServerStat.On) && server.CanPtz)
                            ApplicationManager.GetCapabilitiesOfAllPtzCameras();
                }
                else
                {
                    var builder = new AlertDialog.Builder(this);
                    builder.SetTitle(MyLocalization.Strings.Error);
                    builder.SetIcon(Resource.Drawable.err);
                    // The server's own error text is shown only when the server is active and the
                    // text is not empty; otherwise the generic long message is used.
                    if (server.IsActive&&!string.IsNullOrEmpty(server.Error) )
                        builder.SetMessage(server.Error + MyLocalization.Strings.LongPress);
                    else
                        builder.SetMessage(MyLocalization.Strings.ConnectionServerErrorLong);

                    builder.SetCancelable(true);

                    // The Ok button only closes the dialog.
                    builder.SetNeutralButton(MyLocalization.Strings.Ok, (s, args) =>{});
                    var dialog = builder.Create();

                    dialog.Show();
                }
            }
        }

        #region ViewActivity
        /// <summary>
        /// Класс для работы с Active Views
        /// </summary>
        [Activity]
        public class ViewActivity : Activity
        {
            #region Поля

            /// <summary>
            /// Rows shown for the connected server's views: either a single lock placeholder, or
            /// one row per view followed by the Guid.Empty "add view" row.
            /// </summary>
            private readonly List<ListItem> _items = new List<ListItem>();

            private ListAdapter _listAdapter;
            /// <summary>
            /// Id of the row last clicked or long-clicked. The placeholder uses a fixed non-empty
            /// Guid, which TryToGoMultiPict, RemoveView and ListView_LongClick compare against.
            /// </summary>
            private Guid _selectItemGuid;
            #endregion

            #region Методы

            /// <summary>
            /// Same list layout as the Servers page, bound to _items with click and long-click
            /// handlers.
            /// </summary>
            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.listview);
                _listAdapter = new ViewsListAdapter(this, _items);
                var listView = FindViewById<ListView>(Resource.Id.lstView);
                listView.Adapter = _listAdapter;
                listView.ItemClick += ListView_ItemClick;
                listView.ItemLongClick += ListView_LongClick;
            }

            /// <summary>
            /// The list is rebuilt here and again in OnResume, which always follows a restart, so
            /// the cameras shown are current when the page comes back.
            /// </summary>
            protected override void OnRestart()
            {
                //если перешли в другую вкладку или сдавернули приложение, сервер остается подключенным,
                //но нужно обновить список камер - мало ли какая-то сменилась.
                UpdateList();
                base.OnRestart();
            }

            /// <summary>
            /// Loads the stored configuration if nothing is loaded yet, creates and saves default
            /// views for a connected server that has none, then rebuilds the list and sets the same
            /// language-specific artwork as the Servers page.
            /// </summary>
            protected override void OnResume()
            {
                if (ApplicationManager.Servers.Count == 0)
                {
                    AndroidApplicationManager.ConfigStorage.PutServers();
                    AndroidApplicationManager.ConfigStorage.PutViews();
                }
                // A server with zero views gets CreateDefaultViews(true), and the result is saved,
                // so the list never shows only the add row for a connected server.
                var server = ApplicationManager.GetConnectedServer();
                if (server != null)
                    if (server.Views.Count == 0)
                    {
                        server.CreateDefaultViews(true);
                        AndroidApplicationManager.ConfigStorage.SaveViewChange();
                    }
                Orientation();

                UpdateList();
                base.OnResume();
                // Same rule as ServerActivity.OnResume: remove frame child 1 and append a new
                // animated image for languages other than "Callevel", or set the logo for
                // "Callevel".
                if (MyLocalization.Strings.Language != "Callevel")
                {
                    var frameLayout = FindViewById<FrameLayout>(Resource.Id.list_frame);
                    frameLayout.RemoveViewAt(1);
                    var gifImage = new ImageView(this);
                    gifImage.SetImageResource(Resource.Drawable.proba);
                    var layoutParams = new FrameLayout.LayoutParams(
                        ViewGroup.LayoutParams.WrapContent,
                        ViewGroup.LayoutParams.WrapContent,
                        GravityFlags.Bottom | GravityFlags.Right);
                    gifImage.LayoutParameters = layoutParams;
                    frameLayout.AddView(gifImage);
                    var frameAnimation = (AnimationDrawable)gifImage.Drawable;
                    frameAnimation.Start();
                }
                else
                {
                    var image = FindViewById<ImageView>(Resource.Id.main_image);
                    image.SetImageResource(Resource.Drawable.logo_callevel);
                }
            }

            /// <summary>
            /// Rebuilds the rows from GetConnectedServer under no lock. Without a connected server
            /// there is one placeholder row that links to the Servers tab. With one, there is a row
            /// per view and a final "add view" row, and the adapter is notified last.
            /// </summary>
            private void UpdateList()
            {
                try{
                    _items.Clear();

                var server = ApplicationManager.GetConnectedServer();
                // The placeholder gets a fixed non-empty Guid so it can be told apart from both
                // real views and the Guid.Empty add row.
                if (server == null)
                    _items.Add(new ListItem(MyLocalization.Strings.ConnectToServer,  Resource.Drawable.server_lock, new Guid("dddddddddddddddddddddddddddddddd")){Description = MyLocalization.Strings.Lock});
                else
                {
                    foreach (var view in server.Views)
                    {
                        string name;
                        int image;
                        var strName = view.Name;
                        // The grid type picks the subtitle and icon; any value not listed falls
                        // through to the eight-camera text and icon. Example: Greed.SixCustom
                        // gives the Cameras6 text with the six_custom icon.
                        switch (view.GreedView)
                        {
                            case Greed.Two:
                                name = MyLocalization.Strings.Cameras2;
                                image = Resource.Drawable.one_two;
                                break;
                            case Greed.Four:
                                name = MyLocalization.Strings.Cameras4;
                                image = Resource.Drawable.one_four;
                                break;
                            case Greed.Six:
                                name = MyLocalization.Strings.Cameras6;
                                image = Resource.Drawable.one_six;
                                break;
                            case Greed.SixCustom:
                                name = MyLocalization.Strings.Cameras6;
                                image = Resource.Drawable.six_custom;
                                break;
                            case Greed.EightCustom:
                                name = MyLocalization.Strings.Cameras8;
                                image = Resource.Drawable.eight_custom;
                                break;
                            case Greed.Fifteen:
                                name = MyLocalization.Strings.Cameras15;
                                image = Resource.Drawable.ten_five;
                                break;
                            default:
                                name = MyLocalization.Strings.Cameras8;
                                image = Resource.Drawable.one_eigth;
                                break;
                        }
                        // IsDemo values 1, 2 and 3 replace the view's name with the localized
                        // View1 to View3 labels; any other value keeps view.Name. Example: a
                        // four-camera view "Lobby" with IsDemo 0 shows as "Lobby", subtitled
                        // Cameras4.
                        switch (view.IsDemo)
                        {
                            case 1:
                                strName = MyLocalization.Strings.View1;
                                break;
                            case 2:
                                strName = MyLocalization.Strings.View2;
                                break;
                            case 3:
                                strName = MyLocalization.Strings.View3;
                                break;
                        }
                        // The row Id is the view Id, which GoToMultiPict and RemoveView look up in
                        // server.Views.
                        _items.Add(new ListItem(strName, image, view.Id){Description = name});
                    }
                    _items.Add(new ListItem(MyLocalization.Strings.AddView, Resource.Drawable.add_view, Guid.Empty)
                              { Description = MyLocalization.Strings.NewView });
                }
                
                 // Runs in both branches, after the rows are final.
                 _listAdapter.NotifyDataSetChanged();
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " 41", true);
                }
            }

            /// <summary>
            /// Copies the shared orientation under LockObj.
            /// </summary>
            private void Orientation()
            {
                lock (ApplicationManager.LockObj)
                {
                    RequestedOrientation = AndroidApplicationManager.Orientation;
                }
            }

            #endregion

            /// <summary>
            /// Opens a view of the connected server in MultiPictureController. A view with cameras
            /// is first stored in ApplicationManager.View and the frame-rate and video preferences
            /// are loaded. A view with no cameras gets a dialog offering to edit it instead.
            /// </summary>
            private void GoToMultiPict(Guid userViewId)
            {
                var server = ApplicationManager.GetConnectedServer();
                if (server == null) return;
                // A view Id missing from the connected server ends the call silently.
                var userView = server.Views.Find(view => view.Id == userViewId);
                if (userView == null) return;

                //очищаем последние отображаемые кадры из камер во view
                AndroidApplicationManager.LastFrames.Clear();
                // Dict holds the view's cameras; an empty one leads to the edit prompt below.
                if (userView.Dict.Count != 0)
                {
                    // Custom toast near the bottom, offset 60 pixels upward, built from the
                    // checkedtext layout with a one-line long-press hint.
                    var toast = new Toast(this);
                    toast.SetGravity(GravityFlags.Bottom, 0, 60);
                    View toastView  =LayoutInflater.Inflate(Resource.Layout.checkedtext, (ViewGroup)FindViewById(Resource.Id.llToast));
                    toastView.FindViewById<TextView>(Resource.Id.TextToast).Text = MyLocalization.Strings.LongPressHintOneLine;
                    toastView.FindViewById<ImageView>(Resource.Id.main_image).SetImageResource(Resource.Drawable.test);

                    toast.View = toastView;
                    toast.Show();

                    // The selected view is published under LockObj before MultiPictureController
                    // starts, and that screen reads it from ApplicationManager.View.
                    lock (ApplicationManager.LockObj)
                        ApplicationManager.View = userView;

                    //Создаем интент
                    var intent = new Intent(this, typeof(MultiPictureController));
                    // Frame rates come from string preferences, with the current value as the
                    // default; int.TryParse writes 0 into the field when the stored text is not a
                    // number. Example: no "fps" key and Fps 10 give "10", so Fps stays 10.
                    var preferences = PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);

                    int.TryParse(preferences.GetString("fps", ApplicationManager.Fps.ToString(CultureInfo.InvariantCulture)), out ApplicationManager.Fps);
                    int.TryParse(
                        preferences.GetString("fpsMulti", ApplicationManager.FpsMulti.ToString(CultureInfo.InvariantCulture)),
                        out ApplicationManager.FpsMulti);

                    // Hardware H.264 use follows the "gpuAcceleration" preference, which defaults
                    // to true.
                    AndroidApplicationManager.AndroidOsHelper.UseH264Video(preferences.GetBoolean("gpuAcceleration", true));

                    StartActivity(intent);
                }
                else
                {
                    var builder = new AlertDialog.Builder(this);
                    builder.SetTitle(MyLocalization.Strings.Warning);
                    builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                    builder.SetCancelable(true);
                    builder.SetMessage(MyLocalization.Strings.NoCamerasInView);
                    // Yes opens the view editor with _selectItemGuid as the "selectView" extra.
                    // This equals the userViewId passed in, because TryToGoMultiPict reads that Id
                    // from the same selection.
                    builder.SetPositiveButton(MyLocalization.Strings.Yes, delegate
                    {
                        //Создаем интент
                        Intent intentAddView = new Intent(this, typeof(AddViewActivity));
                        intentAddView.PutExtra("selectView", _selectItemGuid.ToString());
                        StartActivity(intentAddView);
                    });
                    builder.SetNegativeButton(MyLocalization.Strings.No, (s, e) => { });
                    var dialog = builder.Create();
                    dialog.Show();
                }
            }
            /// <summary>
            /// Routes the selected row: Guid.Empty opens an empty AddViewActivity, the placeholder
            /// switches to the Servers tab, and any other Id opens the view. A selection not found
            /// in the adapter makes Find return null, and the Id read throws into the catch.
            /// </summary>
            private void TryToGoMultiPict()
            {
                try
                {
                    var guid = _listAdapter.Items.Find(item => item.Id == _selectItemGuid).Id;

                    if (guid == Guid.Empty)
                        StartActivity(typeof(AddViewActivity));
                    else
                    if (guid == new Guid("dddddddddddddddddddddddddddddddd"))
                        RunOnUiThread(() =>
                                      {
                                          try
                                          {
                                              // Tab 0 is the Servers tab, where a connection can
                                              // be made.
                                              var tabHost = (TabActivity)Parent;
                                              tabHost.TabHost.CurrentTab = 0;
                                          }
                                          catch (Exception ex)
                                          {
                                              ApplicationManager.Log.LogError(ex, "", " 44", true);
                                          }
                                      });
                    else
                        GoToMultiPict(guid);
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " 9", true);
                }
            }

            #region Handlers

            /// <summary>
            ///   Выполняем - нажатие по элементу списка камер
            /// </summary>
            private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
            {
                // Stores the clicked row's Id from _items before routing.
                _selectItemGuid = _items[e.Position].Id;

                TryToGoMultiPict();
            }
            /// <summary>
            /// Asks for confirmation and, on Yes, removes the row and the matching view from the
            /// connected server under LockObj, saves, and rebuilds the list. The add row and the
            /// placeholder are never removed.
            /// </summary>
            private void RemoveView()
            {
                try
                {
                    var selectedItem = _listAdapter.Items.Find(item => item.Id == _selectItemGuid);
                    if (selectedItem.Id == Guid.Empty || selectedItem.Id == new Guid("dddddddddddddddddddddddddddddddd"))
                        return;
                    var builderDelete = new AlertDialog.Builder(this);
                    builderDelete.SetMessage(MyLocalization.Strings.RemoveView + selectedItem.Name + " ?");
                    builderDelete.SetCancelable(false);
                    // The dialog is not cancelable; nothing changes unless Yes is pressed.
                    builderDelete.SetPositiveButton(MyLocalization.Strings.Yes, delegate
                    {
                        // The adapter row is dropped before the server lookup, so an early return
                        // inside the lock leaves the view in the model but not on screen until the
                        // next UpdateList.
                        _listAdapter.Items.Remove(selectedItem);
                        lock (ApplicationManager.LockObj)
                        {
                            var server = ApplicationManager.GetConnectedServer();
                            if (server == null)
                                return;

                            // Matched by _selectItemGuid, which is the Id of the confirmed row.
                            var view = server.Views.Find(userView => userView.Id == _selectItemGuid);
                            if (view == null) return;

                            server.Views.Remove(view);

                            AndroidApplicationManager.ConfigStorage.SaveViewChange();
                        }
                        // UpdateList already notifies the adapter; the extra notification only
                        // triggers a second redraw.
                        UpdateList();
                        _listAdapter.NotifyDataSetChanged();
                    });
                    builderDelete.SetNegativeButton(MyLocalization.Strings.No, (s, e) => { });

                    var dialogDelete = builderDelete.Create();
                    dialogDelete.Show();
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " 10", true);
                }
            }

            /// <summary>
            /// Options dialog for a view, titled with the row name and using the row's icon. The
            /// fixed order See, Edit, Remove is what ListClicked's positions 0 to 2 stand for.
            /// </summary>
            private AlertDialog CreateOptionsDialog(string name, int image)
            {
                try
                {
                    // Same theme as the server options dialog.
                    var builder = new AlertDialog.Builder(new ContextThemeWrapper(this, Android.Resource.Style.ThemePanel));
                    builder
                           .SetCancelable(true) //можно выходить по кнопке Back
                           .SetTitle(name)
                           .SetIcon(image)

                           .SetItems(new[]
                           {
                              MyLocalization.Strings.See,
                              MyLocalization.Strings.Edit,
                              MyLocalization.Strings.Remove
                           }, ListClicked);

                    return builder.Create();
                }
                catch (Exception ex)
                    {
                        ApplicationManager.Log.LogError(ex, "", " CreateOptionsDialog_Views", true);
                //Эта ошибка невлияет на работу программы
                        return null;
                    }
            }
            /// <summary>
            /// Records the long-pressed row and, except for the add row and the placeholder, shows
            /// the options dialog.
            /// </summary>
            private void ListView_LongClick(object sender, AdapterView.ItemLongClickEventArgs args)
            {
                try 
                {
                    // The selection is replaced even when the row turns out to be one of the two
                    // special rows.
                    _selectItemGuid = _items[args.Position].Id;
                    var selectedItem = _listAdapter.GetItemAtPosition(args.Position);
                    if (selectedItem.Id == Guid.Empty || selectedItem.Id == new Guid("dddddddddddddddddddddddddddddddd"))
                        return;
                    AlertDialog dialog = CreateOptionsDialog(selectedItem.Name, selectedItem.IconId);
                    if (dialog != null)
                        dialog.Show();
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " ListView_LongClick", true);
                }
            }

            /// <summary>
            /// Position 0 opens the view through the same routing as a click, 1 edits it in
            /// AddViewActivity, and 2 asks to remove it.
            /// </summary>
            private void ListClicked(object sender, DialogClickEventArgs e)
            {
                try
                {
                    switch (e.Which)
                    {
                        case 0:
                            TryToGoMultiPict();
                            break;
                        case 1:
                            //Создаем интент
                            Intent intentAddView = new Intent(this, typeof(AddViewActivity));
                            // The editor gets the view Id as a string extra named "selectView",
                            // the same key GoToMultiPict uses.
                            intentAddView.PutExtra("selectView", _selectItemGuid.ToString());
                            StartActivity(intentAddView);
                  
                            break;
                        case 2:
                            RemoveView();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " OptionListClicked_Views", true);
                }
            }

            #endregion

            /// <summary>
            /// Back never closes this page: base.OnBackPressed is not called, and the press only
            /// switches the tab host to the Servers tab, where the double-press exit is handled.
            /// </summary>
            public override void OnBackPressed()
            {
                //переключаем вкладку вручную, когда срабатывает событие нажатия кнопки Назад
                try
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            var tabHost = (TabActivity)Parent;
                            tabHost.TabHost.CurrentTab = 0;
                        }
                        catch (Exception ex)
                        {
                            ApplicationManager.Log.LogError(ex, "", " 45", true);
                        }
                    });
                }
                catch (Exception ex)
                {
                    ApplicationManager.Log.LogError(ex, "", " 5", true);
                }
            }

            /// <summary>
            /// Item ids 0, 1 and 2 match the cases in OnOptionsItemSelected; the first reuses the
            /// add_server icon for adding a view.
            /// </summary>
            public override bool OnCreateOptionsMenu(IMenu menu)
            {
                menu.Add(0, 0, 0, MyLocalization.Strings.AddView).SetIcon(
                    Resource.Drawable.add_server);
                menu.Add(0, 1, 1, MyLocalization.Strings.Info).SetIcon(
                    Resource.Drawable.info);
                menu.Add(0, 2, 2, MyLocalization.Strings.Exit).SetIcon(
                    Resource.Drawable.exit);
                return true;
            }

            /// <summary>
            /// Handles the options menu: 0 adds a view only while some server is On, 1 shows Logo,
            /// 2 finishes, and 3 shows the logged errors. Every path returns true.
            /// </summary>
            public override bool OnOptionsItemSelected(IMenuItem item)
            {
                switch (item.ItemId)
                {
                    //Добавить представление
                    case 0:
                        //Проверим, сушествует ли хоть один подключенный сервер.

                        bool anyServerOn = false;
                        // Scans every server under LockObj; one server with status On is enough
                        // for the check.
                        lock (ApplicationManager.LockObj)
                        {
                            foreach (Server server in ApplicationManager.Servers)
                                if (server.Stat == ServerStat.On) { anyServerOn = true; }
                        }
                        // The editor opens without a "selectView" extra, unlike the edit paths.
                        if (anyServerOn)
                            StartActivity(typeof(AddViewActivity));
                        else
                        {
                            //Создаем и настраиваем toast
                            Toast toast = Toast.MakeText(this, MyLocalization.Strings.ConnectToServer,
                                                          ToastLength.Short);
                            // The toast is centred horizontally with no offset.
                            toast.SetGravity(GravityFlags.CenterHorizontal, 0, 0);
                            // Casting toast.View to LinearLayout relies on the platform's default
                            // toast layout; a different root view type throws here.
                            var toastLayout = (LinearLayout)toast.View;
                            var toastImageView = new ImageView(this);
                            toastImageView.SetImageResource(Resource.Drawable.test);
                            // Index 0 puts the image in front of the toast's text.
                            toastLayout.AddView(toastImageView, 0);
                            toast.Show();
                        }
                        break;
                    // Logo and Exit behave as on the Servers page.
                    case 1:
                        StartActivity(typeof(Logo));
                        break;
                    case 2:
                        Finish();
                        break;
                    case 3:
                        var builder = new AlertDialog.Builder(this);
                        builder.SetTitle("Errors");
                        builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                        builder.SetCancelable(true);
                        builder.SetMessage(ApplicationManager.Log.GetLogErrorStrings());

                        var dialog = builder.Create();
                        dialog.Show();
                        break;
                }

                return true;
            }
        }
        #endregion

    }
}

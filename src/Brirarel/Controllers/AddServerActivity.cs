/*
 * Collects a server's name, host, port, login and password, and saves them only after a connection
 * attempt made with those values. The save button reads and checks the address on the UI thread
 * and writes the fields into the Server object. It then calls ApplicationManager.ServerConfigReq
 * on a worker thread under ApplicationManager.LockObj and passes the result back to the UI thread.
 * There the server's Stat decides whether it is kept at once or the user is asked first.
 * KeepServer takes the same lock before it changes the shared server lists.
 */
using System;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Widget;
using Localization;
using Brirarel.UIControls.Additional;
using Brirarel.Util;
using Manager;

namespace Brirarel.Controllers
{
    /// <summary>
    /// Adds a server, or edits the one whose FindServ the "selectServer" extra holds. Saving first
    /// connects to the server; when that fails the user is asked whether to keep the data anyway.
    /// The address is stored as "http://host:port".
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Black")]
    public class AddServerActivity : Activity
    {
        #region Fields

        /// <summary>
        /// Null while adding; otherwise the server being edited, whose fields are overwritten in
        /// place before the connection check.
        /// </summary>
        private Server _editedServer;
        /// <summary>
        /// The progress dialog shown during the connection attempt; ConnectionChecked dismisses it.
        /// </summary>
        private CustomProgressDialog _dialog;

        #endregion Fields

        #region Overrides of Activity

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.AddServer);

            var selectServer = Intent.GetStringExtra("selectServer");
            // A non-empty extra must be a Guid string, since new Guid throws FormatException on
            // any other text.
            if (!string.IsNullOrEmpty(selectServer))
                _editedServer = ApplicationManager.GetServer(new Guid(selectServer));

            Title = _editedServer == null ? MyLocalization.Strings.ServerAddition : MyLocalization.Strings.ChangeServer;
            FindViewById<TextView>(Resource.Id.textView1).Text = MyLocalization.Strings.ServerInfo;
            FindViewById<TextView>(Resource.Id.textView2).Text = MyLocalization.Strings.UserInfo;
            FindViewById<EditText>(Resource.Id.editText0).Hint = MyLocalization.Strings.InputServerName;
            FindViewById<EditText>(Resource.Id.editText1).Hint = MyLocalization.Strings.InputServerAddress;
            FindViewById<EditText>(Resource.Id.editText2).Hint = MyLocalization.Strings.InputServerPort;
            FindViewById<EditText>(Resource.Id.editText3).Hint = MyLocalization.Strings.InputUserLogin;
            FindViewById<EditText>(Resource.Id.editText4).Hint = MyLocalization.Strings.InputUserPassword;

            var button = FindViewById<Button>(Resource.Id.button1);
            button.Text = _editedServer == null ? MyLocalization.Strings.ServerAdd : MyLocalization.Strings.SaveChanges;
            button.Click += SaveButton_Click;

            if (_editedServer != null)
            {
                Uri address;
                if (Uri.TryCreate(_editedServer.Address, UriKind.Absolute, out address))
                {
                    FindViewById<EditText>(Resource.Id.editText1).Text = address.Host;
                    FindViewById<EditText>(Resource.Id.editText2).Text = address.Port.ToString();
                }
                FindViewById<EditText>(Resource.Id.editText0).Text = _editedServer.ServerName;
                FindViewById<EditText>(Resource.Id.editText3).Text = _editedServer.UserName;
                FindViewById<EditText>(Resource.Id.editText4).Text = _editedServer.Password;
            }
        }

        protected override void OnResume()
        {
            // Set before base.OnResume so the screen follows the app-wide orientation setting each
            // time it comes back.
            RequestedOrientation = AndroidApplicationManager.Orientation;
            base.OnResume();
        }

        #endregion // Overrides of Activity

        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                string address;
                if (!TryReadAddress(out address))
                    return;

                // An edited server is changed in place, so its earlier values are kept in
                // oldValues for the No answer. The array order must match the restore in
                // ConnectionChecked.
                Server server = _editedServer ?? new Server { FindServ = Guid.NewGuid() };
                var oldValues = new[] { server.Address, server.ServerName, server.UserName, server.Password };
                server.Address = address;
                server.ServerName = FindViewById<EditText>(Resource.Id.editText0).Text.Trim();
                server.UserName = FindViewById<EditText>(Resource.Id.editText3).Text.Trim();
                // Unlike the other fields, the password is not trimmed, so leading and trailing
                // spaces are kept.
                server.Password = FindViewById<EditText>(Resource.Id.editText4).Text;

                _dialog = new CustomProgressDialog(this, MyLocalization.Strings.ConnectingServer, address.Substring(7));
                _dialog.Show();
                // Connects as the servers tab does: on a worker thread under the shared lock.
                new Thread(() =>
                {
                    // The same lock guards KeepServer's changes to the server lists.
                    lock (ApplicationManager.LockObj)
                    {
                        ApplicationManager.ServerConfigReq(server, AndroidApplicationManager.AndroidOsHelper.GetOsVersion());
                    }
                    // Dialogs and Finish need the UI thread, so the result is handled there once
                    // the request has returned.
                    RunOnUiThread(() => ConnectionChecked(server, oldValues));
                }).Start();
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "e2a6b4c8-3d1f-4e7a-9b05-6c8d2f1e3a74", "AddServerActivity.SaveButton_Click", true);
            }
        }

        /// <summary>
        /// Host and port from the fields as "http://host:port"; a scheme typed with the host is
        /// dropped. An empty or wrong host or port shows the input error dialog.
        /// </summary>
        private bool TryReadAddress(out string address)
        {
            address = null;
            var host = FindViewById<EditText>(Resource.Id.editText1).Text.Trim();
            var schemeEnd = host.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd >= 0)
                host = host.Substring(schemeEnd + 3);
            host = host.TrimEnd('/');
            // CheckHostName accepts DNS names and IPv4 or IPv6 addresses, and returns Unknown for
            // an empty string. A blank host field therefore shows the error.
            if (Uri.CheckHostName(host) == UriHostNameType.Unknown)
            {
                ShowInputError(MyLocalization.Strings.Address);
                return false;
            }

            int port;
            // Text that is not a number, as well as "0" or "70000", is rejected. Only ports 1 to
            // 65535 pass.
            if (!int.TryParse(FindViewById<EditText>(Resource.Id.editText2).Text.Trim(), out port) || port < 1 || port > 65535)
            {
                ShowInputError(MyLocalization.Strings.Port);
                return false;
            }

            address = string.Format("http://{0}:{1}", host, port);
            return true;
        }

        private void ShowInputError(string fieldName)
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetTitle(MyLocalization.Strings.InputError);
            builder.SetIcon(Resource.Drawable.dialog_error_ico);
            builder.SetMessage(MyLocalization.Strings.InputIncorrect + ": " + fieldName);
            builder.SetCancelable(true);
            // The empty handler only closes the dialog, and the user stays on the form to correct
            // the field.
            builder.SetNeutralButton(MyLocalization.Strings.Ok, (s, e) => { });
            builder.Create().Show();
        }

        /// <summary>
        /// A connected server is kept at once; otherwise the question names the server's own error
        /// when it answered, or the unreachable server when it did not. No restores the edited
        /// server's old data.
        /// </summary>
        private void ConnectionChecked(Server server, string[] oldValues)
        {
            try
            {
                _dialog.Dismiss();
                // Only a server whose Stat is On is saved without a question.
                if (server.Stat == ServerStat.On)
                {
                    KeepServer(server);
                    return;
                }

                bool isNew = _editedServer == null;
                string message;
                // The server's error and the question are trimmed and joined with exactly one
                // space.
                if (server.IsActive && !string.IsNullOrEmpty(server.Error))
                    message = server.Error.TrimEnd() + " " + (isNew ? MyLocalization.Strings.AddServerQuestion : MyLocalization.Strings.EditServerQuestion).TrimStart();
                else
                    message = isNew ? MyLocalization.Strings.ConnectionServerError : MyLocalization.Strings.EditingServerError;

                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(MyLocalization.Strings.Error);
                builder.SetIcon(Resource.Drawable.err);
                builder.SetMessage(message);
                // The dialog cannot be cancelled, so the user has to answer Yes or No.
                builder.SetCancelable(false);
                builder.SetPositiveButton(MyLocalization.Strings.Yes, (s, e) => KeepServer(server));
                // No restores the four fields and leaves the form open. For a new server nothing
                // was added, so nothing else needs undoing.
                builder.SetNegativeButton(MyLocalization.Strings.No, (s, e) =>
                {
                    server.Address = oldValues[0];
                    server.ServerName = oldValues[1];
                    server.UserName = oldValues[2];
                    server.Password = oldValues[3];
                });
                builder.Create().Show();
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "7b3d9e1f-5a2c-4f86-a0d4-1e9c6b8f2d53", "AddServerActivity.ConnectionChecked", true);
            }
        }

        /// <summary>
        /// Saves the servers; a new one is added first, and when it is connected the servers tab
        /// switches to its views.
        /// </summary>
        private void KeepServer(Server server)
        {
            lock (ApplicationManager.LockObj)
            {
                // An edited server is already in ApplicationManager.Servers, so only a new one is
                // added to the lists. AddServer is true only when that new server connected.
                if (_editedServer == null)
                {
                    AndroidApplicationManager.ConfigStorage.ServersId.Add(server.FindServ);
                    ApplicationManager.Servers.Add(server);
                    AndroidApplicationManager.AddServer = server.Stat == ServerStat.On;
                }
                AndroidApplicationManager.ConfigStorage.SaveServerChange();
            }
            // Runs after both the direct save and a Yes answer.
            Finish();
        }
    }
}

/*
 * Saves and loads the server list, and each server's views, through two SharedPreferences stores
 * using flat keys made of a name plus indexes. SetSharedPreferences must be called before any
 * other method. Each save method clears its store and rewrites it from ApplicationManager.Servers,
 * and each load method rebuilds the lists in memory. PutViews matches stored view blocks to
 * servers by Guid, so it only finds servers already loaded, for example by PutServers. Every
 * method logs and swallows its exceptions.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Common.Helpers;

namespace Brirarel.Util
{
    class ConfigurationStorage
    {
        /// <summary>
        /// PutServers appends the Guid of each server it loads.
        /// </summary>
        public List<Guid> ServersId = new List<Guid>();

        private ISharedPreferences _serversPreferences;
        private ISharedPreferences _viewsPreferences;

        public void SetSharedPreferences(ISharedPreferences serversPreferences, ISharedPreferences viewsProferences)
        {
            _serversPreferences = serversPreferences;
            _viewsPreferences = viewsProferences;
        }

        public void SaveServerChange()
        {
            try
            {
                ISharedPreferencesEditor editor = _serversPreferences.Edit();
                // Clearing first drops keys for servers that no longer exist; for example, saving
                // 2 servers after 3 leaves no Address2 key behind.
                editor.Clear();
                // PutServers reads Count back as its loop bound.
                editor.PutInt("Count", Manager.ApplicationManager.Servers.Count);
                for (int i = 0; i < Manager.ApplicationManager.Servers.Count; i++)
                {
                    editor.PutString("Address" + i, Manager.ApplicationManager.Servers[i].Address);
                    editor.PutString("User" + i, Manager.ApplicationManager.Servers[i].UserName);
                    editor.PutString("Password" + i, Manager.ApplicationManager.Servers[i].Password);
                    // The Guid is stored as text; PutServers parses it back, and the view store
                    // uses it to link views to this server.
                    editor.PutString("Guid" + i, Manager.ApplicationManager.Servers[i].FindServ.ToString());
                    editor.PutBoolean("isDemo" + i, Manager.ApplicationManager.Servers[i].IsDemo);
                    editor.PutBoolean("isCaldabexDemo" + i, Manager.ApplicationManager.Servers[i].IsVestaDemo);
                    editor.PutString("ServerName" + i, Manager.ApplicationManager.Servers[i].ServerName);
                }
                editor.Commit();
            }
            catch (Exception ex)
            {
                Manager.ApplicationManager.Log.LogError(ex, "31a09fbc-a19c-471f-ac9e-40518f9cb08e", "SaveServerChange", true);
            }
        }

        public void PutServers()
        {
            try
            {
                // The shared server list is cleared and refilled while holding the application
                // lock.
                lock (Manager.ApplicationManager.LockObj)
                {
                    Manager.ApplicationManager.Servers.Clear();

                    // With no Count key the server list is left empty.
                    if (_serversPreferences.Contains("Count"))
                    {
                        int count = _serversPreferences.GetInt("Count", 0);
                        for (int i = 0; i < count; i++)
                        {
                            string addr = _serversPreferences.GetString("Address" + i, string.Empty);
                            string user = _serversPreferences.GetString("User" + i, string.Empty);
                            string password = _serversPreferences.GetString("Password" + i, string.Empty);
                            bool isDemo = _serversPreferences.GetBoolean("isDemo" + i, false);
                            bool isCaldabexDemo = _serversPreferences.GetBoolean("isCaldabexDemo" + i, false);
                            string serverName = _serversPreferences.GetString("ServerName" + i, string.Empty);
                            // A missing or malformed Guid string makes new Guid throw
                            // FormatException; loading then stops and the servers read so far stay
                            // in the list.
                            Guid g = new Guid(_serversPreferences.GetString("Guid" + i, string.Empty));
                            ServersId.Add(g);
                            Manager.ApplicationManager.Servers.Add(new Manager.Server
                            {
                                Address = addr,
                                ServerName = serverName,
                                UserName = user,
                                Password = password,
                                FindServ = g,
                                IsDemo = isDemo,
                                IsVestaDemo = isCaldabexDemo
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Manager.ApplicationManager.Log.LogError(ex, "499137f4-93d4-4567-83e1-caeb32e02928"," PutServers", true);
            }
        }

        public void SaveViewChange()
        {
            try
            {
                ISharedPreferencesEditor editor = _viewsPreferences.Edit();
                editor.Clear();
                // The count is read once; the loop and the stored CountServ both use this value.
                int servCount = Manager.ApplicationManager.Servers.Count;
                editor.PutInt("CountServ", servCount);
                for (int servNum = 0; servNum < servCount; servNum++)
                {
                    var serv = Manager.ApplicationManager.Servers[servNum];
                    int countView = serv.Views.Count;
                    // Views are linked to their server by Guid, not by position, so reordering
                    // servers keeps the right views.
                    editor.PutString("ServerId" + servNum, serv.FindServ.ToString());
                    editor.PutInt("CountViews" + servNum, countView);
                    for (int v = 0; v < countView; v++)
                    {
                        var view = serv.Views[v];
                        var gv = view.GreedView;
                        // The indexes are joined with no separator; for example, server 0 and view
                        // 2 give "ViewName02".
                        editor.PutString("ViewName" + servNum + v, view.Name);
                        editor.PutInt("ViewGreed" + servNum + v, (int)gv);
                        // Only positions present in Dict are written, for example "Dict02Pos3"
                        // holding the camera Guid for position 3.
                        foreach (var pos in view.Dict)
                        {
                            editor.PutString("Dict" + servNum + v + "Pos" + pos.Key, pos.Value.ToString());
                        }
                    }
                }
                editor.Commit();
            }
            catch (Exception ex)
            {
                Manager.ApplicationManager.Log.LogError(ex, "0a3a60ea-f7a0-4a29-921e-51298bc97ac1", "SaveViewChange", true);
            }
        }

        public void PutViews()
        {
            try
            {
                // With no CountServ key nothing is loaded and existing views are left as they are.
                if (_viewsPreferences.Contains("CountServ"))
                {
                    int countServers = _viewsPreferences.GetInt("CountServ", 0);
                    for (int serv = 0; serv < countServers; serv++)
                    {
                        // A missing or malformed ServerId throws FormatException here, which ends
                        // loading for this block and every later one.
                        var servId = new Guid(_viewsPreferences.GetString("ServerId" + serv, string.Empty));
                        int countViews = _viewsPreferences.GetInt("CountViews" + serv, 0);

                        // The lock is taken separately for each stored server block, not for the
                        // whole load.
                        lock (Manager.ApplicationManager.LockObj)
                        {
                            // Find returns null when no loaded server has this Guid, and that
                            // block's views are skipped.
                            var server = Manager.ApplicationManager.Servers.Find(s => s.FindServ == servId);
                            if (server != null)
                            {
                                // Views are replaced, not merged, for each matched server.
                                server.Views.Clear();

                                for (int i = 0; i < countViews; i++)
                                {
                                    var dict = new Dictionary<int, Guid>();
                                    string name = _viewsPreferences.GetString("ViewName" + serv + i, string.Empty);
                                    // A missing key gives 0, which is cast to the enum as it
                                    // stands.
                                    var greed = (Manager.Greed)_viewsPreferences.GetInt("ViewGreed" + serv + i, 0);
                                    // Only positions below the grid's capacity are read; any
                                    // stored position at or beyond it is ignored.
                                    var cubeCount = GridTypesHelper.TypeCapacity(greed);
                                    for (int ind = 0; ind < cubeCount; ind++)
                                    {
                                        string guid = _viewsPreferences.GetString("Dict" + serv + i + "Pos" + ind, string.Empty);
                                        // Empty or missing positions are skipped, so the
                                        // dictionary holds only occupied positions.
                                        if (!string.IsNullOrEmpty(guid))
                                        {
                                            dict.Add(ind, new Guid(guid));
                                        }
                                    }
                                    server.Views.Add(new Manager.UserView
                                    {
                                        Id = Guid.NewGuid(),
                                        Dict = dict,
                                        GreedView = greed,
                                        Name = name
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Manager.ApplicationManager.Log.LogError(ex, "5460845d-9787-4654-b9f4-2dff1a41de41", "PutViews", true);
            }
        }
    }
}

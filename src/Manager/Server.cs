/*
 * Serializable state of one server connection: credentials, capability flags, version checks, the
 * cameras that are enabled, user views, and maps from server id to name and address.
 * CreateDefaultViews reads ActiveChannels, so cameras must be added through AddActiveChannel
 * before views are rebuilt. ClearServerSettings resets cameras, maps, sender id and error, but
 * leaves views and credentials.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;
using Localization;

namespace Manager
{
	[Serializable]
	public class Server
	{
		const int DefaultViewsCount = 3;		

		[Obsolete]
		public string ServerVersion;	
		public string Address;
		public string ServerName;
		public string UserName;
		public string Password;
		[Obsolete]
		public string PasswordNotHesh;
		public Version VersionOfServer { get; private set; }
		public string SenderId;
		public bool CanGetTranscodedVideoFromMobileServer;
		public bool CanPtz;
		public bool CanReceiveSound;
		public bool IsDemo;
		public bool IsVestaDemo;
		public bool IsActive;
		public bool IsOldVersion;
		public string SenderName;
		public Guid FindServ;
		public ServerStat Stat = ServerStat.Off;
		public string Error = string.Empty;
		public List<Camera> ActiveChannels = new List<Camera>();
		public List<UserView> Views = new List<UserView>();
		public Dictionary<Guid, string> ServersDict = new Dictionary<Guid, string>();
		Dictionary<Guid, string> _serversAddressDict = new Dictionary<Guid, string>();
		public Resolution LowResolution = new Resolution(120, 90);
		public Resolution MiddleResolution = new Resolution(240, 180);
		public Resolution HighResolution = new Resolution(1280, 720);

		public void AddNoteToServersNameDict(Guid serverId, string serverName)
		{
			// Dictionary.Add throws on a server id that is already present, so duplicates are not
			// merged.
			ServersDict.Add(serverId, serverName);
		}

		public Dictionary<Guid, string> ServersAddressDict
		{
			// The getter recreates the map whenever the field is null.
			get { return _serversAddressDict ?? (_serversAddressDict = new Dictionary<Guid, string>()); }
		}

		public void AddNoteToServersAddressDict(Guid serverId, string url)
		{
			_serversAddressDict.Add(serverId, url);
		}

		public void SetServerVersion(Version ver)
		{
			VersionOfServer = ver;
		}

		public bool IsServerSupportPtz()
		{
			return VersionOfServer >= FunctionsBrirarelVersion.PtzSupport;
		}

		public bool IsSupportHls()
		{
			return VersionOfServer >= FunctionsBrirarelVersion.HlsSupport;
		}

		public void AddActiveChannel(Camera camera)
		{
			// Disabled cameras are silently skipped, so indexes in ActiveChannels count enabled
			// cameras only.
			if (!camera.IsDisabled) ActiveChannels.Add(camera);
		}

		public void ClearServerSettings()
		{
			ActiveChannels.Clear();
			ServersDict.Clear();
			// Goes through the property, so a null field is recreated instead of throwing.
			ServersAddressDict.Clear();
			SenderId = string.Empty;
			Error = string.Empty;
		}

		/// <summary>
		/// Rebuilds three views: phones get 1, 4 and 2 cells, other devices 6, 8 and 15, each
		/// filled with the first active cameras in order.
		/// </summary>
		public void CreateDefaultViews(bool isPhone)
		{
			Views.Clear();

			for (var i = 0; i < DefaultViewsCount; i++)
			{
				var greed = Greed.One;
				var name = string.Empty;

				switch (i)
				{
					case 0:
						greed = isPhone ? Greed.One : Greed.Six;
						name = MyLocalization.Strings.View1;
						break;
					case 1:
						greed = isPhone ? Greed.Four : Greed.Eight;
						name = MyLocalization.Strings.View2;
						break;
					case 2:
						greed = isPhone ? Greed.Two : Greed.Fifteen;
						name = MyLocalization.Strings.View3;
						break;
				}

				var dict = new Dictionary<int, Guid>();
				// Stops at the grid's capacity or when cameras run out. With 4 active cameras, a
				// six-cell view maps positions 0–3 and leaves 4–5 empty.
				for (var j = 0; j < GridTypesHelper.TypeCapacity(greed); j++)
				{
					if (ActiveChannels.Count > j) dict.Add(j, ActiveChannels[j].Id);
					else break;
				}

				// Each rebuild issues new view ids. IsDemo gets 1, 2 and 3 in creation order.
				Views.Add(new UserView { Id = Guid.NewGuid(), Name = name, GreedView = greed, Dict = dict, IsDemo = i + 1 });
			}
		}

		public static bool IsConnectingServerOldVersion()
		{
			var server = ApplicationManager.GetConnectedServer();
			// Also reports true when no server is connected at all.
			return server == null || server.IsOldVersion;
		}
	}

	[Serializable]
	public class Resolution
	{
		public int Width = 480;
		public int Height = 320;
		public Resolution(int w, int h)
		{
			Width = w;
			Height = h;
		}
	}
}

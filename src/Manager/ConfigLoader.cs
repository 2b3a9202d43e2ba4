using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using Common.Helpers;
using Common.Util;
using Localization;

namespace Manager
{
	/// <summary>
	/// Loads a server's configuration: GET {address}/configuration?login=&amp;password=MD5(password)&amp;whoami=.
	/// The answer is an XML Configuration element (version, ptz, sound) holding the Server (id, name,
	/// address) and its Camera elements; 401 = wrong login or password, 403 = access denied.
	/// </summary>
	public class ConfigLoader
	{
		private readonly HttpStatusCode _status;
		private readonly string _answer;

		/// <summary>
		/// Sends the request; connected is true when the server answered at all (a refusal included).
		/// </summary>
		public ConfigLoader(string whoami, ConnectionParams cp, out bool connected)
		{
			connected = false;
			var url = cp.Url.TrimEnd('/');
			if (url.IndexOf("http://", StringComparison.OrdinalIgnoreCase) == -1 &&
				url.IndexOf("https://", StringComparison.OrdinalIgnoreCase) == -1) url = "http://" + url;

			var request = (HttpWebRequest)WebRequest.Create(url + "/configuration?login=" + Escape(cp.User) +
				"&password=" + Md5.Md5Hash(cp.Password ?? string.Empty) + "&whoami=" + Escape(whoami));
			request.UserAgent = "BRIRAREL Mobile";
			request.Timeout = 15000;
			request.ReadWriteTimeout = 15000;

			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException ex)
			{
				response = ex.Response as HttpWebResponse;
				if (response == null)
				{
					ApplicationManager.Log.LogError(ex, "6f1d0c1e-52b7-4d7e-9f0a-3c2b8e41a7d5", "ConfigLoader", true);
					return;
				}
			}
			using (response)
			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				_status = response.StatusCode;
				_answer = reader.ReadToEnd();
			}
			connected = true;
		}

		private static string Escape(string value)
		{
			return string.IsNullOrEmpty(value) ? string.Empty : Uri.EscapeDataString(value);
		}

		/// <summary>
		/// Replaces the server's cameras and abilities with the answer's; Stat = On on success,
		/// otherwise Stat stays Off and Error holds the reason.
		/// </summary>
		public void UploadConfiguration(Server server)
		{
			server.ClearServerSettings();
			server.Stat = ServerStat.Off;

			if (_status == HttpStatusCode.Unauthorized) { server.Error = MyLocalization.Strings.AuthenticationError; return; }
			if (_status == HttpStatusCode.Forbidden) { server.Error = MyLocalization.Strings.AccessDenied; return; }

			XElement root = null;
			try { if (_status == HttpStatusCode.OK) root = XElement.Parse(_answer); }
			catch (XmlException) { }
			// Something answered, but not as a video server does.
			if (root == null || root.Name != "Configuration") { server.Error = MyLocalization.Strings.ErrorPort; return; }
			// A server without cameras has nothing to show.
			if (!root.Elements("Camera").Any()) { server.Error = MyLocalization.Strings.ServerNotConfigured; return; }

			try
			{
				foreach (var e in root.Elements("Server"))
				{
					var id = Guid.Parse(Attr(e, "id"));
					server.AddNoteToServersNameDict(id, Attr(e, "name"));
					server.AddNoteToServersAddressDict(id, Attr(e, "address"));
				}
				foreach (var e in root.Elements("Camera"))
				{
					server.AddActiveChannel(new Camera(Guid.Parse(Attr(e, "id")))
					{
						Name = Attr(e, "name"),
						AttachedToServer = Guid.Parse(Attr(e, "server")),
						IsDisabled = Flag(e, "disabled"),
						IsSoundOn = Flag(e, "sound"),
						IsPtzOn = Flag(e, "ptz"),
						IsArchivingEnabled = Flag(e, "archiving"),
						AllowedArchive = Flag(e, "allowedArchive"),
						MainStreamFormat = (VideoStreamFormat)Enum.Parse(typeof(VideoStreamFormat), Attr(e, "mainFormat")),
						AlternativeStreamFormat = (VideoStreamFormat)Enum.Parse(typeof(VideoStreamFormat), Attr(e, "alternativeFormat")),
						MainStreamRotationMode = (RotationMode)Enum.Parse(typeof(RotationMode), Attr(e, "mainRotation")),
						AlternativeStreamRotationMode = (RotationMode)Enum.Parse(typeof(RotationMode), Attr(e, "alternativeRotation"))
					});
				}
				server.SetServerVersion(new Version(Attr(root, "version")));
			}
			catch (Exception ex)
			{
				ApplicationManager.Log.LogError(ex, "7a28d63f-17f5-4a9b-9a13-6bac60e74c6a", "UploadConfiguration", true);
				server.ClearServerSettings();
				server.Error = MyLocalization.Strings.ServerNotConfigured;
				return;
			}

			server.CanPtz = Flag(root, "ptz") && server.IsServerSupportPtz();
			server.CanReceiveSound = Flag(root, "sound");
			server.Stat = ServerStat.On;
		}

		private static string Attr(XElement e, string name)
		{
			var a = e.Attribute(name);
			if (a == null) throw new FormatException("No " + name + " in " + e.Name);
			return a.Value;
		}

		private static bool Flag(XElement e, string name)
		{
			var a = e.Attribute(name);
			return a != null && a.Value == "true";
		}
	}
}

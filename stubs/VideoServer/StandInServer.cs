// Stand-in of the video-surveillance server the app connects to: an HTTP server on 127.0.0.1
// that answers the configuration request, /ptz, and (StandInServer.Streams.cs) the /mobile and
// /video streams, from the settings in videoserver.xml. Requests may come in proxy form (absolute
// URL in the request line), as the app's requests to its demo addresses do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace VideoServer
{
	public partial class StandInServer
	{
		TcpListener _listener;
		volatile bool _stopped;
		readonly List<TcpClient> _clients = new List<TcpClient>();

		public ServerConfig Config { get; private set; }
		public int Port { get; private set; }
		/// <summary>The target (path and query) of every request received, for tests to read.</summary>
		public readonly System.Collections.Concurrent.ConcurrentQueue<string> Requests = new System.Collections.Concurrent.ConcurrentQueue<string>();

		/// <summary>Listens on 127.0.0.1:port (0 = a free port, see Port).</summary>
		public void Start(int port, string configPath)
		{
			Config = ServerConfig.Load(configPath);
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			new Thread(AcceptLoop) { IsBackground = true, Name = "VideoServer accept" }.Start();
		}

		public void Stop()
		{
			_stopped = true;
			_listener.Stop();
			lock (_clients) foreach (var c in _clients) c.Close();
		}

		void AcceptLoop()
		{
			while (!_stopped)
			{
				TcpClient client;
				try { client = _listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				lock (_clients) _clients.Add(client);
				new Thread(() => Serve(client)) { IsBackground = true, Name = "VideoServer connection" }.Start();
			}
		}

		void Serve(TcpClient client)
		{
			try
			{
				using (client)
				{
					var stream = client.GetStream();
					stream.ReadTimeout = 15000;
					var req = Request.Read(stream);
					if (req != null) { Requests.Enqueue(req.Target); Route(req, stream); }
				}
			}
			catch (IOException) { } // the client went away
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
			finally { lock (_clients) _clients.Remove(client); }
		}

		void Route(Request req, Stream s)
		{
			if (req.Method != "GET") { Reply(s, 405, "method not allowed"); return; }
			var hashed = req.Path == "/configuration";
			if (!Authorized(req, hashed)) { Reply(s, 401, "wrong login or password"); return; }
			if (hashed) { ReplyConfiguration(req, s); return; }
			if (req.Path != "/mobile" && req.Path != "/video" && req.Path != "/ptz") { Reply(s, 404, "not found"); return; }
			var cam = Config.Find(req["channelid"]);
			if (cam == null || cam.Disabled) { Reply(s, 404, "no such camera"); return; }
			if (req.Path == "/ptz") ReplyPtz(req, s, cam);
			else ServeStream(req, s, cam);
		}

		/// <summary>The configuration request takes the MD5 of the password (hex), streams and /ptz the password itself.</summary>
		bool Authorized(Request req, bool hashed)
		{
			string password;
			var login = req["login"] ?? "";
			if (!Config.Users.TryGetValue(login, out password)) return false;
			var given = req["password"] ?? "";
			return hashed ? string.Equals(given, Md5Hex(password), StringComparison.OrdinalIgnoreCase) : given == password;
		}

		static string Md5Hex(string text)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
		}

		/// <summary>GET /configuration?login=&amp;password=MD5&amp;whoami= : the server, its address as the client reached it, and the cameras.</summary>
		void ReplyConfiguration(Request req, Stream s)
		{
			var doc = new XElement("Configuration",
				new XAttribute("version", Config.Version), new XAttribute("ptz", Config.Ptz), new XAttribute("sound", Config.Sound),
				new XElement("Server", new XAttribute("id", Config.Id), new XAttribute("name", Config.Name), new XAttribute("address", req.Host)),
				Config.Cameras.Select(c => new XElement("Camera",
					new XAttribute("id", c.Id), new XAttribute("name", c.Name), new XAttribute("server", Config.Id),
					new XAttribute("disabled", c.Disabled), new XAttribute("sound", c.Sound && Config.Sound), new XAttribute("ptz", c.PtzOn && Config.Ptz),
					new XAttribute("archiving", c.Archiving), new XAttribute("allowedArchive", c.AllowedArchive),
					new XAttribute("mainFormat", c.Main.Format), new XAttribute("alternativeFormat", c.Alternative.Format),
					new XAttribute("mainRotation", c.MainRotation), new XAttribute("alternativeRotation", c.AlternativeRotation))));
			Console.WriteLine("configuration for {0} ({1})", req["login"], req["whoami"]);
			Reply(s, 200, doc.ToString(), "text/xml; charset=utf-8");
		}

		static readonly Dictionary<string, string> CommandNeeds = new Dictionary<string, string>
		{
			{ "startmove", "SupportedContiniousMoveDirections" }, { "move", "SupportedStepMoveDirections" },
			{ "startzoom", "ContiniousZoomSupports" }, { "zoom", "ZoomSupports" }, { "startchangefocus", "ContiniousFocusSupports" },
			{ "setautofocus", "AutoFocusSupports" }, { "gohome", "HomePositionSupports" }, { "moveto", "MoveToSupports" }
		};

		void ReplyPtz(Request req, Stream s, CameraConfig cam)
		{
			if (!cam.PtzOn || !Config.Ptz) { Reply(s, 400, "camera has no PTZ"); return; }
			var command = req["command"] ?? "";
			if (command == "getcapabilities")
			{
				var caps = new XElement("PtzCapabilities", cam.Ptz.Attributes().Where(a => a.Name != "Width" && a.Name != "Height")
					.Select(a => new XElement(a.Name.LocalName, a.Value)));
				Reply(s, 200, new XElement("CameraCapabilities", caps, new XElement("Resolution",
					new XElement("Width", cam.Capability("Width")), new XElement("Height", cam.Capability("Height")))).ToString(), "text/xml");
			}
			else if (command == "getpresets")
				Reply(s, 200, new XElement("ArrayOfString", cam.Presets.Select(p => new XElement("string", p.Name))).ToString(), "text/xml");
			else
			{
				string need, error;
				if (CommandNeeds.TryGetValue(command, out need) && !cam.Supports(need)) error = command + " not supported";
				else error = cam.State.Apply(command, name => req.Number(name, 0), cam);
				if (error == null) Console.WriteLine("ptz {0} {1}: {2}", cam.Name, command, cam.State.Describe());
				Reply(s, error == null ? 200 : 400, error ?? "OK");
			}
		}

		static void Reply(Stream s, int code, string body, string type = "text/plain")
		{
			var bytes = Encoding.UTF8.GetBytes(body);
			WriteHead(s, code, type, bytes.Length);
			s.Write(bytes, 0, bytes.Length);
		}

		static void WriteHead(Stream s, int code, string type, long length)
		{
			var head = "HTTP/1.1 " + code + " " + (code == 200 ? "OK" : code == 401 ? "Unauthorized" : code == 404 ? "Not Found" : "Error") +
				"\r\nContent-Type: " + type + (length >= 0 ? "\r\nContent-Length: " + length : "") +
				"\r\nCache-Control: no-cache\r\nConnection: close\r\n\r\n";
			var bytes = Encoding.ASCII.GetBytes(head);
			s.Write(bytes, 0, bytes.Length);
		}

		/// <summary>One HTTP request: method, path (lower-case) and query, the request line's target in origin or absolute form.</summary>
		class Request
		{
			public string Method, Path, Host, Target;
			readonly Dictionary<string, string> _query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

			public string this[string name] { get { string v; return _query.TryGetValue(name, out v) ? v : null; } }

			public double Number(string name, double def)
			{
				double v;
				return double.TryParse(this[name], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
			}

			public static Request Read(Stream s)
			{
				var head = new StringBuilder();
				while (!head.ToString().EndsWith("\r\n\r\n"))
				{
					var b = s.ReadByte();
					if (b < 0 || head.Length > 16384) return null;
					head.Append((char)b);
				}
				var lines = head.ToString().Split("\r\n");
				var parts = lines[0].Split(' ');
				if (parts.Length < 3) return null;
				var target = parts[1];
				var req = new Request { Method = parts[0], Target = parts[1] };
				var hostLine = lines.FirstOrDefault(l => l.StartsWith("Host:", StringComparison.OrdinalIgnoreCase));
				req.Host = hostLine != null ? hostLine.Substring(5).Trim() : "";
				if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
				{
					var slash = target.IndexOf('/', 7);
					req.Host = slash < 0 ? target.Substring(7) : target.Substring(7, slash - 7);
					target = slash < 0 ? "/" : target.Substring(slash);
				}
				var q = target.IndexOf('?');
				req.Path = (q < 0 ? target : target.Substring(0, q)).ToLowerInvariant();
				if (q >= 0)
					foreach (var pair in target.Substring(q + 1).Split('&'))
					{
						var eq = pair.IndexOf('=');
						if (eq > 0) req._query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
					}
				return req;
			}
		}
	}
}

// Stand-in of the video server's own settings and camera state: the server, users and cameras
// read from videoserver.xml, and each PTZ camera's position, which the PTZ commands change and the
// frames show.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace VideoServer
{
	public class ServerConfig
	{
		public Guid Id;
		public string Name, Version;
		public bool Ptz, Sound;
		public readonly Dictionary<string, string> Users = new Dictionary<string, string>();
		public readonly List<CameraConfig> Cameras = new List<CameraConfig>();

		public static ServerConfig Load(string path)
		{
			var root = XDocument.Load(path).Root;
			var cfg = new ServerConfig { Id = Guid.Parse(Attr(root, "id", "")), Name = Attr(root, "name", "Server"),
				Version = Attr(root, "version", "1.0.0"), Ptz = Flag(root, "ptz"), Sound = Flag(root, "sound") };
			foreach (var u in root.Elements("User")) cfg.Users[Attr(u, "login", "")] = Attr(u, "password", "");
			foreach (var c in root.Elements("Camera"))
			{
				var ptz = c.Element("Ptz");
				cfg.Cameras.Add(new CameraConfig
				{
					Id = Guid.Parse(Attr(c, "id", "")), Name = Attr(c, "name", "Camera"), Disabled = Flag(c, "disabled"),
					Sound = Flag(c, "sound"), PtzOn = Flag(c, "ptz") && ptz != null, Archiving = Flag(c, "archiving"),
					AllowedArchive = Flag(c, "allowedArchive"), ArchiveSeconds = int.Parse(Attr(c, "archiveSeconds", "60")),
					Main = StreamFormat.Parse(Attr(c, "main", "MJPEG 640x480")), Alternative = StreamFormat.Parse(Attr(c, "alternative", "MJPEG 320x240")),
					MainRotation = Attr(c, "mainRotation", "None"), AlternativeRotation = Attr(c, "alternativeRotation", "None"),
					Ptz = ptz,
					Presets = ptz == null ? new List<Preset>() : ptz.Elements("Preset").Select(p => new Preset(p.Value,
						Num(p, "pan"), Num(p, "tilt"), Num(p, "zoom", 1))).ToList()
				});
			}
			return cfg;
		}

		public CameraConfig Find(string id)
		{
			Guid g;
			return Guid.TryParse(id, out g) ? Cameras.Find(c => c.Id == g) : null;
		}

		static string Attr(XElement e, string name, string def) { var a = e.Attribute(name); return a == null ? def : a.Value; }
		static bool Flag(XElement e, string name) { return Attr(e, name, "false") == "true"; }
		static double Num(XElement e, string name, double def = 0) { return double.Parse(Attr(e, name, def.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
	}

	public class StreamFormat
	{
		public string Format;
		public Size Size;

		public static StreamFormat Parse(string text)
		{
			var p = text.Split(' ', 'x');
			return new StreamFormat { Format = p[0], Size = new Size(int.Parse(p[1]), int.Parse(p[2])) };
		}
	}

	public class Preset
	{
		public readonly string Name;
		public readonly double Pan, Tilt, Zoom;
		public Preset(string name, double pan, double tilt, double zoom) { Name = name; Pan = pan; Tilt = tilt; Zoom = zoom; }
	}

	public class CameraConfig
	{
		public Guid Id;
		public string Name, MainRotation, AlternativeRotation;
		public bool Disabled, Sound, PtzOn, Archiving, AllowedArchive;
		public int ArchiveSeconds;
		public StreamFormat Main, Alternative;
		public XElement Ptz;
		public List<Preset> Presets;
		public readonly PtzState State = new PtzState();

		/// <summary>A capability as the server reports it; absent ones read as the client reads them (continuous moving: Any).</summary>
		public string Capability(string name)
		{
			var a = Ptz == null ? null : Ptz.Attribute(name);
			if (a != null) return a.Value;
			return name == "SupportedContiniousMoveDirections" ? "Any" : name.StartsWith("Supported") ? "None" : "false";
		}

		public bool Supports(string name)
		{
			var v = Capability(name);
			return v != "false" && v != "None";
		}
	}

	/// <summary>Pan/tilt in degrees, zoom 1..20x, focus 0..100; continuous commands run until stop or their stoptimeout.</summary>
	public class PtzState
	{
		public double Pan, Tilt, Zoom = 1, Focus = 50;
		public bool AutoFocus = true;
		public string LastCommand = "none";
		double _panSpeed, _tiltSpeed, _zoomSpeed, _focusSpeed;
		long _last = Environment.TickCount64, _stopAt = long.MaxValue;

		double FieldOfView { get { return 60 / Zoom; } }

		/// <summary>Applies one /ptz command; returns null or the reason it is refused.</summary>
		public string Apply(string command, Func<string, double> arg, CameraConfig cam)
		{
			lock (this)
			{
				Advance();
				var timeout = arg("stoptimeout");
				var stopAt = timeout > 0 ? Environment.TickCount64 + (long)timeout : long.MaxValue;
				switch (command)
				{
					case "startmove": _panSpeed = arg("panspeed"); _tiltSpeed = arg("tiltspeed"); _stopAt = stopAt; break;
					case "move": Pan = Wrap(Pan + arg("panstep") * FieldOfView / 100); Tilt = Clamp(Tilt + arg("tiltstep") * FieldOfView / 100, -90, 90); break;
					case "startzoom": _zoomSpeed = arg("speed"); _stopAt = stopAt; break;
					case "zoom": Zoom = Clamp(Zoom * Math.Pow(2, arg("zoomstep") / 50), 1, 20); break;
					case "startchangefocus": AutoFocus = false; _focusSpeed = arg("speed"); _stopAt = stopAt; break;
					case "setautofocus": AutoFocus = true; _focusSpeed = 0; break;
					case "gohome": Halt(); Pan = 0; Tilt = 0; Zoom = 1; break;
					case "gotopreset":
						var i = (int)arg("presetindex");
						if (i < 0 || i >= cam.Presets.Count) return "no preset " + i;
						Halt(); Pan = cam.Presets[i].Pan; Tilt = cam.Presets[i].Tilt; Zoom = cam.Presets[i].Zoom;
						break;
					case "moveto":
						double w = arg("width"), h = arg("height");
						if (w <= 0 || h <= 0) return "width and height required";
						Pan = Wrap(Pan + (arg("x") / w - 0.5) * FieldOfView);
						Tilt = Clamp(Tilt - (arg("y") / h - 0.5) * FieldOfView * h / w, -90, 90);
						break;
					case "stop": Halt(); break;
					default: return "unknown command " + command;
				}
				LastCommand = command;
				return null;
			}
		}

		public string Describe()
		{
			lock (this)
			{
				Advance();
				return string.Format(CultureInfo.InvariantCulture, "pan {0:0.0} tilt {1:0.0} zoom {2:0.0}x focus {3} [{4}]",
					Pan, Tilt, Zoom, AutoFocus ? "auto" : Focus.ToString("0", CultureInfo.InvariantCulture), LastCommand);
			}
		}

		void Advance()
		{
			var now = Environment.TickCount64;
			var dt = (Math.Min(now, _stopAt) - _last) / 1000.0;
			if (dt > 0)
			{
				// speed 100 turns 45°/s, tilts 30°/s, doubles the zoom and sweeps the focus range in a second
				Pan = Wrap(Pan + _panSpeed * 0.45 * dt);
				Tilt = Clamp(Tilt + _tiltSpeed * 0.3 * dt, -90, 90);
				Zoom = Clamp(Zoom * Math.Pow(2, _zoomSpeed / 100 * dt), 1, 20);
				Focus = Clamp(Focus + _focusSpeed * dt, 0, 100);
			}
			if (now >= _stopAt) Halt();
			_last = now;
		}

		void Halt() { _panSpeed = _tiltSpeed = _zoomSpeed = _focusSpeed = 0; _stopAt = long.MaxValue; }
		static double Clamp(double v, double min, double max) { return Math.Max(min, Math.Min(max, v)); }
		static double Wrap(double pan) { return pan > 180 ? pan - 360 : pan < -180 ? pan + 360 : pan; }
	}
}

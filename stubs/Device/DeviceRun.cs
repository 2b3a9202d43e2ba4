// Stand-in of the Android device (see README.md): one run of the app. It loads Brirarel.dll and
// Android.dll into a fresh AssemblyLoadContext (so each run has fresh app statics), routes every
// HTTP request to the video server stand-in, and talks to the Android stand-in's Android.Host.Host.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Loader;

namespace Device
{
	public sealed class DeviceRun : IDisposable
	{
		sealed class AppLoadContext : AssemblyLoadContext
		{
			readonly string _dir;
			public AppLoadContext(string dir) : base("app run", true) { _dir = dir; }

			protected override Assembly Load(AssemblyName name)
			{
				var path = Path.Combine(_dir, name.Name + ".dll");
				return (name.Name == "Brirarel" || name.Name == "Android") && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
			}
		}

		readonly string _appDir;
		AppLoadContext _context;
		Type _host;

		/// <summary>A device for the app built into <paramref name="appDir"/> (default: beside this program).</summary>
		public DeviceRun(string appDir = null)
		{
			_appDir = Path.GetFullPath(appDir ?? AppContext.BaseDirectory);
		}

		/// <summary>Starts the app; options: --data DIR, --server HOST:PORT (default 127.0.0.1:8080),
		/// --size WxH (default 480x800), --locale xx-YY (default en-US). Returns the first screen.</summary>
		public string Start(params string[] options)
		{
			if (_host != null) throw new InvalidOperationException("already started");
			int s = Array.IndexOf(options, "--server");
			string server = s >= 0 && s + 1 < options.Length ? options[s + 1] : "127.0.0.1:8080";
			// Kept after the run ends: threads of the app may still make requests. Loopback
			// addresses (and other local names) go direct, so the host's own requests are not touched.
			WebRequest.DefaultWebProxy = new WebProxy("http://" + server) { BypassProxyOnLocal = true };
			_context = new AppLoadContext(_appDir);
			_host = _context.LoadFromAssemblyName(new AssemblyName("Android")).GetType("Android.Host.Host", true);
			var args = options.Concat(new[] { "--app", Path.Combine(_appDir, "Brirarel.dll") }).ToArray();
			return (string)Call("Launch", new object[] { args });
		}

		/// <summary>Runs one typed command and returns the screen after it.</summary>
		public string Command(string line) { return (string)Call("Command", line); }

		public string Screen() { return (string)Call("Screen"); }

		/// <summary>Polls the screen until it shows <paramref name="text"/>; false after the timeout.</summary>
		public bool WaitFor(string text, int timeoutMs) { return (bool)Call("WaitFor", text, timeoutMs); }

		/// <summary>Why the run ended (process killed, last activity closed, quit), or null while it runs.</summary>
		public string Ended { get { return (string)_host.GetProperty("Ended").GetValue(null); } }

		/// <summary>A static field or property of this run's Android stand-in, e.g.
		/// ("Android.Host.MediaOut", "Volume").</summary>
		public object HostValue(string type, string name)
		{
			if (_host == null) throw new InvalidOperationException("not started");
			var t = _host.Assembly.GetType(type, true);
			return t.GetField(name) != null ? t.GetField(name).GetValue(null) : t.GetProperty(name).GetValue(null);
		}

		/// <summary>Leaves the app (its activities are paused and destroyed) and lets the run's
		/// assemblies go.</summary>
		public void Stop()
		{
			if (_host == null) return;
			Call("Quit");
			_host = null;
			_context.Unload();
			_context = null;
		}

		public void Dispose() { Stop(); }

		object Call(string name, params object[] args)
		{
			if (_host == null) throw new InvalidOperationException("not started");
			try { return _host.GetMethod(name).Invoke(null, args); }
			catch (TargetInvocationException e) when (e.InnerException != null) { throw e.InnerException; }
		}
	}
}

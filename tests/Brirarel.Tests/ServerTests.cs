using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Common.Helpers;
using Common.PTZ;
using Common.Util;
using Localization;
using Manager;
using SkiaSharp;
using VideoServer;
using Xunit;

namespace Brirarel.Tests
{
	/// <summary>Connecting and streaming through ApplicationManager against the video server stand-in,
	/// reached at a demo address through WebRequest.DefaultWebProxy as the device routes it.</summary>
	[Collection("App")]
	public class ServerTests : IDisposable
	{
		private const string Address = "http://demo.videoserver.example:8080";
		private static readonly Guid Entrance = new Guid("3b94402f-a452-4db8-95e1-1c75ed442136");
		private static readonly Guid Yard = new Guid("85aa62d2-9194-4722-8cba-034063aaa9d9");

		private class TempLogger : Logger
		{
			public override string GetFilePath() { return Path.Combine(Path.GetTempPath(), "brirarel-server-tests-errors.txt"); }
		}

		private readonly StandInServer _server = new StandInServer();
		private readonly IWebProxy _oldProxy = WebRequest.DefaultWebProxy;

		public ServerTests()
		{
			_server.Start(0, Path.Combine(AppContext.BaseDirectory, "videoserver.xml"));
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _server.Port);
			MyLocalization.SetStrings(new MyLocalizationStringsEn());
			if (ApplicationManager.Log == null) ApplicationManager.Log = new TempLogger();
		}

		public void Dispose()
		{
			lock (ApplicationManager.LockObj)
			{
				foreach (var cam in ApplicationManager.ActiveCameras) cam.StopReceivingFrames();
				ApplicationManager.ActiveCameras.Clear();
				ApplicationManager.Servers.Clear();
			}
			WebRequest.DefaultWebProxy = _oldProxy;
			_server.Stop();
		}

		private static Server Connect(string address, string password)
		{
			var server = new Server { Address = address, UserName = "root", Password = password, FindServ = Guid.NewGuid() };
			ApplicationManager.Servers.Clear();
			ApplicationManager.Servers.Add(server);
			ApplicationManager.ServerConfigReq(server, "test 4.4.2");
			return server;
		}

		private static T WaitFor<T>(Func<T> get, int timeoutMs = 10000) where T : class
		{
			var clock = Stopwatch.StartNew();
			for (T value; clock.ElapsedMilliseconds < timeoutMs; Thread.Sleep(20))
				if ((value = get()) != null) return value;
			throw new TimeoutException();
		}

		private static byte[] Bytes(ByteDataChunk chunk)
		{
			var res = new byte[chunk.Length];
			Buffer.BlockCopy(chunk.Buffer, chunk.BeginOffset, res, 0, chunk.Length);
			return res;
		}

		[Fact]
		public void ConfigRequestLoadsCamerasOrRefusesAWrongPassword()
		{
			var server = Connect(Address, "");
			Assert.Equal(ServerStat.On, server.Stat);
			Assert.Equal(new[] { "Entrance", "Yard", "Hall" }, server.ActiveChannels.Select(c => c.Name)); // Storage is disabled
			var yard = server.ActiveChannels[1];
			Assert.True(yard.IsPtzOn && server.CanPtz && server.CanReceiveSound);
			Assert.Equal(VideoStreamFormat.H264, yard.MainStreamFormat);
			Assert.Equal(RotationMode.By180Degree, server.ActiveChannels[2].MainStreamRotationMode);
			Assert.False(server.ActiveChannels[2].AllowedArchive);
			Assert.Equal("demo.videoserver.example:8080", server.ServersAddressDict[yard.AttachedToServer]);
			Assert.Same(yard, ApplicationManager.GetCameraInfo(Yard));

			var refused = Connect(Address, "wrong");
			Assert.True(refused.IsActive);
			Assert.Equal(ServerStat.Off, refused.Stat);
			Assert.Equal(MyLocalization.Strings.AuthenticationError, refused.Error);
			Assert.Empty(refused.ActiveChannels);

			_server.Stop();
			var unreachable = Connect(Address, "");
			Assert.False(unreachable.IsActive);
			Assert.Equal(ServerStat.Off, unreachable.Stat);
		}

		[Fact]
		public void MobileStreamGivesJpegFramesOfTheAskedSize()
		{
			Connect(Address, "");
			var cam = ApplicationManager.StartCamera(Entrance, new Size(240, 320), StreamType.Mobile, VideoMode.MultiPictureRT);
			var frame = WaitFor(() => cam.GetRawFrame(100));
			Assert.Equal("image/jpeg", frame.ContentType);
			var info = SKBitmap.DecodeBounds(Bytes(frame.Data));
			Assert.Equal(new Size(320, 240), new Size(info.Width, info.Height));
			Assert.InRange((DateTime.UtcNow - frame.TimeStamp).TotalSeconds, -5, 5);
		}

		[Fact]
		public void VideoStreamKeyFrameSpsGivesTheCameraResolution()
		{
			Connect(Address, "");
			var cam = ApplicationManager.StartCamera(Yard, new Size(480, 800), StreamType.Main, VideoMode.FullScreenRT);
			var frame = (H264Frame)WaitFor(() => cam.GetRawFrame(100));
			Assert.Equal("video, h264, i-frame", frame.ContentType);
			Assert.Equal(new[] { NalUnitType.Sps, NalUnitType.Pps, NalUnitType.Text, NalUnitType.Frame }, frame.NalUnits.Select(u => u.Type));
			Assert.Equal(new Size(1920, 1080), H264Helper.GetSizeFromSps(Bytes(frame.NalUnits[0].DataChank)));
			Assert.Equal("video, h264, p-frame", WaitFor(() => cam.GetRawFrame(100)).ContentType);
		}

		[Fact]
		public void ArchiveFramesStepBackFromStartTimeAndTheRecordingEnds()
		{
			Connect(Address, "");
			var start = new DateTime(2015, 12, 25, 13, 45, 12, DateTimeKind.Utc);
			ApplicationManager.SetCameraFullscreenId(Entrance);
			var cam = ApplicationManager.StartArchiveCamera(Entrance, start.ToString("dd.MM.yyyy H:mm:ss", CultureInfo.InvariantCulture), false, 20, new Size(320, 240), StreamType.Mobile);
			var ended = new ManualResetEventSlim();
			cam.ArchiveEnded += ended.Set;

			Assert.Equal(start, WaitFor(() => cam.GetRawFrame(100)).TimeStamp);
			Assert.Equal(start.AddSeconds(-20.0 / ApplicationManager.Fps), WaitFor(() => cam.GetRawFrame(100)).TimeStamp);
			Assert.True(ended.Wait(10000)); // 60 s of recording at speed 20
		}

		[Fact]
		public void PtzRequesterGetsCapabilitiesAndPresetsAndMovesTheCamera()
		{
			Connect(Address, "");
			ApplicationManager.GetCapabilitiesOfAllPtzCameras();
			var ptz = WaitFor(() => ApplicationManager.GetPtzRequester(Yard));
			Assert.Equal(new[] { "Gate", "Parking" }, WaitFor(() => ptz.Presets));
			Assert.True(ptz.PtzCapabilities.MoveToSupports && ptz.PtzCapabilities.ContiniousZoomSupports);
			Assert.Equal(PanTiltDirection.Any, ptz.PtzCapabilities.SupportedContiniousMoveDirections);

			var state = _server.Config.Find(Yard.ToString()).State;
			ptz.StartMove(50, 0);
			WaitFor(() => state.Describe() != null && state.Pan > 1 ? state : null); // Describe moves the state on to now
			ptz.Stop();
			WaitFor(() => state.LastCommand == "stop" ? state : null);
			ptz.GoToPreset(1);
			WaitFor(() => state.Pan == 75 && state.Zoom == 4 ? state : null);
		}
	}
}

/*
 * Exercises the app's core classes directly, without the device: the multipart parser, the SPS
 * size reader, the frame buffer's pacing and I-frame skipping, the servers tab's configuration
 * request against a one-shot loopback listener, mu-law decoding, stream query strings and default
 * views. The helpers build inputs by hand: Bytes joins ASCII text and raw bytes, U and Ue write
 * fixed-width and Exp-Golomb bit strings that Nal packs into a NAL unit, Frame makes numbered
 * frames and Drain polls a FrameBuffer. Two tests install the English strings first, and
 * ConfigurationRefusals compares the server's error text with them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Helpers;
using Common.Parsers;
using Common.Util;
using g711audio;
using Manager;
using Xunit;

namespace Brirarel.Tests
{
	/// <summary>The rules the streaming jobs rest on, through the first commit's classes.</summary>
	public class CoreTests
	{
		/// <summary>A stream that hands out at most a few bytes a read, so header lines split.</summary>
		private class TrickleStream : MemoryStream
		{
			public TrickleStream(byte[] data) : base(data) { }
			/// <summary>
			/// Capping every read at 3 bytes makes boundaries, header lines and payloads arrive in
			/// pieces, so the parser passes only if it keeps reading until each part is whole.
			/// </summary>
			public override int Read(byte[] buffer, int offset, int count)
			{
				return base.Read(buffer, offset, Math.Min(count, 3));
			}
		}

		/// <summary>
		/// Each part must be a byte[] or a string, and strings are taken as ASCII; any other type
		/// fails the cast.
		/// </summary>
		private static byte[] Bytes(params object[] parts)
		{
			var all = new List<byte>();
			foreach (var part in parts)
				all.AddRange(part as byte[] ?? Encoding.ASCII.GetBytes((string)part));
			return all.ToArray();
		}

		[Fact]
		public void MainParserReadsPartsSplitAcrossReads()
		{
			// These 19 bytes match the first part's Content-Length header.
			var h264 = new byte[] { 0, 0, 0, 1, 0x67, 1, 2, 0, 0, 0, 1, 0x68, 3, 0, 0, 0, 1, 0x65, 9 };
			var stream = new TrickleStream(Bytes(
				"--myboundary\r\nContent-Type: video, h264, i-frame\r\nContent-Length: 19\r\nTimestamp: 25.12.2015 13:45:12\r\n\r\n", h264,
				"\r\n--myboundary\r\nContent-Type: image/jpeg\r\nDataLen: 4\r\nBinaryTimestamp: 5247552497547387904\r\n\r\n", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 },
				"\r\n--myboundary\r\nContent-Type: text/html\r\nContent-Length: 3\r\n\r\nend"));
			// The three parts are an H.264 frame with a text timestamp, a JPEG-typed part sized by
			// DataLen with a binary timestamp, and a text/html part.
			var parser = new MainParser(stream);

			Assert.Equal(h264, parser.GetNextData());
			Assert.Equal("video, h264, i-frame", parser.ContentType);
			Assert.Equal("25.12.2015 13:45:12", parser.FrameTimeStamp);
			Assert.False(parser.EndArchive);

			Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, parser.GetNextData());
			Assert.Equal("image/jpeg", parser.ContentType);
			Assert.Equal(new DateTime(2015, 12, 25, 13, 45, 12, DateTimeKind.Utc), DateTime.FromBinary(long.Parse(parser.BinaryFrameTimestamp)));

			// The text/html part comes back as data but sets EndArchive, and after it the parser
			// returns null.
			Assert.Equal("end", Encoding.ASCII.GetString(parser.GetNextData()));
			Assert.True(parser.EndArchive);
			Assert.Null(parser.GetNextData());
		}

		/// <summary>
		/// Fixed-width binary, left-padded with zeros: U(77, 8) gives "01001101".
		/// </summary>
		private static string U(int value, int bits)
		{
			return Convert.ToString(value, 2).PadLeft(bits, '0');
		}

		/// <summary>
		/// Unsigned Exp-Golomb code, value+1 in binary after one zero for each bit past the first:
		/// Ue(0) is "1" and Ue(2) is "011".
		/// </summary>
		private static string Ue(int value)
		{
			var code = Convert.ToString(value + 1, 2);
			return new string('0', code.Length - 1) + code;
		}

		/// <summary>A NAL unit with its 4-byte start code from its bits, with the stop bit and padding.</summary>
		private static byte[] Nal(string bits)
		{
			// The stop bit goes on before padding, so a 13-bit string becomes 14 bits and then 16,
			// which is two bytes after the 4-byte start code.
			bits += "1";
			bits = bits.PadRight((bits.Length + 7) / 8 * 8, '0');
			return new byte[] { 0, 0, 0, 1 }.Concat(Enumerable.Range(0, bits.Length / 8).Select(i => Convert.ToByte(bits.Substring(i * 8, 8), 2))).ToArray();
		}

		[Fact]
		public void SpsSizeOfInterlacedAndHigh444Streams()
		{
			// Main profile 1080i: 34 map units of field pairs, cropped by 2 units of 4 lines.
			var interlaced = Nal(U(0x67, 8) + U(77, 8) + U(0, 8) + U(40, 8) + Ue(0) + Ue(0) + Ue(0) + Ue(0) + Ue(1) + "0" +
				Ue(119) + Ue(33) + "011" + "1" + Ue(0) + Ue(0) + Ue(0) + Ue(2) + "0");
			// Width is (119+1) macroblocks of 16, which gives 1920. Height is 33+1 = 34 map units,
			// doubled because frame_mbs_only_flag is 0, so 68 macroblocks or 1088 lines, and the
			// bottom crop of 2 units of 4 lines leaves 1080.
			Assert.Equal(new Size(1920, 1080), H264Helper.GetSizeFromSps(interlaced));

			// High 4:4:4 Predictive 720p with a scaling matrix: twelve list flags.
			var high444 = Nal(U(0x67, 8) + U(244, 8) + U(0, 8) + U(31, 8) + Ue(0) + Ue(3) + "0" + Ue(0) + Ue(0) + "0" + "1" +
				new string('0', 12) + Ue(0) + Ue(0) + Ue(0) + Ue(1) + "0" + Ue(79) + Ue(44) + "1" + "1" + "0" + "0");
			// Width is (79+1)*16 = 1280 and height is (44+1)*16 = 720, with frame_mbs_only_flag 1
			// and no cropping. The reader has to skip the twelve zero list flags for the later
			// fields to line up.
			Assert.Equal(new Size(1280, 720), H264Helper.GetSizeFromSps(high444));
		}

		/// <summary>
		/// Byte 5 carries n, which lets tests tell frames apart after they pass through the buffer.
		/// The header byte before it follows the type string.
		/// </summary>
		private static RawFrame Frame(string type, int n)
		{
			return new RawFrame(new ByteDataChunk(new byte[] { 0, 0, 0, 1, (byte)(type.Contains("i-frame") ? 0x65 : 0x41), (byte)n }), type, DateTime.UtcNow, DateTime.UtcNow);
		}

		/// <summary>
		/// Polls in 50 ms waits and skips null results. Elapsed time is checked only before each
		/// wait, so the loop can run one wait past the timeout.
		/// </summary>
		private static List<RawFrame> Drain(FrameBuffer buffer, int expected, int timeoutMs)
		{
			var frames = new List<RawFrame>();
			var watch = Stopwatch.StartNew();
			while (frames.Count < expected && watch.ElapsedMilliseconds < timeoutMs)
			{
				var frame = buffer.DequeueFrame(50);
				if (frame != null) frames.Add(frame);
			}
			return frames;
		}

		[Fact]
		public void FrameBufferPacesFramesInsteadOfReleasingThemAtOnce()
		{
			var buffer = new FrameBuffer(1000, VideoStreamFormat.H264);
			for (var i = 0; i < 10; i++) buffer.Add(Frame("video, h264, p-frame", i));

			Thread.Sleep(100);
			Assert.InRange(Drain(buffer, 10, 0).Count, 0, 5);
			// Within 5 s at least half of the ten queued frames must come out.
			var frames = Drain(buffer, 10, 5000);
			buffer.Stop();
			Assert.InRange(frames.Count, 5, 10);
		}

		[Fact]
		public void FrameBufferSkipsBacklogToTheNextIFrame()
		{
			var buffer = new FrameBuffer(1, VideoStreamFormat.H264);
			buffer.Add(Frame("video, h264, i-frame", 0));
			// In batches, so the pacing queue (100 frames) never drops any of the backlog.
			for (var i = 1; i <= 101; i++)
			{
				buffer.Add(Frame("video, h264, p-frame", i));
				if (i % 20 == 0) Thread.Sleep(500);
			}
			Thread.Sleep(1500);

			// The skipped backlog started with I-frame 0, so that frame is the first one handed
			// out.
			var first = buffer.DequeueFrame(100);
			Assert.Equal(0, first.Data[5]);
			// A P-frame followed by an I-frame: only the I-frame (201) may come out, so Single
			// fails if 200 is delivered as well.
			buffer.Add(Frame("video, h264, p-frame", 200));
			buffer.Add(Frame("video, h264, i-frame", 201));
			var next = Drain(buffer, 1, 3000);
			buffer.Stop();
			Assert.Equal(201, next.Single().Data[5]);
		}

		/// <summary>Connects as the servers tab does, to a loopback listener that answers the one
		/// request with the status line and body given; returns the server's error text.</summary>
		private static string ConfigurationRefusal(string status, string body)
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// The listener accepts one client, reads its request head up to the blank line (or the
			// end of the stream) and then writes the fixed reply with Connection: close.
			var answered = Task.Run(() =>
			{
				using (var client = listener.AcceptTcpClient())
				{
					var stream = client.GetStream();
					var head = new StringBuilder();
					for (int b; !head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0; ) head.Append((char)b);
					var reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
					stream.Write(reply, 0, reply.Length);
				}
			});
			// The empty password and the version text are enough here, because the listener
			// ignores the request.
			var server = new Server { Address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port, UserName = "root", Password = "" };
			ApplicationManager.ServerConfigReq(server, "test 4.4.2");
			// Waiting on the task also rethrows any failure from the listener side.
			answered.Wait();
			listener.Stop();
			// A refusal leaves the server active but with the Off status, and the reason is in
			// Error.
			Assert.True(server.IsActive);
			Assert.Equal(ServerStat.Off, server.Stat);
			return server.Error;
		}

		[Fact]
		public void ConfigurationRefusalsLeaveTheServerOffWithTheirReason()
		{
			var en = new Localization.MyLocalizationStringsEn();
			Localization.MyLocalization.SetStrings(en);
			// A 403 answer gives the AccessDenied string.
			Assert.Equal(en.AccessDenied, ConfigurationRefusal("403 Forbidden", ""));
			// A 200 answer whose Configuration element has no Server or Camera children gives
			// ServerNotConfigured.
			Assert.Equal(en.ServerNotConfigured, ConfigurationRefusal("200 OK", "<Configuration version=\"1.12.0\" />"));
		}

		[Fact]
		public void MuLawDecodesToLittleEndianPcm()
		{
			byte[] pcm;
			// Three input bytes become six output bytes, two per sample with the low byte first.
			MuLawDecoder.MuLawDecode(new ByteDataChunk(new byte[] { 0xFF, 0x00, 0x80 }), out pcm);
			Assert.Equal(new byte[] { 0, 0, 0x84, 0x82, 0x7C, 0x7D }, pcm);
		}

		[Fact]
		public void QueryStringsFollowModeAndStreamType()
		{
			var server = new ConnectionParams("http://host:8080", "root", "pw");
			var id = Guid.NewGuid();
			var live = new ChannelConnectionParams(server, id, new Size(240, 320), StreamType.Mobile, VideoStreamFormat.MJPEG, VideoMode.FullScreenRT, true, 10);
			// The Size of 240x320 is asked for as resolutionX=320 and resolutionY=240. The
			// full-screen live mode with sound adds fullscreen=on and the g711u sound format.
			Assert.Equal("http://host:8080/mobile?channelid=" + id + "&login=root&password=pw&resolutionX=320&resolutionY=240&fps=10&fullscreen=on&sound=on&soundformat=g711u", live.GetQueryString());

			var grid = new ChannelConnectionParams(server, id, new Size(320, 240), StreamType.Alternative, VideoStreamFormat.H264, VideoMode.MultiPictureRT, true, 4);
			// In the grid mode with an H.264 alternative stream, the query carries no resolution,
			// fps or sound, only streamtype.
			Assert.Equal("http://host:8080/video?channelid=" + id + "&login=root&password=pw&streamtype=alternative", grid.GetQueryString());

			var special = new ChannelConnectionParams(new ConnectionParams("http://host:8080", "op er", "s&e #1+"), id, new Size(320, 240), StreamType.Main, VideoStreamFormat.H264, VideoMode.MultiPictureRT, false, 4);
			// The login and password are percent-encoded: a space becomes %20, & becomes %26, #
			// becomes %23 and + becomes %2B.
			Assert.Equal("http://host:8080/video?channelid=" + id + "&login=op%20er&password=s%26e%20%231%2B", special.GetQueryString());

			var archive = new ArchiveChannelConnectionParams(server, id, new Size(320, 240), StreamType.Main, VideoStreamFormat.H264, VideoMode.Archive, true, 10, "25.12.2015 13:45:12", 0.5f, false);
			// In archive mode, mode, startTime and speed come before channelid. startTime stays
			// unencoded, and isForward is written in .NET's bool form, "False". The query has no
			// sound parameter even though sound is true.
			Assert.Equal("http://host:8080/video?mode=archive&startTime=25.12.2015 13:45:12&speed=0.5&channelid=" + id + "&login=root&password=pw&resolutionX=320&resolutionY=240&fps=10&isForward=False", archive.GetQueryString());
		}

		[Fact]
		public void DefaultViewsTakeTheFirstCamerasInOrder()
		{
			Localization.MyLocalization.SetStrings(new Localization.MyLocalizationStringsEn());
			var server = new Server();
			for (var i = 0; i < 3; i++) server.AddActiveChannel(new Camera(Guid.NewGuid()));

			// With true, the three cameras fill views of 1, 4 and 2 slots in order, and the
			// four-slot view holds all three.
			server.CreateDefaultViews(true);
			Assert.Equal(new[] { Greed.One, Greed.Four, Greed.Two }, server.Views.Select(v => v.GreedView));
			Assert.Equal(new[] { 1, 3, 2 }, server.Views.Select(v => v.Dict.Count));
			// The four-slot view lists the cameras in order, so its key 2 is the third camera.
			Assert.Equal(server.ActiveChannels[2].Id, server.Views[1].Dict[2]);

			server.CreateDefaultViews(false);
			// With false the grid types change to 6, 8 and 15.
			Assert.Equal(new[] { Greed.Six, Greed.Eight, Greed.Fifteen }, server.Views.Select(v => v.GreedView));
		}
	}
}

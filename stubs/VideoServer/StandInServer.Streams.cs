// Stand-in of the video server's camera streams: /mobile (MJPEG made at the asked size) and
// /video (the camera's H.264 or MJPEG main/alternative stream), live or archive, with µ-law 8 kHz
// sound parts, framed as multipart parts with Content-Type, Content-Length and BinaryTimestamp.
// Frames are drawn (JPEG) or described (an H.264 SEI text) with the camera's name, the time, the
// frame number and the PTZ state; H.264 slices are headers only, not decodable pictures.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using SkiaSharp;

namespace VideoServer
{
	public partial class StandInServer
	{
		/// <summary>One connection's thread: writes frames paced by fps until the client closes, the server stops or the recording ends.</summary>
		void ServeStream(Request req, Stream s, CameraConfig cam)
		{
			var archive = req["mode"] == "archive";
			if (archive && !(cam.Archiving && cam.AllowedArchive)) { Reply(s, 403, "no access to the archive"); return; }
			var alternative = req["streamtype"] == "alternative";
			var source = alternative ? cam.Alternative : cam.Main;
			var mjpeg = req.Path == "/mobile" || source.Format != "H264";
			var size = req.Path == "/mobile"
				? new Size(Math.Clamp((int)req.Number("resolutionX", source.Size.Width), 16, 4096), Math.Clamp((int)req.Number("resolutionY", source.Size.Height), 16, 4096))
				: source.Size;
			var fps = Math.Clamp((int)req.Number("fps", 10), 1, 30);
			var sound = req["sound"] == "on" && req["soundformat"] == "g711u" && cam.Sound && Config.Sound;
			var speed = archive ? req.Number("speed", 1) : 1;
			var forward = !"false".Equals(req["isForward"], StringComparison.OrdinalIgnoreCase);
			var start = archive ? ParseStartTime(req["startTime"]) : DateTime.UtcNow;
			if (start == null || speed <= 0) { Reply(s, 400, "bad startTime or speed"); return; }

			WriteHead(s, 200, "multipart/x-mixed-replace; boundary=myboundary", -1);
			var clock = Stopwatch.StartNew();
			for (var n = 0; !_stopped; n++)
			{
				var recorded = n * speed / fps;
				if (archive && recorded > cam.ArchiveSeconds)
				{
					WritePart(s, "text/html", null, Encoding.ASCII.GetBytes("end"));
					return;
				}
				var stamp = archive ? start.Value.AddSeconds(forward ? recorded : -recorded) : DateTime.UtcNow;
				var lines = new[] { cam.Name + (archive ? " archive x" + speed.ToString(CultureInfo.InvariantCulture) + (forward ? "" : " back") : ""),
					stamp.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC", "frame " + n, cam.State.Describe() };
				if (mjpeg) WritePart(s, "image/jpeg", stamp, DrawJpeg(size, lines, cam));
				else WritePart(s, n % fps == 0 ? "video, h264, i-frame" : "video, h264, p-frame", stamp, H264.Frame(size, n % fps, string.Join(" | ", lines)));
				if (sound) WritePart(s, "audio, g711u", stamp, Tone(8000 / fps, (long)n * (8000 / fps)));
				s.Flush();
				var wait = (long)((n + 1) * 1000.0 / fps) - clock.ElapsedMilliseconds;
				if (wait > 0) Thread.Sleep((int)wait);
			}
		}

		static void WritePart(Stream s, string type, DateTime? stamp, byte[] body)
		{
			var head = "--myboundary\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length +
				(stamp == null ? "" : "\r\nBinaryTimestamp: " + DateTime.SpecifyKind(stamp.Value, DateTimeKind.Utc).ToBinary()) + "\r\n\r\n";
			var bytes = Encoding.ASCII.GetBytes(head);
			s.Write(bytes, 0, bytes.Length);
			s.Write(body, 0, body.Length);
			s.Write(new byte[] { 13, 10 }, 0, 2);
		}

		/// <summary>The client writes "dd.MM.yyyy H:mm:ss" with its culture's time separator: read the six numbers.</summary>
		static DateTime? ParseStartTime(string text)
		{
			var m = Regex.Matches(text ?? "", @"\d+");
			if (m.Count != 6) return null;
			var v = new int[6];
			for (var i = 0; i < 6; i++) v[i] = int.Parse(m[i].Value);
			try { return new DateTime(v[2], v[1], v[0], v[3], v[4], v[5], DateTimeKind.Utc); }
			catch (ArgumentOutOfRangeException) { return null; }
		}

		static SKTypeface _typeface;

		static byte[] DrawJpeg(Size size, string[] lines, CameraConfig cam)
		{
			if (_typeface == null) _typeface = SKFontManager.Default.MatchFamily("DejaVu Sans") ?? SKTypeface.Default;
			using (var bmp = new SKBitmap(size.Width, size.Height))
			using (var canvas = new SKCanvas(bmp))
			using (var paint = new SKPaint { Color = SKColors.White, IsAntialias = true, StrokeWidth = Math.Max(1, size.Height / 120f) })
			using (var font = new SKFont(_typeface, Math.Max(8, Math.Min(size.Height / 14f, size.Width / 30f))))
			{
				var hash = cam.Id.GetHashCode();
				canvas.Clear(new SKColor((byte)(40 + (hash & 0x7F)), (byte)(40 + ((hash >> 8) & 0x7F)), (byte)(40 + ((hash >> 16) & 0x7F))));
				// a mark for the scene's centre, where pan, tilt and zoom put it in the picture
				var st = cam.State;
				float x, y, r;
				lock (st)
				{
					x = (float)(size.Width * (0.5 - st.Pan / 60 * st.Zoom));
					y = (float)(size.Height * (0.5 - st.Tilt / 45 * st.Zoom));
					r = (float)(Math.Min(size.Width, size.Height) / 10.0 * st.Zoom);
				}
				canvas.DrawLine(x - r, y, x + r, y, paint);
				canvas.DrawLine(x, y - r, x, y + r, paint);
				for (var i = 0; i < lines.Length; i++)
					canvas.DrawText(lines[i], 4, (i + 1) * font.Size * 1.2f, SKTextAlign.Left, font, paint);
				using (var image = SKImage.FromBitmap(bmp))
				using (var data = image.Encode(SKEncodedImageFormat.Jpeg, 80))
					return data.ToArray();
			}
		}

		/// <summary>440 Hz tone, G.711 µ-law, 8000 samples/s, from sample number 'first'.</summary>
		static byte[] Tone(int count, long first)
		{
			var res = new byte[count];
			for (var i = 0; i < count; i++)
			{
				var pcm = (int)(8000 * Math.Sin(2 * Math.PI * 440 * (first + i) / 8000.0));
				var sign = pcm < 0 ? 0x80 : 0;
				var v = Math.Min(Math.Abs(pcm), 32635) + 0x84;
				var exp = 7;
				for (var mask = 0x4000; (v & mask) == 0 && exp > 0; mask >>= 1) exp--;
				res[i] = (byte)~(sign | (exp << 4) | ((v >> (exp + 3)) & 0x0F));
			}
			return res;
		}

		/// <summary>H.264 Annex-B access units with 4-byte start codes: SPS (the frame size), PPS, SEI text, IDR or P slice headers.</summary>
		static class H264
		{
			public static byte[] Frame(Size size, int numberInGop, string text)
			{
				var key = numberInGop == 0;
				var ms = new MemoryStream();
				if (key) { Nal(ms, 0x67, Sps(size)); Nal(ms, 0x68, Pps()); }
				Nal(ms, 0x06, Sei(text));
				var slice = new BitWriter();
				slice.Ue(0); slice.Ue(key ? 7 : 5); slice.Ue(0); // first_mb_in_slice, slice_type I/P (all slices), pps id
				slice.Bits(numberInGop % 16, 4); // frame_num (log2_max_frame_num = 4)
				if (key) slice.Ue(0); // idr_pic_id
				else { slice.Bit(0); slice.Bit(0); } // num_ref_idx_active_override, ref_pic_list_modification
				if (key) { slice.Bit(0); slice.Bit(0); } else slice.Bit(0); // dec_ref_pic_marking
				slice.Ue(0); slice.Ue(1); // slice_qp_delta 0, deblocking disabled
				Nal(ms, (byte)(key ? 0x65 : 0x41), slice.Rbsp());
				return ms.ToArray();
			}

			static byte[] Sps(Size size)
			{
				int w = size.Width & ~1, h = size.Height & ~1, mbW = (w + 15) / 16, mbH = (h + 15) / 16;
				var b = new BitWriter();
				b.Bits(66, 8); b.Bits(0xC0, 8); b.Bits(40, 8); // baseline, constraint_set0/1, level 4.0
				b.Ue(0); b.Ue(0); b.Ue(2); b.Ue(1); b.Bit(0); // sps id, log2_max_frame_num-4, poc type 2, 1 ref frame, no gaps
				b.Ue(mbW - 1); b.Ue(mbH - 1); b.Bit(1); b.Bit(1); // size in macroblocks, frame_mbs_only, direct_8x8
				var crop = mbW * 16 != w || mbH * 16 != h;
				b.Bit(crop ? 1 : 0);
				if (crop) { b.Ue(0); b.Ue((mbW * 16 - w) / 2); b.Ue(0); b.Ue((mbH * 16 - h) / 2); }
				b.Bit(0); // no VUI
				return b.Rbsp();
			}

			static byte[] Pps()
			{
				var b = new BitWriter();
				b.Ue(0); b.Ue(0); b.Bit(0); b.Bit(0); b.Ue(0); b.Ue(0); b.Ue(0); b.Bit(0); b.Bits(0, 2);
				b.Ue(0); b.Ue(0); b.Ue(0); b.Bit(1); b.Bit(0); b.Bit(0);
				return b.Rbsp();
			}

			static byte[] Sei(string text)
			{
				var payload = new List<byte>(Guid.Parse("5e1f2a3b-0c4d-4e5f-8a9b-0c1d2e3f4a5b").ToByteArray());
				payload.AddRange(Encoding.ASCII.GetBytes(text));
				var res = new List<byte> { 5 }; // user_data_unregistered
				for (var n = payload.Count; ; n -= 255) { res.Add((byte)Math.Min(n, 255)); if (n < 255) break; }
				res.AddRange(payload);
				res.Add(0x80);
				return res.ToArray();
			}

			/// <summary>Start code, header byte, payload with emulation prevention bytes.</summary>
			static void Nal(Stream s, byte header, byte[] rbsp)
			{
				s.Write(new byte[] { 0, 0, 0, 1, header }, 0, 5);
				var zeros = 0;
				foreach (var b in rbsp)
				{
					if (zeros >= 2 && b <= 3) { s.WriteByte(3); zeros = 0; }
					s.WriteByte(b);
					zeros = b == 0 ? zeros + 1 : 0;
				}
			}
		}

		class BitWriter
		{
			readonly List<byte> _bytes = new List<byte>();
			int _cur, _count;

			public void Bit(int v) { _cur = (_cur << 1) | (v & 1); if (++_count == 8) { _bytes.Add((byte)_cur); _cur = 0; _count = 0; } }
			public void Bits(int v, int n) { for (var i = n - 1; i >= 0; i--) Bit(v >> i); }
			public void Ue(int v) { var x = v + 1; var len = 0; while ((x >> len) > 1) len++; Bits(0, len); Bits(x, len + 1); }
			public byte[] Rbsp() { Bit(1); while (_count != 0) Bit(0); return _bytes.ToArray(); }
		}
	}
}

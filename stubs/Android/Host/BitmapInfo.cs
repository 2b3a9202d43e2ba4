// Host side of the Android stand-in's graphics and media (see README.md): what the screen printer
// and tests read of bitmaps, surfaces and sound.
using System.IO;
using Android.Graphics;

namespace Android.Host
{
	public static partial class BitmapInfo
	{
		/// <summary>"bitmap 320x240 #a1b2": size and a 16-bit checksum of the pixels.</summary>
		public static string Describe(Bitmap bitmap)
		{
			if (bitmap == null) return "no bitmap";
			lock (bitmap)
			{
				var sk = bitmap.SK;
				if (sk == null) return string.Format("bitmap {0}x{1} recycled", bitmap.Width, bitmap.Height);
				uint h = 2166136261;
				foreach (byte b in sk.GetPixelSpan())
					h = (h ^ b) * 16777619;
				return string.Format("bitmap {0}x{1} #{2:x4}", bitmap.Width, bitmap.Height, (h ^ (h >> 16)) & 0xFFFF);
			}
		}

		/// <summary>What a view shows of these: an ImageView's bitmap ("bitmap 320x240 #a1b2"), its
		/// animation ("animation 4 frames running"), a SurfaceView's surface; null for other views.</summary>
		public static string Describe(Android.Views.View view)
		{
			var d = (view as Android.Widget.ImageView)?.Drawable;
			if (d is Android.Graphics.Drawables.BitmapDrawable b)
				return Describe(b.Bitmap);
			if (d is Android.Graphics.Drawables.AnimationDrawable a)
				return string.Format("animation {0} frames{1}", a.NumberOfFrames, a.IsRunning ? " running" : "");
			if (view is Android.Views.SurfaceView s)
				return s.Holder.Surface == null ? "surface none" : Describe(s.Holder.Surface);
			return null;
		}

		/// <summary>"surface 1280x720 frames 37": the video size a decoder was configured with and
		/// the frames rendered on the surface.</summary>
		public static string Describe(Android.Views.Surface surface)
		{
			if (surface == null) return "no surface";
			return string.Format("surface {0}x{1} frames {2}", surface.VideoWidth, surface.VideoHeight, surface.RenderedFrames);
		}
	}

	public static partial class MediaOut
	{
		static readonly object _lock = new object();

		/// <summary>The last volume set on an AudioTrack (the louder channel), 1 until set.</summary>
		public static float Volume = 1;

		public static string WavPath { get { return System.IO.Path.Combine(Platform.DataDir, "audiotrack.wav"); } }

		internal static void AppendWav(byte[] data, int offset, int count, int sampleRate, int channels)
		{
			lock (_lock)
			{
				Directory.CreateDirectory(Platform.DataDir);
				using (var f = new FileStream(WavPath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
				using (var w = new BinaryWriter(f))
				{
					if (f.Length < 44)
					{
						f.SetLength(0);
						w.Write("RIFF".ToCharArray()); w.Write(36); w.Write("WAVEfmt ".ToCharArray());
						w.Write(16); w.Write((short)1); w.Write((short)channels); w.Write(sampleRate);
						w.Write(sampleRate * channels * 2); w.Write((short)(channels * 2)); w.Write((short)16);
						w.Write("data".ToCharArray()); w.Write(0);
					}
					f.Seek(0, SeekOrigin.End);
					w.Write(data, offset, count);
					long dataLen = f.Length - 44;
					f.Seek(4, SeekOrigin.Begin); w.Write((int)(dataLen + 36));
					f.Seek(40, SeekOrigin.Begin); w.Write((int)dataLen);
				}
			}
		}
	}
}

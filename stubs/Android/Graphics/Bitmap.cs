// Stand-in of Android.Graphics.Bitmap on SkiaSharp (part of the Android stand-in, see README.md).
// Dispose frees the pixels at once only when no BitmapDrawable shows the bitmap (a view keeps
// showing a disposed bitmap, as on Android); Recycle always frees them.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
	public sealed partial class Bitmap : Java.Lang.Object
	{
		SKBitmap _sk;
		long _pressure;
		internal int Holders;
		readonly int _width, _height;

		internal Bitmap(SKBitmap sk)
		{
			_sk = sk;
			_width = sk.Width;
			_height = sk.Height;
			_pressure = Math.Max(1L, (long)sk.ByteCount);
			GC.AddMemoryPressure(_pressure);
		}

		~Bitmap() { Free(false); }

		/// <summary>The pixels, or null once recycled. Callers lock the bitmap while they use them.</summary>
		internal SKBitmap SK { get { return _sk; } }

		public int Width { get { return _width; } }
		public int Height { get { return _height; } }
		public bool IsRecycled { get { return _sk == null; } }

		public void Recycle() { Free(true); }

		protected override void Dispose(bool disposing)
		{
			if (disposing && Holders == 0)
				Free(true);
		}

		void Free(bool disposing)
		{
			lock (this)
			{
				if (_pressure > 0) GC.RemoveMemoryPressure(_pressure);
				_pressure = 0;
				if (disposing && _sk != null) _sk.Dispose();
				_sk = null;
			}
		}

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			if (width <= 0 || height <= 0)
				throw new ArgumentException("width and height must be > 0");
			// The config argument is ignored here: this stub always makes 8-bit RGBA premultiplied
			// pixels, while Android builds the bitmap in the config it is given.
			var sk = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
			sk.Erase(SKColors.Transparent);
			return new Bitmap(sk);
		}

		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
		{
			if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
				throw new ArgumentException("x + width must be <= bitmap.width() and y + height <= bitmap.height()");
			lock (source)
			{
				using (var sub = new SKBitmap())
				{
					source.Live().ExtractSubset(sub, SKRectI.Create(x, y, width, height));
					// This stub always returns a new copy, while Android may return the source
					// bitmap itself when the subset covers all of it.
					return new Bitmap(sub.Copy());
				}
			}
		}

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			lock (this)
			{
				using (var data = Live().Encode(format.Format, quality))
				{
					if (data == null) return false;
					data.SaveTo(stream);
				}
				return true;
			}
		}

		internal SKBitmap Live()
		{
			if (_sk == null)
				throw new InvalidOperationException("Can't use a recycled bitmap");
			return _sk;
		}

		public sealed partial class Config : Java.Lang.Object
		{
			public static readonly Config Argb8888 = new Config();
		}

		public sealed partial class CompressFormat : Java.Lang.Object
		{
			internal SKEncodedImageFormat Format;
			public static readonly CompressFormat Jpeg = new CompressFormat { Format = SKEncodedImageFormat.Jpeg };
		}
	}
}

// Stand-in of Android.Graphics.BitmapFactory on SkiaSharp (part of the Android stand-in, see
// README.md): real JPEG/PNG decoding, InJustDecodeBounds and InSampleSize (rounded down to a power
// of two, as Android's decoder does).
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
	public partial class BitmapFactory : Java.Lang.Object
	{
		public partial class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
			public string OutMimeType { get; set; }
		}

		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			return DecodeByteArray(data, offset, length, null);
		}

		/// <summary>
		/// Bad offset, length or null data throw IndexOutOfRangeException here. Android throws
		/// ArrayIndexOutOfBoundsException for a bad range.
		/// </summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
		{
			if (data == null || offset < 0 || length < 0 || offset + length > data.Length)
				throw new IndexOutOfRangeException();
			return Decode(SKData.CreateCopy(new ReadOnlySpan<byte>(data, offset, length)), opts);
		}

		public static Bitmap DecodeFile(string pathName)
		{
			return DecodeFile(pathName, null);
		}

		public static Bitmap DecodeFile(string pathName, Options opts)
		{
			return File.Exists(pathName) ? Decode(SKData.CreateCopy(File.ReadAllBytes(pathName)), opts) : null;
		}

		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
		{
			return DecodeResource(res, id, null);
		}

		/// <summary>
		/// This stub ignores res and does not scale the image for screen density, unlike Android's
		/// decodeResource, which scales by the resource's and the screen's density.
		/// </summary>
		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts)
		{
			var path = Android.Host.ResourceIds.PathOf(id);
			return path == null ? null : DecodeFile(path, opts);
		}

		/// <summary>Null when the data is no image (as on Android); OutWidth/OutHeight are -1 then.</summary>
		static Bitmap Decode(SKData data, Options opts)
		{
			using (data)
			using (var codec = SKCodec.Create(data))
			{
				if (opts != null)
				{
					opts.OutWidth = opts.OutHeight = -1;
					opts.OutMimeType = null;
				}
				if (codec == null)
					return null;
				int sample = 1;
				while (opts != null && sample * 2 <= opts.InSampleSize)
					sample *= 2;
				var size = sample == 1 ? codec.Info.Size : codec.GetScaledDimensions(1f / sample);
				if (sample > 1 && size.Width > (codec.Info.Width + sample - 1) / sample)
					size = new SKSizeI((codec.Info.Width + sample - 1) / sample, (codec.Info.Height + sample - 1) / sample);
				if (opts != null)
				{
					opts.OutWidth = size.Width;
					opts.OutHeight = size.Height;
					opts.OutMimeType = "image/" + codec.EncodedFormat.ToString().ToLowerInvariant();
					if (opts.InJustDecodeBounds)
						return null;
				}
				var info = new SKImageInfo(size.Width, size.Height, SKColorType.Rgba8888, SKAlphaType.Premul);
				var sk = new SKBitmap(info);
				var result = codec.GetPixels(info, sk.GetPixels());
				if (result == SKCodecResult.InvalidScale)
				{
					// This codec cannot scale while decoding: decode whole, then resize.
					using (var full = SKBitmap.Decode(codec))
					{
						sk.Dispose();
						sk = full.Resize(info, new SKSamplingOptions(SKFilterMode.Linear));
					}
				}
				else if (result != SKCodecResult.Success && result != SKCodecResult.IncompleteInput)
				{
					sk.Dispose();
					return null;
				}
				return new Bitmap(sk);
			}
		}
	}
}

/*
 * Decides on Android whether H264 can be decoded: it checks two OS helper flags, then scans the
 * platform codec list for a decoder of the AVC MIME type. The stream choice itself comes from the
 * base class. A set of classes records, for each Android release, whether Holo themes, H264
 * decoding and H264 above 2 megapixels are supported. FirmwareVersion orders releases by major and
 * minor number only, and NullFirmwareVersion stands for an unknown version.
 */
using System;
using Android.Media;
using Common.Helpers;
using Common.Util;
using Manager;

namespace Brirarel.Util
{
	public class AndroidVideoStreamSelector : BaseVideoStreamSelector
	{
		public AndroidVideoStreamSelector(VideoStreamFormat mainStreamFormat, VideoStreamFormat altStreamFormat)
			: base(mainStreamFormat, altStreamFormat) {}

		public override bool IsH264CodecContains()
		{
			// The device support flag and the enabled setting must both hold before the codec list
			// is queried.
			if(AndroidApplicationManager.AndroidOsHelper.IsSupportH264Codec() && AndroidApplicationManager.AndroidOsHelper.IsH264Enabled())
				return IsCodecContains("video/avc");
			return false;
		}

		private bool IsCodecContains(string mimeType)
		{
			try
			{
				int codecCount = MediaCodecList.CodecCount;
				for(int i = 0; i < codecCount; i++)
				{
					MediaCodecInfo mc = MediaCodecList.GetCodecInfoAt(i);
					// Encoders are skipped, since only decoding counts here.
					if(mc.IsEncoder)
						continue;

					var types = mc.GetSupportedTypes();
					// The MIME match ignores case, so "VIDEO/AVC" matches as well.
					foreach(string t in types)
						if(t.Equals(mimeType, StringComparison.OrdinalIgnoreCase))
							return true;
				}
			}
			catch(Exception e)
			{
				// Any failure while querying codecs is logged and treated as no decoder.
				ApplicationManager.Log.LogError(e, "", " AndroidStreamChooser.IsH264CodecContains_", true);
			}
			return false;
		}
	}

	public abstract class AndroidOSVersion
	{
		public FirmwareVersion Version { get; protected set; }
		public bool SupportHoloTheme { get; protected set; }
		public bool SupportH264Codec { get; protected set; }
		public bool DecodeH264VideoMore2Mpx { get; protected set; }

		/// <summary>
		/// The only way to turn the flag off after construction, and nothing shown turns it back
		/// on.
		/// </summary>
		public void DenyDecodeH264VideoMore2Mpx()
		{
			DecodeH264VideoMore2Mpx = false;
		}
	}

	public class Gingerbread : AndroidOSVersion
	{
		public Gingerbread()
		{
			Version = new FirmwareVersion(2, 3, 0);
			SupportHoloTheme = false;
			SupportH264Codec = false;
			DecodeH264VideoMore2Mpx = false;
		}
	}

	public class Froyo : AndroidOSVersion
	{
		public Froyo()
		{
			Version = new FirmwareVersion(2, 2, 0);
			SupportHoloTheme = false;
			SupportH264Codec = false;
			DecodeH264VideoMore2Mpx = false;
		}
	}

	public class Honeycomb : AndroidOSVersion
	{
		public Honeycomb()
		{
			Version = new FirmwareVersion(3, 0, 0);
			SupportHoloTheme = true;
			SupportH264Codec = false;
			DecodeH264VideoMore2Mpx = false;
		}
	}

	public class IceCreamSandwich : AndroidOSVersion
	{
		public IceCreamSandwich()
		{
			Version = new FirmwareVersion(4, 0, 0);
			SupportHoloTheme = true;
			SupportH264Codec = false;
			DecodeH264VideoMore2Mpx = false;
		}
	}

	public class JellyBean_4_1 : AndroidOSVersion
	{
		public JellyBean_4_1()
		{
			Version = new FirmwareVersion(4, 1, 0);
			SupportHoloTheme = true;
			// Among the shown classes, H264 decoding is marked as supported from this release on.
			SupportH264Codec = true;
			DecodeH264VideoMore2Mpx = false;
		}
	}

	public class JellyBean_4_2 : AndroidOSVersion
	{
		public JellyBean_4_2()
		{
			Version = new FirmwareVersion(4, 2, 0);
			SupportHoloTheme = true;
			SupportH264Codec = true;
			DecodeH264VideoMore2Mpx = false;
		}	
	}

	public class JellyBean_4_3 : AndroidOSVersion
	{
		public JellyBean_4_3()
		{
			Version = new FirmwareVersion(4, 3, 0);
			SupportHoloTheme = true;
			SupportH264Codec = true;
			DecodeH264VideoMore2Mpx = false;
		}
	}

	public class KitKat : AndroidOSVersion
	{
		public KitKat()
		{
			Version = new FirmwareVersion(4, 4, 0);
			SupportHoloTheme = true;
			SupportH264Codec = true;
			// KitKat is the only shown release that allows H264 above 2 megapixels.
			DecodeH264VideoMore2Mpx = true;
		}
	}

	public class FirmwareVersion
	{
		public int Major { get; private set; }
		public int Minor { get; private set; }
		/// <summary>
		/// Build is publicly settable, unlike Major and Minor, and takes no part in equality or
		/// ordering.
		/// </summary>
		public int Build { get; set; }

		public virtual bool IsNull
		{
			get { return false; }
		}

		public FirmwareVersion(int major, int minor, int build)
		{
			Major = major;
			Minor = minor;
			Build = build;
		}

		public string GetVersionString()
		{
			return String.Format("{0}.{1}.{2}", Major, Minor, Build);
		}

		public static bool IsEquals(FirmwareVersion left, FirmwareVersion right)
		{
			// Build is ignored, so 4.1.0 and 4.1.7 count as equal.
			return left.Major == right.Major && left.Minor == right.Minor;
		}


		public static bool operator >(FirmwareVersion left, FirmwareVersion right)
		{
			// Major decides unless the majors are equal, and then Minor decides. So 4.2 > 3.9
			// because 4 > 3, while 4.1 > 4.1 is false.
			return left.Major == right.Major ? left.Minor > right.Minor : left.Major > right.Major;
		}

		public static bool operator <(FirmwareVersion left, FirmwareVersion right)
		{
			return left.Major == right.Major ? left.Minor < right.Minor : left.Major < right.Major;
		}

	}

	public class NullFirmwareVersion : FirmwareVersion
	{
		/// <summary>
		/// All parts are -1, so the operators place it below any release with non-negative parts,
		/// and IsNull tells it apart.
		/// </summary>
		public NullFirmwareVersion() : base(-1, -1, -1) { }

		public override bool IsNull
		{
			get { return true; }
		}
	}
}

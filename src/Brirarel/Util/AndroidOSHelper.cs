/*
 * Works out which Android release the device runs and answers codec and theme questions from it.
 * The constructor fills a fixed list of known releases, parses Build.VERSION.Release into a
 * FirmwareVersion and picks CurrentVersion once. The Is… query methods and
 * DenyDecodeH264VideoMore2Mpx then all forward to that object. The H.264 switch is separate state
 * kept here: it starts enabled, is set through UseH264Video, and is independent of whether
 * CurrentVersion supports the codec.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.OS;
using Common.Util;

namespace Brirarel.Util
{
	internal class AndroidOSHelper
	{
		private readonly List<AndroidOSVersion> _existingAndroidVersions;
		/// <summary>
		/// A Lollipop instance separate from the list's entry. Firmware newer than it gets this
		/// object as is, so its build number is never overwritten.
		/// </summary>
		private readonly AndroidOSVersion _latestAndroidOS;
		private bool _useH264Codec;

		public AndroidOSHelper()
		{
			var existingAndroidVersions = new List<AndroidOSVersion>(8);
			existingAndroidVersions.Add(new Froyo());
			existingAndroidVersions.Add(new Gingerbread());
			existingAndroidVersions.Add(new Honeycomb());
			existingAndroidVersions.Add(new IceCreamSandwich());
			existingAndroidVersions.Add(new JellyBean_4_1());
			existingAndroidVersions.Add(new JellyBean_4_2());
			existingAndroidVersions.Add(new JellyBean_4_3());
			existingAndroidVersions.Add(new KitKat());
			existingAndroidVersions.Add(new Lollipop());
			_existingAndroidVersions = existingAndroidVersions;
			_latestAndroidOS = new Lollipop();
			_useH264Codec = true;

			var firmware = GetFirmwareVersion();
			CurrentVersion = firmware.IsNull ? new Gingerbread() : DetermineCurrentOsVersion(firmware);
		}

		public AndroidOSVersion CurrentVersion { get; private set; }

		public bool IsDecodeH264VideoMore2Mpx()
		{
			return CurrentVersion.DecodeH264VideoMore2Mpx;
		}

		public void DenyDecodeH264VideoMore2Mpx()
		{
			CurrentVersion.DenyDecodeH264VideoMore2Mpx();
		}

		public void UseH264Video(bool enable)
		{
			_useH264Codec = enable;
		}

		public bool IsH264Enabled()
		{
			return _useH264Codec;
		}

		public bool IsSupportH264Codec()
		{
			return CurrentVersion.SupportH264Codec;
		}

		public bool IsSupportHoloTheme()
		{
			return CurrentVersion.SupportHoloTheme;
		}

		/// <summary>
		/// The client's OS as the configuration request names it, e.g. "Android 4.4.2 (Brand Model)".
		/// </summary>
		public string GetOsVersion()
		{
			return string.Format("Android {0} ({1} {2})", CurrentVersion.Version.GetVersionString(), Build.Brand, Build.Model);
		}

		private FirmwareVersion GetFirmwareVersion()
		{
			// A group that is empty or not a number ends up 0, because TryParse writes 0 to its
			// out value on failure: "14" gives 14.0.0.
			var match = Regex.Match(Build.VERSION.Release, "(?<major>\\d*)\\.?(?<minor>\\d*)\\.?(?<build>\\d*)");
			// A Release string starting with neither a digit nor a dot, such as "L", gives an
			// empty match at position 0, so the constructor falls back to Gingerbread.
			if (!string.IsNullOrEmpty(match.Value))
			{
				var major = -1;
				var minor = -1;
				var build = -1;
				int.TryParse(match.Groups["major"].Value, out major);
				int.TryParse(match.Groups["minor"].Value, out minor);
				int.TryParse(match.Groups["build"].Value, out build);
				return new FirmwareVersion(major, minor, build);
			}
			return new NullFirmwareVersion();
		}

		private AndroidOSVersion DetermineCurrentOsVersion(FirmwareVersion firmware)
		{
			if (firmware > _latestAndroidOS.Version)
				return _latestAndroidOS;

			foreach (var version in _existingAndroidVersions)
				if (FirmwareVersion.IsEquals(firmware, version.Version))
				{
					// Writes the device's build number into the matched list entry itself, so the
					// chosen version carries it.
					version.Version.Build = firmware.Build;
					return version;
				}

			// Firmware that is not newer than Lollipop and matches no entry gets a new
			// Gingerbread, as unparsable firmware does.
			return new Gingerbread();
		}
	}
}

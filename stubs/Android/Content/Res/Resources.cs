// Stand-in of Android.Content.Res.Resources and Configuration (part of the Android stand-in, see
// README.md): the device's locale, orientation and screen metrics, and the app's resources by id.
using System;
using Android.Util;

namespace Android.Content.Res
{
	public enum Orientation { Portrait = 1, Landscape = 2, Square = 3 }

	public partial class Configuration : Java.Lang.Object
	{
		public Java.Util.Locale Locale { get; set; }
		public Orientation Orientation { get; set; }
		public int ScreenWidthDp { get; set; }
		public int ScreenHeightDp { get; set; }

		/// <summary>The device's current configuration.</summary>
		public static Configuration Current()
		{
			var p = Android.Host.Platform.ScreenWidth; var q = Android.Host.Platform.ScreenHeight;
			return new Configuration
			{
				Locale = Java.Util.Locale.Default,
				Orientation = q > p ? Orientation.Portrait : p > q ? Orientation.Landscape : Orientation.Square,
				ScreenWidthDp = (int)(p / Android.Host.Platform.Density), ScreenHeightDp = (int)(q / Android.Host.Platform.Density)
			};
		}
	}

	public partial class Resources : Java.Lang.Object
	{
		public partial class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message) { }
		}

		public Configuration Configuration { get { return Configuration.Current(); } }
		public DisplayMetrics DisplayMetrics { get { return DisplayMetrics.Current(); } }

		/// <summary>The app's resource of that name and kind; 0 for a name it does not have
		/// (the platform's own, package "android", are not modelled).</summary>
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			if (defPackage == "android") return 0;
			return Android.Host.ResourceIds.IdOf(defType, name);
		}

		public int GetDimensionPixelSize(int id)
		{
			throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
		}

		public Android.Graphics.Drawables.Drawable GetDrawable(int id)
		{
			var d = Android.Graphics.Drawables.Drawable.CreateFromPath(Android.Host.ResourceIds.PathOf(id));
			if (d == null) throw new NotFoundException("Drawable resource ID #0x" + id.ToString("x"));
			return d;
		}
	}
}

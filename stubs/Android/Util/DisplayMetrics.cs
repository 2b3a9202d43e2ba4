// Stand-in of Android.Util.DisplayMetrics and TypedValue (part of the Android stand-in, see
// README.md): sizes from the device's screen (Android.Host.Platform).
namespace Android.Util
{
	public partial class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; }
		public int HeightPixels { get; set; }
		public float Density { get; set; }
		public float ScaledDensity { get; set; }
		public int DensityDpi { get; set; }
		public float Xdpi { get; set; }
		public float Ydpi { get; set; }

		/// <summary>The device's current metrics.</summary>
		public static DisplayMetrics Current()
		{
			// ScaledDensity ignores the font scale, and Xdpi and Ydpi are 160 times the density
			// rather than the physical dpi. For example, density 2 gives 320 for both.
			float d = Android.Host.Platform.Density;
			return new DisplayMetrics
			{
				WidthPixels = Android.Host.Platform.ScreenWidth, HeightPixels = Android.Host.Platform.ScreenHeight,
				Density = d, ScaledDensity = d, DensityDpi = (int)(160 * d), Xdpi = 160 * d, Ydpi = 160 * d
			};
		}
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

	public partial class TypedValue : Java.Lang.Object
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit)
			{
				case ComplexUnitType.Dip: return value * metrics.Density;
				case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
				case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
				case ComplexUnitType.In: return value * metrics.Xdpi;
				case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
				default: return value;
			}
		}
	}
}

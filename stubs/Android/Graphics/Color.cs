// Stand-in of Android.Graphics.Color (part of the Android stand-in, see README.md): an ARGB value.

namespace Android.Graphics
{
	public partial struct Color
	{
		readonly int _argb;

		public Color(int argb) { _argb = argb; }
		public Color(int r, int g, int b) : this(r, g, b, 255) { }
		public Color(int r, int g, int b, int a) { _argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }

		public static Color Black { get { return new Color(0, 0, 0); } }
		public static Color White { get { return new Color(255, 255, 255); } }
		public static Color Gray { get { return new Color(128, 128, 128); } }
		public static Color DarkGray { get { return new Color(169, 169, 169); } }
		public static Color Transparent { get { return new Color(0); } }

		internal SkiaSharp.SKColor ToSK() { return new SkiaSharp.SKColor((uint)_argb); }
		public override string ToString() { return "#" + _argb.ToString("x8"); }
	}
}

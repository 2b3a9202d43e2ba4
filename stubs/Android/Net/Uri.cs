// Stand-in of Android.Net.Uri (part of the Android stand-in, see README.md).
using Android.OS;

namespace Android.Net
{
	public partial class Uri : Java.Lang.Object, IParcelable
	{
		readonly string _text;
		Uri(string text) { _text = text; }

		public static Uri Parse(string uriString) { return new Uri(uriString); }
		public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }

		public override string ToString() { return _text; }
	}
}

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

		public string Scheme { get { int i = _text.IndexOf(':'); return i > 0 ? _text.Substring(0, i) : null; } }
		public string Path { get { return Scheme == "file" ? _text.Substring(7) : null; } }

		public override string ToString() { return _text; }
	}
}

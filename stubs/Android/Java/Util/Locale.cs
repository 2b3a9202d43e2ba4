// Stand-in of Java.Util.Locale (part of the Android stand-in, see README.md).
namespace Java.Util
{
	public sealed partial class Locale : Java.Lang.Object
	{
		public Locale(string language, string country) { Language = language ?? ""; Country = country ?? ""; }

		/// <summary>From a tag such as "ru-RU" or "en_US".</summary>
		public static Locale FromTag(string tag)
		{
			var parts = (tag ?? "").Replace('_', '-').Split('-');
			return new Locale(parts[0].ToLowerInvariant(), parts.Length > 1 ? parts[1].ToUpperInvariant() : "");
		}

		public static Locale Default { get { return FromTag(Android.Host.Platform.Locale); } }

		public string Language { get; private set; }
		public string Country { get; private set; }

		public override string ToString() { return Country.Length > 0 ? Language + "_" + Country : Language; }
	}
}

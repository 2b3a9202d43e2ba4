// Stand-in of Android.OS.Environment (part of the Android stand-in, see README.md): external
// storage is a folder under the device's data folder.
using System.IO;

namespace Android.OS
{
	public partial class Environment : Java.Lang.Object
	{
		public static readonly string DirectoryPictures = "Pictures";

		public static Java.IO.File ExternalStorageDirectory
		{
			get
			{
				var path = Path.Combine(Android.Host.Platform.DataDir, "sdcard");
				Directory.CreateDirectory(path);
				return new Java.IO.File(path);
			}
		}

		public static Java.IO.File GetExternalStoragePublicDirectory(string type)
		{
			return new Java.IO.File(ExternalStorageDirectory, type);
		}
	}
}

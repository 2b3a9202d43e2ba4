// Stand-in of Java.IO.File (part of the Android stand-in, see README.md): a path on this machine.
using System.IO;

namespace Java.IO
{
	public partial class File : Java.Lang.Object
	{
		public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
		public File(File dir, string name) : this(System.IO.Path.Combine(dir.AbsolutePath, name)) { }

		public string AbsolutePath { get; private set; }

		public bool Exists() { return System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath); }

		public bool Mkdirs()
		{
			if (Exists()) return false;
			Directory.CreateDirectory(AbsolutePath);
			return true;
		}

		/// <summary>Read permission for everyone (ownerOnly false) or the owner.</summary>
		public bool SetReadable(bool readable, bool ownerOnly)
		{
			if (!System.IO.File.Exists(AbsolutePath) || System.OperatingSystem.IsWindows()) return false;
			var mode = System.IO.File.GetUnixFileMode(AbsolutePath);
			var bits = ownerOnly ? UnixFileMode.UserRead : UnixFileMode.UserRead | UnixFileMode.GroupRead | UnixFileMode.OtherRead;
			System.IO.File.SetUnixFileMode(AbsolutePath, readable ? mode | bits : mode & ~bits);
			return true;
		}

		public override string ToString() { return AbsolutePath; }
	}
}

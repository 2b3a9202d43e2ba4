// Stand-in of Android.Locations (part of the Android stand-in, see README.md): the app only imports
// the namespace.
namespace Android.Locations
{
	public partial class Location : Java.Lang.Object { }
}

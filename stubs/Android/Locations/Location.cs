// Stand-in of Android.Locations (part of the Android stand-in, see README.md): the app only imports
// the namespace; a location is a plain holder.
namespace Android.Locations
{
	public partial class Location : Java.Lang.Object
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}
}

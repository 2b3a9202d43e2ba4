// Stand-in of Android.Runtime.ResourceIdManager (part of the Android stand-in, see README.md): the
// app's Resource class calls it from its static constructors; it runs the app's
// Resource.UpdateIdValues once, as Mono.Android does for the app assembly.
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
	public static partial class ResourceIdManager
	{
		static bool _done;

		public static void UpdateIdValues()
		{
			if (_done || Android.Host.Platform.AppAssembly == null) return;
			_done = true;
			var res = Android.Host.Platform.AppAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
			var m = res?.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static, null, System.Type.EmptyTypes, null);
			m?.Invoke(null, null);
		}
	}
}

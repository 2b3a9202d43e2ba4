// Stand-in of Android.App.ActivityAttribute and Application (part of the Android stand-in, see
// README.md): the [Activity] attribute the manifest would be made from.
using System;
using Android.Content;
using Android.Content.PM;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed partial class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public partial class Application : ContextWrapper
	{
		public Application() : base(null) { }
		public override Context ApplicationContext { get { return this; } }
	}
}

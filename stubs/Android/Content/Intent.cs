// Stand-in of Android.Content.Intent and ComponentName (part of the Android stand-in, see
// README.md): the activity to start and its extras.
using System;
using Android.OS;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags { NoHistory = 0x40000000, NewTask = 0x10000000 }

	public partial class ComponentName : Java.Lang.Object
	{
		public ComponentName(Context context, Type type) : this(context?.PackageName ?? Android.Host.Platform.PackageName, type.FullName) { Type = type; }
		public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
		public string PackageName { get; private set; }
		public string ClassName { get; private set; }
		/// <summary>The activity class (set when built from a type).</summary>
		public Type Type { get; private set; }
		public override string ToString() { return PackageName + "/" + ClassName; }
	}

	public partial class Intent : Java.Lang.Object
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraStream = "android.intent.extra.STREAM";

		Bundle _extras;
		public Intent(string action) { Action = action; }
		public Intent(Context packageContext, Type type) { SetClass(packageContext, type); }
		public Intent(Intent o)
		{
			Action = o.Action; Component = o.Component; Flags = o.Flags; Data = o.Data; Type = o.Type;
			if (o._extras != null) _extras = new Bundle(o._extras);
		}

		public string Action { get; set; }
		public ComponentName Component { get; set; }
		public ActivityFlags Flags { get; set; }
		public Android.Net.Uri Data { get; private set; }
		public string Type { get; private set; }

		public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); return this; }
		public Intent SetAction(string action) { Action = action; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetData(Android.Net.Uri data) { Data = data; return this; }

		Bundle E { get { return _extras ?? (_extras = new Bundle()); } }
		public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
		public Intent PutExtra(string name, IParcelable value) { E.PutParcelable(name, value); return this; }
		public string GetStringExtra(string name) { return _extras?.GetString(name); }

		public override string ToString()
		{
			var s = "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
				+ (Component != null ? "cmp=" + Component + " " : "");
			// Each extra is printed here as key=value, while the public Intent prints only (has
			// extras) in their place.
			if (_extras != null) foreach (var k in _extras.KeySet()) s += k + "=" + _extras.Get(k) + " ";
			return s + "}";
		}
	}
}

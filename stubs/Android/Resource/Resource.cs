// Stand-in of Android.Resource, the platform's own resource ids (part of the Android stand-in, see README.md).
namespace Android
{
	public sealed partial class Resource
	{
		public sealed partial class Id
		{
			public const int Title = 16908310;
			public const int Summary = 16908304;
			public const int List = 16908298;
			public const int Message = 16908299;
			public const int Icon = 16908294;
			public const int Tabhost = 16908306;
			public const int Tabs = 16908307;
			public const int Tabcontent = 16908305;
		}

		public sealed partial class Drawable
		{
			public const int IcDialogAlert = 17301543;
			public const int BtnDefault = 17301508;
		}

		public sealed partial class Attribute
		{
			public const int ProgressBarStyle = 16842871;
		}

		public sealed partial class Style
		{
			public const int ThemePanel = 16973913;
			public const int ThemeHoloDialogNoActionBar = 16973937;
		}

		public sealed partial class Layout
		{
			public const int SimpleListItemMultipleChoice = 17367059;
			public const int SimpleListItem1 = 17367043;
			public const int SimpleListItemSingleChoice = 17367055;
			public const int SimpleSpinnerItem = 17367048;
			public const int SimpleSpinnerDropDownItem = 17367049;
		}
	}
}

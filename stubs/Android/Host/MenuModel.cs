// Stand-in of an options menu (part of the Android stand-in, see README.md): the IMenu an activity
// fills in OnCreateOptionsMenu, its items kept in order.
using System.Collections.Generic;
using Android.Views;

namespace Android.Host
{
	public partial class MenuModel : Java.Lang.Object, IMenu
	{
		readonly List<Item> _items = new List<Item>();

		/// <summary>Adds an item; items are kept sorted by order, then by insertion.</summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new Item { GroupId = groupId, ItemId = itemId, Order = order, TitleFormatted = title };
			_items.Insert(_items.FindLastIndex(i => i.Order <= order) + 1, item);
			return item;
		}

		public IMenuItem GetItem(int index) { return _items[index]; }
		public int Size() { return _items.Count; }

		internal sealed class Item : Java.Lang.Object, IMenuItem
		{
			public int ItemId { get; set; }
			public int GroupId { get; set; }
			public int Order { get; set; }
			public string TitleFormatted { get; set; }
			public bool IsVisible { get { return true; } }
			public int IconResourceId { get; private set; }
			public IMenuItem SetIcon(int iconRes) { IconResourceId = iconRes; return this; }
			public override string ToString() { return TitleFormatted; }
		}
	}
}

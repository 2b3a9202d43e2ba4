// Stand-in of an options menu (part of the Android stand-in, see README.md): the IMenu an activity
// fills in OnCreateOptionsMenu, its items kept in order.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.Host
{
	public partial class MenuModel : Java.Lang.Object, IMenu
	{
		readonly List<Item> _items = new List<Item>();

		public IMenuItem Add(string title) { return Add(0, 0, 0, title); }

		/// <summary>Adds an item; items are kept sorted by order, then by insertion.</summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new Item { GroupId = groupId, ItemId = itemId, Order = order, TitleFormatted = title };
			int at = _items.FindLastIndex(i => i.Order <= order) + 1;
			_items.Insert(at, item);
			return item;
		}

		public ISubMenu AddSubMenu(string title) { return AddSubMenu(0, 0, 0, title); }
		public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
		{
			var item = (Item)Add(groupId, itemId, order, title);
			item.SubMenuValue = new SubMenu(item);
			return item.SubMenuValue;
		}

		public IMenuItem FindItem(int id)
		{
			foreach (var i in _items)
			{
				if (i.ItemId == id) return i;
				var inSub = i.SubMenuValue?.FindItem(id);
				if (inSub != null) return inSub;
			}
			return null;
		}

		public IMenuItem GetItem(int index) { return _items[index]; }
		public int Size() { return _items.Count; }
		public void Clear() { _items.Clear(); }
		public void RemoveItem(int id) { _items.RemoveAll(i => i.ItemId == id); }
		public bool HasVisibleItems { get { return _items.Any(i => i.IsVisible); } }

		internal sealed class Item : Java.Lang.Object, IMenuItem
		{
			public int ItemId { get; set; }
			public int GroupId { get; set; }
			public int Order { get; set; }
			public string TitleFormatted { get; set; }
			public bool IsVisible { get; private set; } = true;
			public bool IsEnabled { get; private set; } = true;
			public bool IsCheckable { get; private set; }
			public bool IsChecked { get; private set; }
			public int IconResourceId { get; private set; }
			internal SubMenu SubMenuValue;
			public ISubMenu SubMenu { get { return SubMenuValue; } }
			public bool HasSubMenu { get { return SubMenuValue != null; } }
			public IMenuItem SetIcon(int iconRes) { IconResourceId = iconRes; return this; }
			public IMenuItem SetIcon(Android.Graphics.Drawables.Drawable icon) { return this; }
			public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
			public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
			public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
			public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
			public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
			public override string ToString() { return TitleFormatted; }
		}

		internal sealed class SubMenu : MenuModel, ISubMenu
		{
			readonly Item _item;
			public SubMenu(Item item) { _item = item; }
			public IMenuItem Item { get { return _item; } }
			public ISubMenu SetHeaderTitle(string title) { _item.TitleFormatted = title; return this; }
			public ISubMenu SetIcon(int iconRes) { _item.SetIcon(iconRes); return this; }
		}
	}
}

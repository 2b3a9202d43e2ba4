/*
 * Two list adapters that rely on the shared base adapter for row views and differ only in the row
 * layout they return and the text view that receives each item's Description.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Brirarel.UIControls.Adapters
{
	public class BaseListAdapter : ListAdapter
	{
		#region Constructors and Overrides

		public BaseListAdapter(Activity context, List<ListItem> items)
			: base(context, items)
		{
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = base.GetView(position, convertView, parent);

			// position indexes Items directly, so it must fall within the list given to the
			// constructor.
			SetItemText(view, Items[position].Description, Resource.Id.itemName);

			return view;
		}

		protected override int GetListItemsResource()
		{
			return Resource.Layout.BaseListItem;
		}

		#endregion
	}

	public class ServersListAdapter : ListAdapter
	{
		#region Constructors and Overrides

		public ServersListAdapter(Activity context, List<ListItem> items)
			: base(context, items)
		{
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = base.GetView(position, convertView, parent);

			// Same steps as BaseListAdapter, but the text goes to serverAddress in the
			// ServersListItem layout.
			SetItemText(view, Items[position].Description, Resource.Id.serverAddress);

			return view;
		}

		protected override int GetListItemsResource()
		{
			return Resource.Layout.ServersListItem;
		}

		#endregion
	}
}

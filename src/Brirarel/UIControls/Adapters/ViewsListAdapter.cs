using System.Collections.Generic;
using Android.App;
using Android.Views;

namespace Brirarel.UIControls.Adapters
{
    /// <summary>
    /// Rows of the views tab: the grid icon, the view name and, below it, the camera count.
    /// </summary>
    public class ViewsListAdapter : ListAdapter
    {
        public ViewsListAdapter(Activity context, List<ListItem> items)
            : base(context, items)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = base.GetView(position, convertView, parent);
            SetItemText(view, Items[position].Description, Resource.Id.itemName);
            return view;
        }

        protected override int GetListItemsResource()
        {
            return Resource.Layout.BaseListItem;
        }
    }
}

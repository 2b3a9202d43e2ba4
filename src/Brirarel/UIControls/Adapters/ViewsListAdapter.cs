using System.Collections.Generic;
using Android.App;

namespace Brirarel.UIControls.Adapters
{
    /// <summary>
    /// Rows of the views tab: the rows of BaseListAdapter (grid icon, view name, camera count).
    /// </summary>
    public class ViewsListAdapter : BaseListAdapter
    {
        public ViewsListAdapter(Activity context, List<ListItem> items)
            : base(context, items)
        {
        }
    }
}

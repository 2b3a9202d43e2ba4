using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Brirarel.UIControls.Adapters
{
    /// <summary>
    /// Single-choice rows: the item whose Id is Guid.Empty is the selected one and shows the mark
    /// in imageItem1; callers move the selection by changing the ids.
    /// </summary>
    public class SpinnerListAdapter : ListAdapter
    {
        public SpinnerListAdapter(Activity context, List<ListItem> items)
            : base(context, items)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = base.GetView(position, convertView, parent);
            var mark = view.FindViewById<ImageView>(Resource.Id.imageItem1);
            mark.SetImageResource(Resource.Drawable.available_icon);
            mark.Visibility = Items[position].Id == Guid.Empty ? ViewStates.Visible : ViewStates.Invisible;
            return view;
        }

        protected override int GetListItemsResource()
        {
            return Resource.Layout.SpinnerListItem;
        }
    }
}

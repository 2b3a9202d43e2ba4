using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Brirarel.UIControls.Adapters
{
    /// <summary>
    /// Shows the items of a list through the row layout a subclass names: the icon goes to
    /// imageItem and the name to title. The adapter wraps the caller's list, so a change to it
    /// shows after NotifyDataSetChanged.
    /// </summary>
    public abstract class ListAdapter : BaseAdapter<ListItem>
    {
        private readonly Activity _context;

        public List<ListItem> Items { get; private set; }

        protected ListAdapter(Activity context, List<ListItem> items)
        {
            _context = context;
            Items = items;
        }

        public override ListItem this[int position]
        {
            get { return Items[position]; }
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public ListItem GetItemAtPosition(int position)
        {
            return Items[position];
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? _context.LayoutInflater.Inflate(GetListItemsResource(), parent, false);
            var item = Items[position];

            view.FindViewById<ImageView>(Resource.Id.imageItem).SetImageResource(item.IconId);
            SetItemText(view, item.Name, Resource.Id.title);

            return view;
        }

        /// <summary>
        /// The row layout; it holds an ImageView imageItem and a TextView title.
        /// </summary>
        protected abstract int GetListItemsResource();

        protected void SetItemText(View view, string text, int id)
        {
            var textView = view.FindViewById<TextView>(id);
            if (textView != null)
                textView.Text = text;
        }
    }
}

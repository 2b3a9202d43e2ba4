using System;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Brirarel.UIControls.Adapters;
using Manager;

namespace Brirarel.UIControls.Additional
{
    /// <summary>
    /// Titled list dialog (layout CustomDialog) whose rows are drawn by the adapter of the given
    /// list type. The constructor only keeps the data, so it may run off the UI thread; the dialog
    /// itself is built on the first Show. A row click closes the dialog and raises ItemSelected.
    /// </summary>
    public class BaseDialog
    {
        private readonly Activity _context;
        private readonly string _title;
        private readonly List<ListItem> _items;
        private readonly ListViewType _listViewType;
        private AlertDialog _dialog;

        public event Action<ListItem> ItemSelected;

        public BaseDialog(Activity context, string title, List<ListItem> items, ListViewType listViewType)
        {
            _context = context;
            _title = title;
            _items = items;
            _listViewType = listViewType;
        }

        public void Show()
        {
            try
            {
                if (_dialog == null)
                    _dialog = CreateDialog();
                _dialog.Show();
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "6f1d0c1e-4a57-4c0b-9a52-2d3f7f0e5b21", "BaseDialog_Show", true);
            }
        }

        protected virtual void ListItemClick(ListItem selectedItem)
        {
            _dialog.Dismiss();

            var handler = ItemSelected;
            if (handler != null)
                handler(selectedItem);
        }

        private AlertDialog CreateDialog()
        {
            var view = _context.LayoutInflater.Inflate(Resource.Layout.CustomDialog, null);
            view.FindViewById<TextView>(Resource.Id.title).Text = _title;

            var adapter = CreateAdapter();
            var list = view.FindViewById<ListView>(Resource.Id.list);
            list.Adapter = adapter;
            list.ItemClick += (sender, e) => ListItemClick(adapter.GetItemAtPosition(e.Position));

            var builder = new AlertDialog.Builder(_context);
            builder.SetView(view);
            builder.SetCancelable(true);
            return builder.Create();
        }

        private ListAdapter CreateAdapter()
        {
            switch (_listViewType)
            {
                case ListViewType.Servers:
                    return new ServersListAdapter(_context, _items);
                case ListViewType.Views:
                    return new ViewsListAdapter(_context, _items);
                case ListViewType.Spinner:
                    return new SpinnerListAdapter(_context, _items);
                default:
                    return new BaseListAdapter(_context, _items);
            }
        }
    }

    /// <summary>
    /// The same list dialog under the name the PTZ screen uses.
    /// </summary>
    public class StyledDialog : BaseDialog
    {
        public StyledDialog(Activity context, string title, List<ListItem> items, ListViewType listViewType)
            : base(context, title, items, listViewType)
        {
        }
    }
}

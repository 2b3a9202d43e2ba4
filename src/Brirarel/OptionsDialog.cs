/*
 * Shows option items in a dialog with a localized title and the base list view. When the user
 * clicks an item that is an OptionListItem, the dialog runs that item's own action.
 */
using System.Collections.Generic;
using Android.App;
using Localization;
using Brirarel.UIControls.Additional;
using Brirarel.UIControls.Adapters;

namespace Brirarel
{
    public class OptionsDialog : BaseDialog
    {
        public OptionsDialog(Activity context, List<ListItem> items)
            : base(context, MyLocalization.Strings.Options, items, ListViewType.Base)
        { }

        protected override void ListItemClick(ListItem selectedItem)
        {
            // The base click handling runs first. Items that are not OptionListItem get only that
            // handling.
            base.ListItemClick(selectedItem);

            var item = selectedItem as OptionListItem;
            if (item != null)
                item.Click();
        }
    }
}

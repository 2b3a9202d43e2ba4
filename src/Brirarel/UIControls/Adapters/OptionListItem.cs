/*
 * List item that also holds an Action. OptionsDialog invokes that Action when the item is clicked.
 * Name, icon and type go to the ListItem base constructor and are also assigned here.
 */
using System;

namespace Brirarel.UIControls.Adapters
{
    public class OptionListItem : ListItem
    {
        //------------------------------------------------------
        //свойства
        //------------------------------------------------------
        public readonly Action Click;
        //------------------------------------------------------
        //конструкторы
        //------------------------------------------------------
        public OptionListItem(string name, int iconId, ListItemType type, Action click) : base(name, iconId, type)
        {
            Type = type;
            Name = name;
            IconId = iconId;
            Click = click;
        }
    }
}

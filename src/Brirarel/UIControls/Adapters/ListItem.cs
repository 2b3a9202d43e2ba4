using System;

namespace Brirarel.UIControls.Adapters
{
    /// <summary>
    /// One row of a list: icon, name and description. Id Guid.Empty marks the "add" row of a list
    /// or the selected row of a single-choice list; Tag carries a number of the caller's own.
    /// </summary>
    public class ListItem
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int IconId { get; set; }
        public Guid Id { get; set; }
        public ListItemType Type { get; set; }
        public int Tag { get; set; }

        public ListItem(string name, int iconId, Guid id) : this(name, iconId, id, ListItemType.None)
        {
        }

        public ListItem(string name, int iconId, Guid id, ListItemType type)
        {
            Name = name;
            IconId = iconId;
            Id = id;
            Type = type;
        }

        public ListItem(string name, int iconId, ListItemType type) : this(name, iconId, Guid.NewGuid(), type)
        {
        }

        public ListItem(string name, string description, int iconId) : this(name, iconId, Guid.NewGuid())
        {
            Description = description;
        }
    }
}

namespace Brirarel.UIControls.Adapters
{
    /// <summary>
    /// Describe some concrete type of ListView control
    /// </summary>
    public enum ListViewType
    {
        /// <summary>
        /// Kind of list, so one adapter can serve several lists.
        /// </summary>
        Base = 0,
        Servers = 1,
        Views = 2,
        Spinner = 3
    }
}

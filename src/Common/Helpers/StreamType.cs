namespace Common.Helpers
{
    /// <summary>
    /// Тип потока.
    /// </summary>
    public enum StreamType
    {
		/// <summary>
		/// Zero means no stream chosen.
		/// </summary>
		NotSelected = 0,
        Mobile = 1,
        Main = 2,
        Alternative = 3
    }
}

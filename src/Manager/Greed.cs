namespace Manager
{
    /// <summary>
    ///     Перечесление сеток для иерархии камер
    /// </summary>
    public enum Greed
    {
        /// <summary>
        /// Values equal the camera count; custom layouts add 100.
        /// </summary>
        None = 0,

        One = 1,
        
        Two = 2,

        Four = 4,

		Six = 6,

		SixCustom = 106,

		Eight = 8,

		EightCustom = 108,

        Fifteen = 15
    }
}

/*
 * Values match the names, One = 1 to Fifteen = 15; the custom variants are 100, 106 and 108.
 */
namespace Manager
{
    /// <summary>
    ///     Перечесление сеток для иерархии камер
    /// </summary>
    public enum Greed
    {
        None = 0,

        One = 1,
        
        Two = 2,

        Three = 3,

        Four = 4,

        Five = 5,

		Six = 6,

		SixCustom = 106,

		Seven = 7,

		Eight = 8,

		EightCustom = 108,

        Fifteen = 15,

        Custom = 100
    }
}

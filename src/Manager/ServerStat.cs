
namespace Manager
{
	/// <summary>
	/// Server switched off or on.
	/// </summary>
	public enum ServerStat
	{
		/// <summary>
		/// Выкл
		/// </summary>
		Off = 0,

		/// <summary>
		/// Вкл
		/// </summary>
		On = 1
	}
}

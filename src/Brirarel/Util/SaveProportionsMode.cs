/*
 * Image scaling choice: Auto per frame, Save keeps proportions, NotSave stretches.
 */
namespace Brirarel.Util
{
	public enum SaveProportionsMode
	{
		Auto,
		Save,
		NotSave
	}
}

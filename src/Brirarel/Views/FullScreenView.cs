/*
 * Declares an empty internal view class holding only a parameterless constructor.
 */
namespace Brirarel.Views
{
	class FullScreenView
	{
		public FullScreenView()
		{
		}
	}
}

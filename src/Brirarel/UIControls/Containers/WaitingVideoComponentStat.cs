/*
 * Waiting states: Hidden, LoadIndicator, NoConnectLabel or LastArchiveFrameLabel.
 */
namespace Brirarel.UIControls.Containers
{
	public enum WaitingVideoComponentStat
	{
		Hidden = 0,
        LoadIndicator = 1,
		NoConnectLabel = 2, 
		LastArchiveFrameLabel = 3
	}
}

/*
 * Identifies the kind of a list item: archive, sound, screenshot, zoom, date, time and speed
 * selection, camera grid layouts, error log, stream switching, move-to mode, home position,
 * presets and focus.
 */
namespace Brirarel.UIControls.Adapters
{
    /// <summary>
    /// Describe ListView Item concrete type
    /// </summary>
    public enum ListItemType
    {
        None = 0,
        Archive = 1,
        Sound = 2,
        ScreenShot = 3,
        Zoom = 4,
        SelectionDate = 5,
        SelectionTime = 6,
        SelectionSpeed = 7,
		TwoCamGrid = 8,
		FourCamGrid = 9,
		SixCamGrid = 10,
		SixCustomCamGrid = 11,
		EightCamGrid = 12,
EightCustomCamGrid = 13,
FifCamGrid = 14,
        LogError = 15,
        SwitchVideoStream = 16,
        MoveToMode = 17,
        HomePosition = 18,
        Presets = 19,
        FocusAuto = 20,
        FocusNear = 21,
        FocusFar = 22
    }
}

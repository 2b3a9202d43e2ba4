/*
 * Status icon choices: None, SoundOn, SoundOff or Ptz.
 */
namespace Brirarel.UIControls.Additional
{
    public enum StatusIconType
    {
        None = 0,
        SoundOn = 1,
        SoundOff = 2,
        Ptz = 3      
    };
}

/*
 * Audio codec choices: None, Pcm, G711U or Aac.
 */
namespace Common.Sound
{
    public enum AudioCodecType
    {
        None,
        Pcm,
        G711U,
        Aac
    }
}

/*
 * Manipulator kinds: None, Joystick or Slider.
 */
namespace Common.Util
{
    public enum ManipulatorType
    {
        None = 0,
        Joystick = 1,
        Slider = 2
    }
}

namespace Yandere
{
    /// <summary>The right on-screen stick; it works as the left one.</summary>
    public class JoystickR : Joystick
    {
    }
}

/// <summary>
/// Axes a joystick works on.
/// </summary>
public enum JoystickMode { Vertical, Horizontal, Both }

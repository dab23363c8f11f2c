/// <summary>
/// Orientation of the dialog, where Right represents talk on the right side of the screen,
/// and Left tells the left side.
/// </summary>
public enum DialogOrientation { Right, Left }

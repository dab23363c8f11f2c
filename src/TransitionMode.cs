/// <summary>
/// Describes how a transition is made.
/// </summary>
public enum TransitionMode { Immediate, Translation }

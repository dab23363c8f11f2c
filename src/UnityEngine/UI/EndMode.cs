namespace UnityEngine.UI
{
    /// <summary>
    /// Ways a message can end.
    /// </summary>
    public enum EndMode { CompleteMessage, BreakingOff }
}

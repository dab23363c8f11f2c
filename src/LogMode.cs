/// <summary>
/// Modes of Logs.
/// </summary>
public enum LogMode
{
    // None = Void
    None,

    // Message = Logs the message
    Message,

    // Warning = Logs a warning
    Warning
}

/// <summary>
/// Available languages.
/// </summary>
public enum Language { Spanish, English, Chinese }

/// <summary>
/// Determines the resolution quality.
/// </summary>
public enum ResolutionQuality
{
    // Maximun = Maximun quality
    Maximun,
    // Good = Good quality
    Good,
    // Medium = Medium quality
    Medium,
    // Low = Low quality
    Low,
    // VeryLow = Very low quality
    VeryLow
}

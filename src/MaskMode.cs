/// <summary>
/// Describes the behavior of the mask, where Immediate indicates that the mask will be set directly in the
/// place, while Translation indicates that the mask will be moved to the specified position.
/// </summary>
public enum MaskMode { Immediate, Translation }

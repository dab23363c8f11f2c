/// <summary>
/// Directions an arrow can point to.
/// </summary>
public enum ArrowDirection { Top, Bottom, Right, Left }

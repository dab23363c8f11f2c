/// <summary>
/// Holds three float components.
/// </summary>
public struct int2
{
    /// <summary>
    /// Despite the name, the struct holds three float fields, x, y and z.
    /// </summary>
    public float x;
    public float y;
    public float z;
}

namespace SolsaVex
{
    /// <summary>
    /// This is declared in the SolsaVex namespace, so callers need that namespace in scope.
    /// </summary>
    public enum RangeMode { IncludeLimits, NoLimits }
}

using UnityEngine;

namespace SolsaVex
{
    /// <summary>
    /// Small helpers for the game's scripts.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// range.x is the lower bound and range.y the upper bound. IncludeLimits counts both
        /// limits as inside; NoLimits leaves them out.
        /// </summary>
        public static bool IsInRange(float value, Vector2 range, RangeMode mode)
        {
            if (mode == RangeMode.IncludeLimits)
                return value >= range.x && value <= range.y;

            return value > range.x && value < range.y;
        }
    }
}

/*
 * Absolute value helpers for long, double and decimal that negate a value only when it is below
 * zero and otherwise return it unchanged.
 */
using UnityEngine;

namespace MathfSupport
{
    public class Mathfs
    {

        #region abs
        public static long Abs(long value)
        {
            if (value < 0)
                return value * -1L;

            return value;
        }

        public static double Abs(double value)
        {
            if (value < 0.0)
                return value * -1.0;

            return value;
        }

        public static decimal Abs(decimal value)
        {
            if (value < decimal.Zero)
                return value * decimal.MinusOne;

            return value;
        }
        #endregion
    }
}

/*
 * FuzzyEquals compares doubles by their difference relative to the larger magnitude, and switches
 * to a tiny absolute bound near zero.
 */
using System;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Easy to use floating point comparison, that addresses 
    /// fuzzy comparison of floating point numbers
    /// </summary>
    public static class MathUtils
    {
        private const double MinNormal = 2.2250738585072014e-308;

        public static bool FuzzyEquals(this double first, double second, double epsilon = 1e-6)
        {
            if (ExactEquals(first, second))
            {
                return true;
            }

            var currentEpsilon = Math.Abs(first - second);
            // When either value is zero or the gap is below the smallest normal double, a relative
            // ratio is meaningless, so the gap is checked against epsilon times MinNormal.
            if (ExactEquals(first, 0) || ExactEquals(second, 0) || currentEpsilon < MinNormal)
            {
                return currentEpsilon < epsilon * MinNormal;
            }
            else 
            { 
                // Example: 1.0 and 1.0000005 differ by 5e-7, which gives a ratio of about 5e-7,
                // below the default 1e-6, so they count as equal.
                return (currentEpsilon / Math.Min(Math.Max(Math.Abs(first), Math.Abs(second)), Double.MaxValue)
                        < epsilon);
            }
        }

        private static bool ExactEquals(double first, double second)
        {
            return first == second;
        }
    }
}

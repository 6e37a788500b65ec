/*
 * Tests whether a value lies within an inclusive range, using the library's comparison helpers.
 */
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Calibration
{
    internal static class RangeChecker
    {
        internal static bool IsInRange(double x, double min, double max)
        {
            return Comparison.IsGreaterThanOrEqual(x, min) && Comparison.IsSmallerThanOrEqual(x, max);
        }
    }
}

/*
 * Blends two 3D points, or two doubles, linearly by a weight. The point version applies the scalar
 * blend to X, Y and Z separately.
 */
using FoundationCLI.Geometry3D;

namespace Minoza.Model.Extensions
{
    internal static class PointExtensions
    {
        public static Point WeightedLinearInterpolate(this Point from, Point to, double weight)
        {
            return new Point(WeightedLinearInterpolate(from.X, to.X, weight),
                             WeightedLinearInterpolate(from.Y, to.Y, weight),
                             WeightedLinearInterpolate(from.Z, to.Z, weight));
        }

        public static double WeightedLinearInterpolate(this double from, double to, double weight)
        {
            // Weight 0 gives from and 1 gives to. From 2 to 6 with weight 0.25 gives 0.75*2 +
            // 0.25*6 = 3. Weights outside 0..1 extrapolate.
            return (1 - weight) * from + (weight * to);
        }
    }
}

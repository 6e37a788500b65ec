using System;

namespace BaseUtil.Net.Math {
    public static class RelativeComparison {
        /// <summary>
        /// Determines whether the specified floats are close enough to consider them equal. This is a relative comparison
        /// Resource: https://floating-point-gui.de/errors/comparison/
        /// </summary>
        /// <param name="a">A.</param>
        /// <param name="b">B.</param>
        /// <param name="epsilon">The epsilon.</param>
        /// <returns><c>true</c> if [is nearly equal] [the specified a]; otherwise, <c>false</c>.</returns>
        public static bool CheckEqual(float a, float b, float epsilon = 0.0001f) {
            float absA = System.Math.Abs(a);
            float absB = System.Math.Abs(b);
            float diff = System.Math.Abs(a - b);

            // The absolute test covers values near zero, where largest * epsilon would be too
            // small to ever pass; a == b catches equal infinities, whose difference is NaN and
            // fails both tests.
            if (diff < epsilon || a == b)
                return true;

            // Scaling by the larger magnitude makes the result independent of argument order.
            float largest = (absB > absA) ? absB : absA;

            // Example: a = 1000, b = 1000.05, diff about 0.05, bound 1000.05 * 0.0001 about 0.1,
            // so true. Any NaN input gives false.
            return diff < largest * epsilon;
        }

        /// <summary>
        /// Determines whether the specified doubles are close enough to consider them equal. This is a relative comparison
        /// Resource: https://floating-point-gui.de/errors/comparison/
        /// </summary>
        /// <param name="a">A.</param>
        /// <param name="b">B.</param>
        /// <param name="epsilon">The epsilon.</param>
        /// <returns><c>true</c> if [is nearly equal] [the specified a]; otherwise, <c>false</c>.</returns>
        public static bool CheckEqual(double a, double b, double epsilon = 0.00000000001) {
            double absA = System.Math.Abs(a);
            double absB = System.Math.Abs(b);
            double diff = System.Math.Abs(a - b);

            // A NaN input makes every test false, including a == b, so the method returns false.
            if (diff < epsilon || a == b)
                return true;

            double largest = (absB > absA) ? absB : absA;

            return diff < largest * epsilon;
        }
    }
}

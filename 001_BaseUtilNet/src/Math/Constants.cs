/*
 * Shared numeric constants: single-precision pi, two pi, and several small epsilon values sized
 * for float, double and decimal.
 */
using System;

namespace BaseUtil.Net.Math
{
    public static class Constants
    {
        public const float PI_FLOAT = 3.14159274F;

        public const double TwoPI = 6.283185307179586;

        public const double Epsilon = 1E-06;

        public const double LargeEpsilon = 1E-12;

        public const float FloatEpsilon = 0.0001f;
        public const double DoubleEpsilon = 1E-11;
        public const decimal DecimalEpsilon = 0.00000000001m;
    }
}

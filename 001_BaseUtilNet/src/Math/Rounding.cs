/*
 * Snaps numbers to the nearest, next-outward or next-inward multiple of a resolution. The generic
 * methods use dynamic dispatch to pick a FloatingPointModulus overload by the runtime types, then
 * hand the remainder to Ceil or Floor. A resolution near zero returns the value unchanged, and a
 * remainder near zero or near the resolution counts as an exact multiple.
 */
using System;
using System.Runtime.CompilerServices;


namespace BaseUtil.Net.Math
{
    public static class Rounding
    {
        public static T RoundToResolution<T>(this T value, T resolution)
        {
            dynamic tValue = value;
            dynamic tResolution = resolution;

            if (Comparison.AreApproximatelyEqual(0, tResolution)) return value;

            dynamic modulus = FloatingPointModulus(tValue, tResolution);
            if (modulus == 0) return value; //eg value = 0.5, tResolution = 0.1           
            // Halves go outward: 0.37 at 0.1 gives remainder 0.07, which is at least 0.05, so Ceil
            // returns 0.37 + 0.1 - 0.07 = 0.4.
            if (System.Math.Abs(modulus) >= tResolution / 2) { return (T)Ceil(tValue, tResolution, modulus);
            } else { return (T)Floor(tValue, modulus); }           
         }

        public static T CeilToResolution<T>(this T value, T resolution)
        {
            dynamic tResolution = resolution;
            dynamic tValue = value;

            if (Comparison.AreApproximatelyEqual(0, tResolution)) return value;

            dynamic modulus = FloatingPointModulus(tValue, tResolution);
            if (modulus != 0) { return (T)Ceil(tValue, tResolution, modulus); }
            return value;
        }

        public static T FloorToResolution<T>(this T value, T resolution)
        {
            dynamic tResolution = resolution;
            dynamic tValue = value;

            if (Comparison.AreApproximatelyEqual(0, tResolution)) return value;

            dynamic modulus = FloatingPointModulus(tValue, tResolution);
            if (modulus != 0) { return (T)Floor(tValue, modulus); }
            return value;
        }

        public static double FloatingPointModulus(double a, double n)
        {
            double mod = ModulusForDoubles(a, n);
            mod = Comparison.AreApproximatelyEqual(0d, mod) ? 0 : mod;
            // Rounding error can leave a remainder almost equal to n, and that case is also
            // treated as an exact multiple.
            mod = Comparison.AreApproximatelyEqual(System.Math.Abs(mod), n) ? 0 : mod;
            return mod;
        }

        private static double ModulusForDoubles(double a, double b)
        {
            int pow10 = 0;

            // Multiplies b by 10 until it is whole, then scales a by the same power so % works on
            // integers: 7.5 % 1.5 becomes 75 % 15 = 0.
            while (b % 1 > 0)
            {
                pow10 += 1;
                b *= 10;
            }

            a *= System.Math.Pow(10, pow10);

            double mod = a % b;
            double result = mod / System.Math.Pow(10, pow10);
            return result;
        }

        public static float FloatingPointModulus(float a, float n)
        {

            // 4.01 % 4 = 0.01000000000000017
            //7.5 % 1.5 = 1.5000000000000009 -- so can't use modulo of double

            float mod = a % n;
            mod = Comparison.AreApproximatelyEqual(0f, mod, 1e-6) ? 0 : mod;
            mod = Comparison.AreApproximatelyEqual(System.Math.Abs(mod), n, 1e-5f) ? 0 : mod;
            return mod;
        }



        /// <summary>
        /// Truncates to a multiple of 2^-24 before the cast, so the float never rounds up past the
        /// double.
        /// </summary>
        public static float DoubleToFloat(double x)
        {
            //http://stackoverflow.com/questions/2605722/c-sharp-convert-double-to-float-rounded-at-particular-level-of-precision

            x *= System.Math.Pow(2, 24);
            x = System.Math.Floor(x);
            x /= System.Math.Pow(2, 24);

            return (float)x;
        }

        public static double RoundToResolutionLikeMXU42(this double value, double resolution)
        {
            // Half-up on the number line: -2.5 at 1 gives -2 here, but RoundToResolution gives -3.
            return System.Math.Floor((value / resolution) + 0.5) * resolution;
        }

        static object Ceil(dynamic value, dynamic resolution, dynamic modulus)
        {
            // The remainder has the sign of value, so both branches move away from zero: -0.37 at
            // 0.1 becomes -0.37 - 0.1 + 0.07 = -0.4.
            if ((value > 0)) { return (value + resolution) - modulus; }
            return (value - resolution) - modulus;
        }

        static object Floor(dynamic value, dynamic modulus)
        {
            // Removing the signed remainder moves toward zero, so -0.37 floors to -0.3.
            return value - modulus;
        }

    }
}

/*
 * Wraps numeric comparisons as delegates over dynamic arguments, each returning a tuple of the
 * boolean outcome and the name of the private method that produced it. Each wrapper first passes
 * its operands through ValidateNumericType, then hands them to Comparison, to UnitInTheLastPlace,
 * or to a relative band check. The ULP wrappers convert to double and call same-named bool
 * overloads, which mostly use a fixed tolerance of 5. The variance path relies on run-time
 * overload resolution over the actual argument types, and each overload widens its values to
 * double for VarianceWithDouble. The reported name comes from a stack walk, not from a literal, so
 * renaming a wrapper changes the string callers receive.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;

namespace Minoza.DiagnosticFoundation.Comparer
{
 
   
    /// <summary>
    /// The class holds no state, and each property is an expression-bodied getter, so every read
    /// builds a fresh delegate from the method group.
    /// </summary>
    public static class GenericComparisonFunction
    {
        //delegate comparson function
        public static Func<dynamic, dynamic, Tuple<bool, String>> SmallerThanFunc => SmallerThan;
        public static Func<dynamic, dynamic, Tuple<bool, String>> SmallerThanOrEqualFunc => SmallerOrEqualThan;
        public static Func<dynamic, dynamic, Tuple<bool, String>> GreaterThanFunc => GreaterThan;
        public static Func<dynamic, dynamic, Tuple<bool, String>> GreaterOrEqualThanFunc => GreaterOrEqualThan;
        public static Func<dynamic, dynamic, Tuple<bool, String>> EqualFunc => AreEqual;
        public static Func<dynamic, dynamic, Tuple<bool, String>> NotEqualFunc => AreNotEqual;
        /// <summary>
        /// The third argument is the relative tolerance, and Variance rejects it with
        /// ArgumentException unless it lies in the inclusive range 0 to 1.
        /// </summary>
        public static Func<dynamic, dynamic, dynamic, Tuple<bool, String>> VarianceFunc => Variance;

        /// <summary>
        /// These delegates convert both inputs to double before comparing, so long, ulong and
        /// decimal values are rounded to double precision first.
        /// </summary>
        public static Func<dynamic, dynamic, Tuple<bool, String>> SmallerThanULPFunc => SmallerThanULP;
        public static Func<dynamic, dynamic, Tuple<bool, String>> SmallerThanOrEqualULPFunc => SmallerOrEqualThanULP;
        public static Func<dynamic, dynamic, Tuple<bool, String>> GreaterThanULPFunc => GreaterThanULP;
        public static Func<dynamic, dynamic, Tuple<bool, String>> GreaterOrEqualThanULPFunc => GreaterOrEqualThanULP;
        public static Func<dynamic, dynamic, Tuple<bool, String>> EqualULPFunc => AreEqualULP;
        /// <summary>
        /// Arguments go in the order first, second, epsilon, ulp count. Unlike the other ULP
        /// delegates, the tolerance here comes from the caller and is not fixed at 5.
        /// </summary>
        public static Func<dynamic, dynamic, dynamic, dynamic, Tuple<bool, String>> EqualNearZeroULPFunc => AreEqualNearZeroULP;
        public static Func<dynamic, dynamic, Tuple<bool, String>> NotEqualULPFunc => AreNotEqualULP;


        #region Simple comparison
        /// <summary>
        /// Validation runs before the comparison, so a non-numeric argument throws
        /// ArgumentException and never reaches Comparison. The tuple's second item is
        /// "SmallerThan", read from the stack.
        /// </summary>
        private static Tuple<bool, String> SmallerThan(object first, object second)
        {
            ValidateNumericType(first, second);
            return new Tuple<bool, String>(Comparison.IsSmallerThan(first, second),
                GetCurrentMethodName());
        }

        private static Tuple<bool, String> SmallerOrEqualThan(object first, object second)
        {
            ValidateNumericType(first, second);
            return new Tuple<bool, String>(Comparison.IsSmallerThanOrEqual(first, second),
                 GetCurrentMethodName());
        }

        private static Tuple<bool, String> GreaterThan(object first, object second)
        {
            ValidateNumericType(first, second);
            return new Tuple<bool, String>(Comparison.IsGreaterThan(first, second),
                GetCurrentMethodName());
        }

        private static Tuple<bool, String> GreaterOrEqualThan(object first, object second)
        {
            ValidateNumericType(first, second);
            return new Tuple<bool, String>(Comparison.IsGreaterThanOrEqual(first, second),
                 GetCurrentMethodName());
        }

        /// <summary>
        /// Equality goes through Comparison.AreApproximatelyEqual, not exact equality, and
        /// AreNotEqual negates the same call. For any pair that passes validation, the two give
        /// opposite results.
        /// </summary>
        private static Tuple<bool, String> AreEqual(object first, object second)
        {
            ValidateNumericType(first, second); 
            return new Tuple<bool, String>(Comparison.AreApproximatelyEqual(first, second),
                 GetCurrentMethodName());
        }

        private static Tuple<bool, String> AreNotEqual(object first, object second)
        {
            ValidateNumericType(first, second);
            return new Tuple<bool, String>(!Comparison.AreApproximatelyEqual(first, second),
                 GetCurrentMethodName());
        }

        /// <summary>
        /// The parameters are dynamic so that the call to VarianceDynamic binds at run time against
        /// the actual types of all three values.
        /// </summary>
        private static Tuple<bool, String> Variance(dynamic first, dynamic second, dynamic variance)
        {
            ValidateNumericType(first, second, variance);

            // Both bounds are inclusive. With variance 0 the deviation is 0, so only a second
            // value equal to first passes.
            if (variance < 0 || variance > 1)
                throw new ArgumentException(@"Variance has to be between 0 and 1.");

            // Mixed operand types bind through the usual C# implicit conversions at run time. A
            // combination with no applicable overload, such as a decimal variance (decimal has no
            // implicit conversion to double or float), throws a runtime binder exception here.
            dynamic result = VarianceDynamic(first, second, variance);
            // result is a dynamic bool, so the Tuple constructor call is also bound at run time.
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }
        #endregion

        #region Unit in the last place comparison

        private static Tuple<bool, String> SmallerThanULP(dynamic first, dynamic second)
        {
            ValidateNumericType(first, second);
            // The arguments are converted to double first, so the call binds to the
            // bool SmallerThanULP(double, double) overload rather than recursing into this
            // method, for decimal arguments too.
            dynamic result = SmallerThanULP((double)first, (double)second);
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }

        /// <summary>
        /// Every wrapper in this region follows the same order: validate, cast to double to pick
        /// the bool overload, then pack the result with this method's name.
        /// </summary>
        private static Tuple<bool, String> SmallerOrEqualThanULP(dynamic first, dynamic second)
        {
            ValidateNumericType(first, second);
            dynamic result = SmallerOrEqualThanULP((double)first, (double)second);
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }

        private static Tuple<bool, String> GreaterThanULP(dynamic first, dynamic second)
        {
            ValidateNumericType(first, second);
            dynamic result = GreaterThanULP((double)first, (double)second);
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }

        private static Tuple<bool, String> GreaterOrEqualThanULP(dynamic first, dynamic second)
        {
            ValidateNumericType(first, second);
            dynamic result = GreaterOrEqualThanULP((double)first, (double)second);
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }

        private static Tuple<bool, String> AreEqualULP(dynamic first, dynamic second)
        {
            ValidateNumericType(first, second);
            dynamic result = AreEqualULP((double)first, (double)second);
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }

        private static Tuple<bool, String> AreEqualNearZeroULP(dynamic first, dynamic second, dynamic epsilon, dynamic ulp)
        {
            // Only first and second are validated here. epsilon and ulp are converted at run time
            // to double and int, and a value that cannot convert fails at run time instead.
            ValidateNumericType(first, second);
            // The int cast on ulp truncates a fractional value, and it throws for a value that
            // cannot be cast to int.
            dynamic result = AreEqualNearZeroULP((double)first, (double)second, (double)epsilon, (int)ulp);
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }

        private static Tuple<bool, String> AreNotEqualULP(dynamic first, dynamic second)
        {
            ValidateNumericType(first, second);
            dynamic result = AreNotEqualULP((double)first, (double)second);
            return new Tuple<bool, String>(result, GetCurrentMethodName());
        }

        /// <summary>
        /// Each fixed-tolerance ULP check passes the literal 5 on its own, so changing it in one
        /// method changes only that comparison.
        /// </summary>
        private static bool SmallerThanULP(double first, double second)
        {
            return UnitInTheLastPlace.CheckLower(first, second, 5);
        }

        private static bool SmallerOrEqualThanULP(double first, double second)
        {
            return UnitInTheLastPlace.CheckLowerOrEqual(first, second, 5);
        }

        private static bool GreaterThanULP(double first, double second)
        {
            return UnitInTheLastPlace.CheckGreater(first, second, 5);
        }

        private static bool GreaterOrEqualThanULP(double first, double second)
        {
            return UnitInTheLastPlace.CheckGreaterOrEqual(first, second, 5);
        }

        private static bool AreEqualULP(double first, double second)
        {
            return UnitInTheLastPlace.CheckClose(first, second, 5);
        }

        /// <summary>
        /// This is the only ULP check whose epsilon and ulp come from the caller, through
        /// AreEqualNearZeroULPFunc.
        /// </summary>
        private static bool AreEqualNearZeroULP(double first, double second, double epsilon, int ulp)
        {
            return UnitInTheLastPlace.CheckCloseNearZero(first, second , epsilon, ulp);
        }

        /// <summary>
        /// Uses the same CheckClose call and tolerance as AreEqualULP, negated, so the two always
        /// disagree for the same doubles.
        /// </summary>
        private static bool AreNotEqualULP(double first, double second)
        {
            return !UnitInTheLastPlace.CheckClose(first, second, 5);
        }
        #endregion

        #region Varience comparison functions

        /// <summary>
        /// Builds a band around first whose half-width is variance times the magnitude of first,
        /// then checks that second lies inside it. For example, first 100 and variance 0.1 give
        /// deviation 10 and the band 90 to 110, so 105 passes and 111 fails. First -100 gives the
        /// band -110 to -90. First 0 gives a zero-width band, so only a second value of 0 passes.
        /// </summary>
        private static bool VarianceWithDouble(double first, double second, double varianceDynamic)
        {
            var deviation = varianceDynamic*(first < 0 ? -first : first);

            // deviation uses the magnitude of first, so downVar never comes out above upperVar,
            // for a negative first too.
            var downVar = first - deviation;
            var upperVar = first + deviation;

            // Both bound checks go through GenericOperations<double>, and the result is true only
            // when second satisfies the upper and the lower check together.
            var isUpperSide = GenericOperations<double>.GenericSmallerThanOrEqual(second, upperVar);
            var isDownSide = GenericOperations<double>.GenericGreaterThanOrEqual(second, downVar);
            return isUpperSide && isDownSide;
        }

        /// <summary>
        /// One overload exists for each primitive numeric type, paired with a double or a float
        /// variance. Integral arguments and a float variance convert implicitly to double on the
        /// way into VarianceWithDouble. Long and ulong values above 2^53 lose precision in that
        /// conversion.
        /// </summary>
        private static bool VarianceDynamic(int firstValueDynamic, int secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(int firstValueDynamic, int secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(uint firstValueDynamic, uint secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(uint firstValueDynamic, uint secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(short firstValueDynamic, short secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(short firstValueDynamic, short secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(ushort firstValueDynamic, ushort secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(ushort firstValueDynamic, ushort secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(long firstValueDynamic, long secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(long firstValueDynamic, long secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(ulong firstValueDynamic, ulong secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(ulong firstValueDynamic, ulong secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(double firstValueDynamic, double secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(double firstValueDynamic, double secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        /// <summary>
        /// Decimal needs explicit casts because C# has no implicit conversion from decimal to
        /// double.
        /// </summary>
        private static bool VarianceDynamic(decimal firstValueDynamic, decimal secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble((double)firstValueDynamic, (double)secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(decimal firstValueDynamic, decimal secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble((double)firstValueDynamic, (double)secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(byte firstValueDynamic, byte secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(byte firstValueDynamic, byte secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }


        private static bool VarianceDynamic(sbyte firstValueDynamic, sbyte secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(sbyte firstValueDynamic, sbyte secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        /// <summary>
        /// A float first and second widen to double here, so the band is computed in double
        /// precision even when the variance is a float.
        /// </summary>
        private static bool VarianceDynamic(float firstValueDynamic, float secondValueDynamic, double varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }

        private static bool VarianceDynamic(float firstValueDynamic, float secondValueDynamic, float varianceDynamic)
        {
            return VarianceWithDouble(firstValueDynamic, secondValueDynamic, varianceDynamic);
        }
        #endregion

        #region genericHelpers

        /// <summary>
        /// third defaults to null, so two-argument callers skip its check entirely. Any argument
        /// that NumericHelper.IsNumeric rejects throws ArgumentException before any comparison
        /// runs.
        /// </summary>
        private static void ValidateNumericType(object first, object second, object third = null)
        {
            if(!NumericHelper.IsNumeric(first) || !NumericHelper.IsNumeric(second))
                throw new ArgumentException("All compared values has to be numeric.");

            if(third != null && !NumericHelper.IsNumeric(third))
                throw new ArgumentException("All compared values has to be numeric.");
        }

        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so frame 1 is the wrapper that
        /// called it. If this method were inlined, frame 1 would be the wrapper's caller and the
        /// wrong name would be reported.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCurrentMethodName()
        {
            var st = new StackTrace();
            // Frame 0 is this method itself, so index 1 selects the immediate caller, for example
            // "GreaterThanULP" when called from that wrapper.
            var sf = st.GetFrame(1);

            return sf.GetMethod().Name;
        }



        #endregion
    }
}

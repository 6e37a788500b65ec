/*
 * Answers resolution questions for a type known only at run time. Passing values as dynamic makes
 * the runtime choose the typed private overload that matches the actual argument type. Integral
 * types are checked against zero, and float and double go through Comparison. Any other type binds
 * to the object overload, which throws for validation and reports failure for the minimum lookup.
 * IsResolutionLimitValid and FillResolutionErrorList apply the same checks, one as a yes or no
 * answer and the other as a list of error kinds.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;

namespace BaseUtil.Net.Value
{
    internal static class ResolutionHelper
    {
        /// <summary>
        /// Overload choice happens at run time on the argument's actual type. A non-numeric value
        /// reaches the object overload and throws NotSupportedException.
        /// </summary>
        public static bool IsResolutionGreaterThanZero(dynamic resolution)
        {
            return IsValidTyped(resolution);
        }

        /// <summary>
        /// Uses default(T) only to select an overload. Integral types yield 1 and true. Float,
        /// double and other types have no typed minimum, so the object overload returns false and
        /// minimum stays default(T).
        /// </summary>
        public static bool TryGetMinimumValid<T>(out T minimum)
        {
            var result = TryGetMinimumValidDynamic(default(T), out var dynamicResult);
            minimum = result ? (T) dynamicResult : default(T);
            return result;
        }

        /// <summary>
        /// IsNumeric comes first, and &amp;&amp; short-circuits, so the zero check that throws for
        /// unsupported types is never reached with a non-numeric value.
        /// </summary>
        internal static bool IsResolutionLimitValid<T>(T value)
        {
            return NumericHelper.IsNumeric(value) &&
                   !NumericHelper.IsNegativeInfinity(value) &&
                   !NumericHelper.IsPositiveInfinity(value) &&
                   !NumericHelper.IsNaN(value) &&
                   !NumericHelper.IsMaximumUnlimited(value) &&
                   !NumericHelper.IsMinimumUnlimited(value) &&
                   !NumericHelper.IsEpsilon(value) &&
                   IsResolutionGreaterThanZero(value);
        }

        /// <summary>
        /// Appends to a caller-supplied list or creates one. errorListIsEmpty reflects the whole
        /// list, including entries that were already present.
        /// </summary>
        internal static List<NumericHelper.ValidationErrorType>
            FillResolutionErrorList<T>(T value, out bool errorListIsEmpty,
                List<NumericHelper.ValidationErrorType> errorList = null)
        {
            if (errorList == null) errorList = new List<NumericHelper.ValidationErrorType>();
            // Returns early so the positive check, which throws for unsupported types, is skipped.
            // Only IsNotNumericType is added.
            if (!NumericHelper.IsNumeric(value))
            {
                errorList.Add(NumericHelper.ValidationErrorType.IsNotNumericType);
                errorListIsEmpty = false;
                return errorList;
            }
            if (NumericHelper.IsNegativeInfinity(value)) errorList.Add(NumericHelper.ValidationErrorType.IsNegativeInfinity);
            if (NumericHelper.IsPositiveInfinity(value)) errorList.Add(NumericHelper.ValidationErrorType.IsPositiveInfinity);
            if (NumericHelper.IsNaN(value)) errorList.Add(NumericHelper.ValidationErrorType.IsNaN);
            if (NumericHelper.IsMaximumUnlimited(value)) errorList.Add(NumericHelper.ValidationErrorType.IsMaxValue);
            if (NumericHelper.IsMinimumUnlimited(value)) errorList.Add(NumericHelper.ValidationErrorType.IsMinValue);
            if (NumericHelper.IsEpsilon(value)) errorList.Add(NumericHelper.ValidationErrorType.IsEpsilon);
            // For example, a double of -0.5 passes the earlier checks and adds only
            // IsNotPositiveNonNull, so errorListIsEmpty is false.
            if (!IsResolutionGreaterThanZero(value)) errorList.Add(NumericHelper.ValidationErrorType.IsNotPositiveNonNull);
            errorListIsEmpty = errorList.Count == 0;
            return errorList;
        }

        /// <summary>
        /// The dynamic argument defers binding of TryGetMinimumValidTyped to the run-time type of
        /// dummy.
        /// </summary>
        private static bool TryGetMinimumValidDynamic(dynamic dummy, out dynamic minimum)
        {
            bool succeeded;
            minimum = TryGetMinimumValidTyped(dummy, out succeeded);
            return succeeded;
        }

        // ReSharper disable UnusedMember.Local
        #region Typewise helper functions.
        private static bool IsValidTyped(byte resolution)
        {
            return resolution > 0;
        }

        private static byte TryGetMinimumValidTyped(byte dummy, out bool succeeded)
        {
            succeeded = true;
            return 1;
        }

        private static bool IsValidTyped(short resolution)
        {
            return resolution > 0;
        }

        private static short TryGetMinimumValidTyped(short dummy, out bool succeeded)
        {
            succeeded = true;
            return 1;
        }

        private static bool IsValidTyped(ushort resolution)
        {
            return resolution > 0;
        }

        private static ushort TryGetMinimumValidTyped(ushort dummy, out bool succeeded)
        {
            succeeded = true;
            return 1;
        }

        private static bool IsValidTyped(int resolution)
        {
            return resolution > 0;
        }

        private static int TryGetMinimumValidTyped(int dummy, out bool succeeded)
        {
            succeeded = true;
            return 1;
        }

        /// <summary>
        /// For unsigned types, being non-zero is the same as being greater than zero.
        /// </summary>
        private static bool IsValidTyped(uint resolution)
        {
            return resolution != 0;
        }

        private static uint TryGetMinimumValidTyped(uint dummy, out bool succeeded)
        {
            succeeded = true;
            return 1;
        }

        private static bool IsValidTyped(long resolution)
        {
            return resolution > 0;
        }

        private static long TryGetMinimumValidTyped(long dummy, out bool succeeded)
        {
            succeeded = true;
            return 1;
        }

        private static bool IsValidTyped(ulong resolution)
        {
            return resolution != 0;
        }

        private static ulong TryGetMinimumValidTyped(ulong dummy, out bool succeeded)
        {
            succeeded = true;
            return 1;
        }

        private static bool IsValidTyped(float resolution)
        {
            // Uses the shared Comparison helper rather than the > operator.
            return Comparison.IsGreaterThan(resolution, 0f);
        }

        private static bool IsValidTyped(double resolution)
        {
            return Comparison.IsGreaterThan(resolution, 0d);
        }

        /// <summary>
        /// Catches every type without a typed overload and always throws.
        /// </summary>
        private static bool IsValidTyped(object resolution)
        {
            throw new NotSupportedException(
                    $"Unable to validate resolution of type \"{resolution.GetType().FullName}\".");
        }

        /// <summary>
        /// The fallback for types without a known smallest step reports failure.
        /// </summary>
        private static object TryGetMinimumValidTyped(object dummy, out bool succeeded)
        {
            succeeded = false;
            return null;
        }

        #endregion
        // ReSharper restore UnusedMember.Local
    }
}

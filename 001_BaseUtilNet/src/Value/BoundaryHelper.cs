/*
 * Checks whether a value can serve as a boundary limit and turns failures into a readable message.
 * IsBoundaryLimitValid gives a yes/no answer. ValidateLimitsAndFormatErrors uses it as a fast path
 * and only falls back to FillErrorList and FormatErrorList when the check fails or a caller passes
 * a list. The throwOnSetUnlimited flag adds the rule that the value must not be one of
 * NumericHelper's unlimited markers.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Defines helper methods for BoundaryValues.
    /// </summary>
    internal static class BoundaryHelper
    {
        /// At first, the function search wheter a type is numeric.
        static public bool IsTypeUsableAsBoundary(dynamic dummy)
        {
            // The argument is dynamic, so the call to NumericHelper.IsNumeric is bound at run time
            // against the argument's actual type.
            return NumericHelper.IsNumeric(dummy);
        }

        static public bool IsValidForDelagated<T>(T value)
        {
            // Unlimited markers are not checked here, so a delegated boundary may start at a
            // type's unlimited value as long as it is numeric, finite and not NaN.
            return NumericHelper.IsNumeric(value) && !NumericHelper.IsNegativeInfinity(value) && !NumericHelper.IsPositiveInfinity(value) && !NumericHelper.IsNaN(value);
        }

        /// <summary>
        /// Checks wheter the current value can be used as Boundary.
        /// Throws depending on the validity and the function parameters.
        /// For handling exceptions, please call "ValidateLimitsAndFormatErrors"
        /// </summary>
        /// <returns>returns true or throw according to parameter value and value accordingly</returns>
        internal static bool IsBoundaryLimitValid<T>(T value, bool throwOnSetUnlimited = false)
        {
            // optimization, because of Garbage
            if (NumericHelper.GetMinimumValueDynamic<T>(value).Equals(uint.MinValue) || 
                NumericHelper.GetMinimumValueDynamic<T>(value).Equals(ulong.MinValue) || 
                NumericHelper.GetMinimumValueDynamic<T>(value).Equals(ushort.MinValue))
            {
                // This branch runs when GetMinimumValueDynamic's result equals the MinValue of
                // uint, ulong or ushort. Only IsMaximumUnlimited is added to the finite check, so
                // a value flagged by IsMinimumUnlimited still passes even with throwOnSetUnlimited
                // set.
                return IsValidForDelagated(value) &&
                    !(throwOnSetUnlimited && NumericHelper.IsMaximumUnlimited(value));
            }
            else if (throwOnSetUnlimited)
                {
                // With the flag set, the value must be numeric, finite, not NaN and not either
                // unlimited marker; without it, only the delegated check applies.
                return 
                NumericHelper.IsNumeric(value) &&
                ! NumericHelper.IsNegativeInfinity(value) &&
                ! NumericHelper.IsPositiveInfinity(value) &&
                ! NumericHelper.IsNaN(value) &&
                !NumericHelper.IsMaximumUnlimited(value) &&
                !NumericHelper.IsMinimumUnlimited(value);
            } else
                return IsValidForDelagated(value);
        }

        /// <summary>
        /// Checks limits, then records error if neccessary to fill the stringbuilder.
        /// Finally, if the errorList is empty, pass.
        /// </summary>
        internal static bool ValidateLimitsAndFormatErrors<T>(T value, out StringBuilder stringBuilder, List<NumericHelper.ValidationErrorType> errorList = null, bool throwOnSetUnlimited = false)
        {
            // The builder is created before any return, so the out value is never null and stays
            // empty whenever the method returns true.
            stringBuilder = new StringBuilder();

            // nothing to do
            if (IsBoundaryLimitValid(value, throwOnSetUnlimited) && errorList == null)
                return true;

            if (errorList == null)
                errorList = new List<NumericHelper.ValidationErrorType>();

            // With a caller-supplied list, the checks run even for a valid value, and new errors
            // are appended after entries already present. Any existing entry alone makes the
            // result false.
            errorList = FillErrorList(errorList, value, throwOnSetUnlimited);

            if (errorList.Count == 0)
            {
                return true;
            }
            else
            {
                // The list is non-empty on this path, so the method returns false once the message
                // is built.
                stringBuilder = FormatErrorList(stringBuilder, errorList, value);

                if (System.Linq.Enumerable.Any(errorList))
                    return false;
                else
                    return true;
            }

        }

        private static List<NumericHelper.ValidationErrorType> FillErrorList<T>(List<NumericHelper.ValidationErrorType> errorList, T value, bool throwOnSetUnlimited)
        {
            if (NumericHelper.IsNegativeInfinity(value))
                errorList.Add(NumericHelper.ValidationErrorType.IsNegativeInfinity);

            if (NumericHelper.IsPositiveInfinity(value))
                errorList.Add(NumericHelper.ValidationErrorType.IsPositiveInfinity);

            if (NumericHelper.IsNaN(value))
                errorList.Add(NumericHelper.ValidationErrorType.IsNaN);

            if (!NumericHelper.IsNumeric(value))
                errorList.Add(NumericHelper.ValidationErrorType.IsNotNumericType);

            // The unlimited-marker entries are recorded only when the caller asked to reject
            // unlimited values.
            if (throwOnSetUnlimited)
            {
                if (NumericHelper.IsMaximumUnlimited(value))
                    errorList.Add(NumericHelper.ValidationErrorType.IsMaxValue);

                if (NumericHelper.IsMinimumUnlimited(value))
                    errorList.Add(NumericHelper.ValidationErrorType.IsMinValue);
            }

            return errorList;
        }

        private static StringBuilder FormatErrorList<T>(StringBuilder stringBuilder, List<NumericHelper.ValidationErrorType> errorList, T value)
        {
            foreach (NumericHelper.ValidationErrorType type in errorList)
            {
                // FillErrorList never adds these two types, so they come only from a caller's
                // list. They get a "value" prefix with no separator, e.g.
                // "valueIsNotGreaterThanMinimum".
                if (type == NumericHelper.ValidationErrorType.IsNotSmallerThanMaximum)
                    stringBuilder.AppendLine(String.Format("{0}{1}", "value", NumericHelper.ValidationErrorType.IsNotSmallerThanMaximum.ToString()));
                else if (type == NumericHelper.ValidationErrorType.IsNotGreaterThanMinimum)
                    stringBuilder.AppendLine(String.Format("{0}{1}", "value", NumericHelper.ValidationErrorType.IsNotGreaterThanMinimum.ToString()));
                else
                    stringBuilder.AppendLine(type.ToString());
            }
            return stringBuilder;
        }
    }
}

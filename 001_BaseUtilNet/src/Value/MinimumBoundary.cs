/*
 * Implements a boundary with only a lower limit, mirroring the upper-only boundary: the upper end
 * is fixed to the unlimited maximum for T, and values below the minimum are raised to it. The
 * constructor validates the limit through ValidateConstruction, and the Minimum setter validates
 * its argument before storing it and raising MinimumChanged. Value checks use the minimum carried
 * in the BoundaryValues argument. Every failure path goes through ExposeValidationError, which
 * asks BoundaryHelper to check the value and format errors, then throws ArgumentException if that
 * fails.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;

namespace BaseUtil.Net.Value
{
    public class MinimumBoundary<T> : Boundary<T> where T : IComparable
    {
        /// <summary>
        /// Returned as Maximum, so the range is open above; it is computed once per closed type T.
        /// </summary>
        private readonly static T MaximumUnlimited = NumericHelper.GetMaximumUnlimited<T>();

        private T _minimum;

        public override T Minimum
        {
            get { return _minimum; }
            // Validation comes first, so an invalid value leaves the current minimum untouched. An
            // equal value exits before RaiseMinimumChanged, so there is no event when nothing
            // changes.
            set
            {
                ValidateBoundarySetterParameter(value);
                if (value.CompareTo(_minimum) == 0) return;
                _minimum = value;
                RaiseMinimumChanged();
            }
        }

        public override T Maximum
        {
            get { return MaximumUnlimited; }
            // Assignments are dropped silently unless ThrowOnSetMaximum is set.
            set { if (ThrowOnSetMaximum) throw new NotSupportedException(); }
        }

        public bool ThrowOnSetMaximum { get; set; }

        public MinimumBoundary(T minimum)
        {
            ValidateConstructor(minimum);
            _minimum = minimum;
        }

        /// <summary>
        /// maximumAdjusted is always false. For example, with minimum 0, -3 returns 0 with
        /// minimumAdjusted true, and 4 returns 4.
        /// </summary>
        public override T GetAdjustedValue(T value, BoundaryValues boundary, out bool minimumAdjusted,
            out bool maximumAdjusted)
        {
            maximumAdjusted = false;
            if (IsValueValid(boundary, value))
            {
                minimumAdjusted = false;
                return value;
            }

            minimumAdjusted = true;
            return boundary.Minimum;
        }

        /// <summary>
        /// Throws only for values IsValueValid rejects, passing ThrowOnSetMaximum as the
        /// formatter's unlimited-value flag.
        /// </summary>
        public override void ValidateValue(BoundaryValues boundaryValues, T value)
        {
            if (!IsValueValid(boundaryValues, value))
            {
                var validationList = new List<NumericHelper.ValidationErrorType>();

                if (!Comparison.IsGreaterThanOrEqual(value, boundaryValues.Minimum))
                {
                    // Only the comparison with the passed minimum is listed; other faults are left
                    // to the shared limit formatting.
                    validationList.Add(NumericHelper.ValidationErrorType.IsNotGreaterThan);
                }

                ExposeValidationError(value, validationList, ThrowOnSetMaximum);
            }
        }

        /// <summary>
        /// Unlimited values are allowed for the limit itself. An unusable type throws
        /// NotSupportedException before any formatting is attempted.
        /// </summary>
        public override void ValidateConstruction(T boundary)
        {
            if (!BoundaryHelper.IsBoundaryLimitValid(boundary, true))
            {
                if (!BoundaryHelper.IsTypeUsableAsBoundary(boundary))
                    throw new NotSupportedException(
                        $"Unable to validate MinBoundary of type \"{boundary.GetType().FullName}\".");
                ExposeValidationError(boundary, unlimitedValueValidation: true);
            }
        }

        /// <summary>
        /// maximum is ignored. The parameter is checked here and again inside the Minimum setter.
        /// </summary>
        public override void SetBoundaries(T minimum, T maximum)
        {
            ValidateBoundarySetterParameter(minimum);
            Minimum = minimum;
        }

        /// <summary>
        /// Equality with the minimum passes, but the value must also pass the limit check with
        /// unlimited values disallowed.
        /// </summary>
        public override bool IsValueValid(BoundaryValues boundaryValues, T value)
        {
            return BoundaryHelper.IsBoundaryLimitValid(value, false) &&
                   Comparison.IsGreaterThanOrEqual(value, boundaryValues.Minimum);
        }

        public override void ValidateBoundarySetterParameter(T boundary)
        {
            ExposeValidationError(boundary, unlimitedValueValidation: ThrowOnSetMaximum);
        }

        /// <summary>
        /// A null errorList is simply passed on to BoundaryHelper.
        /// </summary>
        private void ExposeValidationError(T value, List<NumericHelper.ValidationErrorType> errorList = null,
            bool unlimitedValueValidation = false)
        {
            if (!BoundaryHelper.ValidateLimitsAndFormatErrors<T>(value, out var errorString, errorList,
                unlimitedValueValidation))
            {
                throw new ArgumentException(errorString.ToString());
            }
        }

        /// <summary>
        /// Runs the virtual ValidateConstruction during construction, before _minimum is assigned.
        /// </summary>
        private void ValidateConstructor(T value)
        {
            ValidateConstruction(value);
        }
    }
}

/*
 * Implements a boundary with only an upper limit: the lower end is fixed to the unlimited minimum
 * for T, and values above the maximum are clamped down to it. The constructor checks the limit
 * through ValidateConstruction. The Maximum setter checks its argument through
 * ValidateBoundarySetterParameter before storing it. All failures go through
 * ExposeValidationError, which hands the value and any collected error kinds to BoundaryHelper and
 * throws ArgumentException with the message it formats. Value checks compare against the
 * BoundaryValues passed in, not against the stored field.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;

namespace BaseUtil.Net.Value
{
    public class MaximumBoundary<T> : Boundary<T> where T : IComparable
    {
        /// <summary>
        /// Reported as Minimum, so the range has no practical lower end; it is computed once per
        /// closed type T.
        /// </summary>
        private readonly static T MinimumUnlimited = NumericHelper.GetMinimumUnlimited<T>();

        private T _maximum;

        /// <summary>
        /// Writes are ignored unless ThrowOnSetMinimum is true, in which case they throw
        /// NotSupportedException.
        /// </summary>
        public override T Minimum
        {
            get { return MinimumUnlimited; }
            set { if (ThrowOnSetMinimum) throw new NotSupportedException(); }
        }

        public override T Maximum
        {
            get { return _maximum; }
            set
            {
                // An invalid limit throws before anything changes. An equal value returns early,
                // so MaximumChanged is raised only on a real change.
                ValidateBoundarySetterParameter(value);
                if (value.CompareTo(_maximum) == 0) return;
                _maximum = value;
                RaiseMaximumChanged();
            }
        }

        public bool ThrowOnSetMinimum { get; set; }

        public MaximumBoundary(T maximum)
        {
            ValidateConstructor(maximum);
            _maximum = maximum;
        }

        /// <summary>
        /// Clamps only from above, and minimumAdjusted is always false. For example, with maximum
        /// 10, 12 returns 10 with maximumAdjusted true, and 5 returns 5 unchanged.
        /// </summary>
        public override T GetAdjustedValue(T value, BoundaryValues boundary, out bool minimumAdjusted,
            out bool maximumAdjusted)
        {
            minimumAdjusted = false;
            if (IsValueValid(boundary, value))
            {
                maximumAdjusted = false;
                return value;
            }

            maximumAdjusted = true;
            return boundary.Maximum;
        }

        /// <summary>
        /// Throws only when IsValueValid fails. Any collected error kinds go to the shared
        /// formatter, with ThrowOnSetMinimum passed as its unlimited-value flag.
        /// </summary>
        public override void ValidateValue(BoundaryValues boundaryValues, T value)
        {
            if (!IsValueValid(boundaryValues, value))
            {
                var validationList = new List<NumericHelper.ValidationErrorType>();

                // Only the comparison with the passed-in maximum is listed; other faults are left to
                // the shared limit formatting.
                if (!Comparison.IsSmallerThanOrEqual(value, boundaryValues.Maximum))
                {
                    validationList.Add(NumericHelper.ValidationErrorType.IsNotSmallerThanMaximum);
                }

                ExposeValidationError(value, validationList, ThrowOnSetMinimum);
            }
        }

        /// <summary>
        /// Unlimited values are accepted here. A type that cannot serve as a boundary throws
        /// NotSupportedException; any other failure goes to the formatter, which throws
        /// ArgumentException if it reports errors.
        /// </summary>
        public override void ValidateConstruction(T value)
        {
            if (!BoundaryHelper.IsBoundaryLimitValid(value, true))
            {
                if (!BoundaryHelper.IsTypeUsableAsBoundary(value))
                    throw new NotSupportedException(
                        $"Unable to validate MaxBoundary of type \"{value.GetType().FullName}\".");
                ExposeValidationError(value, unlimitedValueValidation: true);
            }
        }

        /// <summary>
        /// The minimum argument is ignored. Going through the Maximum setter keeps validation and
        /// the change notification.
        /// </summary>
        public override void SetBoundaries(T minimum, T maximum)
        {
            Maximum = maximum;
        }

        /// <summary>
        /// A value must pass the limit check with unlimited values disallowed and must be at or
        /// below the given maximum; a value equal to the maximum counts as valid.
        /// </summary>
        public override bool IsValueValid(BoundaryValues boundaryValues, T value)
        {
            return BoundaryHelper.IsBoundaryLimitValid(value, false) &&
                   Comparison.IsSmallerThanOrEqual(value, boundaryValues.Maximum);
        }

        public override void ValidateBoundarySetterParameter(T boundary)
        {
            ExposeValidationError(boundary, unlimitedValueValidation: ThrowOnSetMinimum);
        }

        /// <summary>
        /// Returns silently when BoundaryHelper reports success; otherwise it throws with the
        /// formatted text.
        /// </summary>
        private void ExposeValidationError(T value, List<NumericHelper.ValidationErrorType> errorList = null,
            bool unlimitedValueValidation = false)
        {
            if (!BoundaryHelper.ValidateLimitsAndFormatErrors(value, out var errorString, errorList, unlimitedValueValidation))
            {
                throw new ArgumentException(errorString.ToString());
            }
        }

        /// <summary>
        /// Calls the virtual ValidateConstruction from the constructor, so a derived override runs
        /// before the derived constructor body.
        /// </summary>
        private void ValidateConstructor(T value)
        {
            ValidateConstruction(value);
        }
    }
}

using System;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Defines a boundary that can be used with any type of value. Derived classes must implement the actual 
    /// behaviour, since internally (protected) setters for Minimum and Maximum are required.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class FullBoundaryBase<T> : Boundary<T> where T : IComparable
    {
        #region internal Getter and Setter
        // Internal methods used in the derived classes to get access to min/max.
        protected abstract void InternalSetMinimum(T minimum);
        protected abstract void InternalSetMaximum(T maximum);
        #endregion internal Getter and Setter

        #region public properties (overriding setting behaviour)
        /// <summary>
        /// Minimum allowed value of this instance. This value is inclusive
        /// </summary>
        public override T Minimum
        {
            // Raising the minimum above the current maximum also moves the maximum up, for example
            // minimum 15 with limits 0..10 gives 15..15.
            set { SetBoundaries(value, GetAdjustedMaximumOnMinimumChange(value)); }
        }

        /// <summary>
        /// Maximum allowed value of this instance
        /// </summary>
        public override T Maximum
        {
            // Lowering the maximum below the current minimum also moves the minimum down.
            set { SetBoundaries(GetAdjustedMinimumOnMaximumChange(value), value); }
        }
        #endregion

        /// <summary>
        /// Gets the adjusted value saturating it to minimum and maximum.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="boundary"></param>
        /// <param name="minimumAdjusted"></param>
        /// <param name="maximumAdjusted"></param>
        /// <returns></returns>
        public override T GetAdjustedValue(T value, BoundaryValues boundary, 
                                                  out bool minimumAdjusted, out bool maximumAdjusted)
        {
            // Clamps to the snapshot limits; the minimum is tested first, so with an inverted
            // snapshot the minimum wins.
            if (Math.Comparison.IsSmallerThan(value, boundary.Minimum))
            {
                minimumAdjusted = true;
                maximumAdjusted = false;
                return boundary.Minimum;
            }

            if (Math.Comparison.IsGreaterThan(value, boundary.Maximum))
            {
                minimumAdjusted = false;
                maximumAdjusted = true;
                return boundary.Maximum;
            }

            minimumAdjusted = false;
            maximumAdjusted = false;
            return value;
        }

        public override void ValidateConstruction(T boundary)
        {
            if (!BoundaryHelper.IsBoundaryLimitValid(boundary, true))
            { ExposeValidationError(boundary, true); }
        }

        protected void ValidateCtorValueForDelegated(T boundary)
        {
            if (!BoundaryHelper.IsBoundaryLimitValid(boundary, false))
            { ExposeValidationError(boundary, false); }
        }

        protected void ValidateCtorLimits(T minimum, T maximum)
        {
            // Normal Minimum > Maximum ?
            if (Math.Comparison.IsGreaterThan(minimum, maximum))
                throw new ArgumentException(String.Format("{0} must be lower than or equal to {1}", "minimum", "maximum"));
            // Equal limits may not both be an unlimited marker, since such a range would hold only
            // that marker.
            if((minimum.Equals(maximum) && minimum.Equals(NumericHelper.GetMaximumUnlimited<T>())) ||
               (minimum.Equals(maximum) && maximum.Equals(NumericHelper.GetMinimumUnlimited<T>())) )
                throw new ArgumentException(String.Format("{0} must be lower than or equal to {1} ", "minimum", "maximum") +
                    "and different than MaxValue or MinValue in the case both value are equal.");
            
            // At this time, there wasn't any exception
            // So I test the same thing with ValidateCtorValueForDelegated to sort the errors out and to expose them if needed
            if(!(BoundaryHelper.IsValidForDelagated(maximum)) || !(BoundaryHelper.IsValidForDelagated(minimum)))
            {
                // The first invalid value throws; the second call runs only if the maximum passes.
                ExposeValidationError(maximum, false);
                ExposeValidationError(minimum, false);
            }
        }

        /// <summary>
        /// Checks whether new boundaries given as parameters are valid.
        /// </summary>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        protected void ValidateBoundarySetterParameters(T minimum, T maximum)
        {
            ValidateBoundarySetterParameter(minimum);
            ValidateBoundarySetterParameter(maximum);
            ValidateMinimumIsSmallerThanMaximum(minimum, maximum);
        }

        /// <summary>
        /// Checks whether minimum is smaller than maximum. If this is not true, ArgumentException is thrown.
        /// </summary>
        public void ValidateMinimumIsSmallerThanMaximum(T minimum, T maximum)
        {
            // Equal limits are allowed; only minimum greater than maximum throws.
            if (!Math.Comparison.IsGreaterThanOrEqual(maximum, minimum))
            {
                throw new ArgumentException(String.Format("{0} {1} {2}", "minimum",
                    NumericHelper.ValidationErrorType.IsNotSmallerThan.ToString(), "maximum"));
            }
        }

        public override void ValidateBoundarySetterParameter(T boundary)
        {
            // Strictness follows ThrowOnSetUnlimited, so setters refuse the unlimited markers only
            // when it is true.
            ExposeValidationError(boundary, ThrowOnSetUnlimited);
        }

        protected T GetAdjustedMaximumOnMinimumChange(T newMaximum)
        {
            return Math.Comparison.IsGreaterThan(newMaximum, Maximum) ? newMaximum : Maximum;
        }

        protected T GetAdjustedMinimumOnMaximumChange(T newMinimum)
        {
            return Math.Comparison.IsSmallerThan(newMinimum, Minimum) ? newMinimum : Minimum;
        }

        // throws
        private void ExposeValidationError(T value, bool validateUnlimitedValue)
        {
            System.Text.StringBuilder builder;
            if (BoundaryHelper.ValidateLimitsAndFormatErrors(value, out builder,null, validateUnlimitedValue))
                return;
            throw new System.ArgumentException(builder.ToString());
        }
        public override void SetBoundaries(T minimum, T maximum)
        {
            // Validates both values before any write, so a rejected pair leaves both limits
            // unchanged.
            ValidateBoundarySetterParameters(minimum, maximum);

            bool isMinimumChanged = minimum.CompareTo(Minimum) != 0;
            bool isMaximumChanged = maximum.CompareTo(Maximum) != 0;

            if (isMinimumChanged == false && isMaximumChanged == false)
                return;

            if (isMinimumChanged && isMaximumChanged)
            {
                // Both limits are written before either event is raised, so handlers never see a
                // half-updated range.
                InternalSetMinimum(minimum);
                InternalSetMaximum(maximum);
                RaiseMinimumChanged();
                RaiseMaximumChanged();
            }
            else if (isMinimumChanged)
            {
                InternalSetMinimum(minimum);
                RaiseMinimumChanged();

            }
            else
            {
                InternalSetMaximum(maximum);
                RaiseMaximumChanged();
            }
        }

        public override void ValidateValue(BoundaryValues boundaryValues, T value)
        {
            if (!IsValueValid(boundaryValues, value))
                throw new System.ArgumentException(string.Format("{0} should be: {1} <= {2} <= {3}",
                                                                 "value", Minimum, value, Maximum));
        }

        public override bool IsValueValid(BoundaryValues boundaryValues, T value)
        {
            // An unlimited side always passes its check.
            bool validMinimum = !boundaryValues.IsMinimumValid || Math.Comparison.IsGreaterThanOrEqual(value, boundaryValues.Minimum);
            bool validMaximum = !boundaryValues.IsMaximumValid || Math.Comparison.IsSmallerThanOrEqual(value, boundaryValues.Maximum);

            return validMinimum && validMaximum;
        }

        /// <summary>
        /// When it is set to true you can check the boundaries under construction
        /// against special kind of "unlimited values". These unlimited values
        /// are defined by "NumericHelper" and correspond to specific unlimited values
        /// for each different kind of numeric types.
        /// </summary>
        public bool ThrowOnSetUnlimited { get; set; } = false;
    }
}

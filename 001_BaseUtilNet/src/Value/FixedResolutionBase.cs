/*
 * Shared validation and rounding for resolutions. ValidateValue and ValidateValues route through
 * the derived GetAdjustedValue, and a value counts as valid only if rounding leaves it unchanged.
 * ValidateConstruction rejects resolutions that ResolutionHelper flags.
 */
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Value
{
    public abstract class FixedResolutionBase<T>
        : Resolution<T>
        where T : IComparable
    {
        public override void ValidateValue(T value)
        {
            ValidateValue(this.Value, value);
        }

        public override void ValidateValues(IEnumerable<T> values, T resolution)
        {
            foreach (T value in values)
            {
                ValidateValue(resolution, value);
            }
        }

        public override void ValidateConstruction(T resolution)
        {
            bool isResolutionValid;

            // Constructor validation: Value, MinValue or MaxValue is not allowed
            List<NumericHelper.ValidationErrorType> errorList
                = ResolutionHelper.FillResolutionErrorList(resolution, out isResolutionValid);

            // Every error is written on its own line into a single ArgumentException message.
            if (!isResolutionValid)
            {
                var errorBuilder = new System.Text.StringBuilder();

                foreach (var value in errorList)
                {
                    errorBuilder.Append(value);
                    errorBuilder.AppendLine();
                }

                throw new System.ArgumentException(String.Format("{0} cause the following error list :  {1}.", "resolution"
                    , errorBuilder.ToString()));
            }
        }

        public override bool IsResolutionEquals(T newResolution)
        {
            return newResolution.CompareTo(this.Value) == 0;
        }

        protected T Adjust(T value, T resolution, out bool adjusted)
        {
            // The adjusted flag is true only when rounding produced a value unequal to the input;
            // in that case the rounded value is returned.
            T adjustedValue = BaseUtil.Net.Math.Rounding.RoundToResolution(value, resolution);

            adjusted = !adjustedValue.Equals(value);

            return adjusted ? adjustedValue : value;
        }

        private void ValidateValue(T resolution, T value)
        {
            bool adjusted;

            // Because this calls the derived override, a resolution that the override skips never
            // makes a value fail.
            GetAdjustedValue(value, resolution, out adjusted);

            if (adjusted)
                throw new ArgumentException(String.Format("{0} must be divisible by {1}.", "value", this.Value));
        }
    }
}

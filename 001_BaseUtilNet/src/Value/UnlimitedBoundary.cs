/*
 * Implements a boundary that places no limits. Minimum and Maximum report the unlimited extremes
 * for T and ignore writes unless ThrowOnSet is true. Adjustment returns every value unchanged, and
 * all validation methods accept any input, so using this boundary disables range checking.
 */
using System;
using BaseUtil.Net.Math;

namespace BaseUtil.Net.Value
{
    public class UnlimitedBoundary<T> : Boundary<T> where T: IComparable
    {
        /// <summary>
        /// Computed once per closed type T and returned by the getters regardless of any
        /// assignment.
        /// </summary>
        private readonly static T MinimumUnlimited = NumericHelper.GetMinimumUnlimited<T>();
        private readonly static T MaximumUnlimited = NumericHelper.GetMaximumUnlimited<T>();

        public override T Minimum
        {
            get { return MinimumUnlimited; }
            // Minimum and Maximum share the ThrowOnSet switch.
            set { if (ThrowOnSet) throw new NotSupportedException("Cannot set in an Unlimited boundary."); }
        }

        public override T Maximum
        {
            get { return MaximumUnlimited; }
            set { if (ThrowOnSet) throw new NotSupportedException("Cannot set in an Unlimited boundary."); }
        }

        public bool ThrowOnSet { get; set; }

        /// <summary>
        /// Both flags are always false; for example, any T value passed in comes back as is.
        /// </summary>
        public override T GetAdjustedValue(T value, BoundaryValues boundary, out bool minimumAdjusted,
            out bool maximumAdjusted)
        {
            minimumAdjusted = false;
            maximumAdjusted = false;
            return value;
        }

        public override void ValidateValue(BoundaryValues boundaryValues, T value)
        {
        }

        /// <summary>
        /// Both arguments are ignored and no change event is raised.
        /// </summary>
        public override void SetBoundaries(T minimum, T maximum)
        {
        }

        public override void ValidateBoundarySetterParameter(T boundary)
        {
        }

        public override void ValidateConstruction(T value)
        {
        }

        public override bool IsValueValid(BoundaryValues boundaryValues, T value)
        {
            // Always true, since adjustment accepts every value.
            return true;
        }
    }
}

/*
 * Holds a three-axis grid as a minimum, step and maximum for the scan, index and depth offsets.
 * Two zones are compared field by field with approximate equality, and Clone makes a copy. Every
 * field is a double, so the MemberwiseClone copy shares no state with the source.
 * TotalFocusingMethodContextGroupSetups compares its ComputationZoneSetup through this Equals,
 * reached via static object.Equals, and duplicates it through Clone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        public double ScanOffsetIntervalMin;
        public double ScanOffsetIntervalStep;
        public double ScanoffsetIntervalMax;

        public double IndexOffsetIntervalMin;
        public double IndexOffsetIntervalStep;
        public double IndexOffsetIntervalMax;

        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalStep;
        public double DepthOffsetIntervalMax;


        #region IEquatable implementation

        /// <summary>
        /// The typed overload accepts a subclass instance, whereas Equals(object) below first
        /// requires the runtime types to match.
        /// </summary>
        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All nine values use the default tolerance of AreApproximatelyEqual, so the hash
            // below is a constant.
            bool isEqual = Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                           Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                           Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&
                           Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                           Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                           Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&
                           Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                           Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                           Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);

            return isEqual;
        }

        public override bool Equals(object obj)
        {
            // Null gives false before GetType is ever called on it.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
        #endregion

        /// <summary>
        /// The `as` cast always succeeds because MemberwiseClone keeps this instance's runtime
        /// type. Changing the copy's fields leaves the source untouched.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

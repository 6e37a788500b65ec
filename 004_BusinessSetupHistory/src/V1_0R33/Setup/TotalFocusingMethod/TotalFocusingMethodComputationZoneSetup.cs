/*
 * Defines the grid on which total focusing is computed, as a minimum, step and maximum for the
 * scan, index and depth offsets. Equals compares all nine values with the two-argument approximate
 * comparison. Clone gives a separate copy that can be edited on its own.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// The scan axis uses this field with ScanOffsetIntervalStep and ScanoffsetIntervalMax. The
        /// index and depth axes follow the same Min, Step, Max pattern.
        /// </summary>
        public double ScanOffsetIntervalMin;

        public double ScanOffsetIntervalStep;

        public double ScanoffsetIntervalMax;

        public double IndexOffsetIntervalMin;

        public double IndexOffsetIntervalStep;

        public double IndexOffsetIntervalMax;

        public double DepthOffsetIntervalMin;

        public double DepthOffsetIntervalStep;

        public double DepthOffsetIntervalMax;

        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every bound and step must be approximately equal, so a difference on any single axis
            // makes the zones unequal.
            return (Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                    Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                    Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&
                    Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                    Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                    Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&
                    Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                    Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                    Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match, so an instance of a derived type never equals this one
            // through the object overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // MemberwiseClone copies all nine doubles, so changing the clone leaves the original
            // unchanged. The cast cannot fail, because the copy has this object's runtime type.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

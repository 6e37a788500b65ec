/*
 * Defines the scan, index and depth sampling of a total focusing computation zone as a min, step
 * and max for each axis. Clone gives an independent copy, and equality compares all nine values
 * with the default tolerance of Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.TotalFocusingMethod
{
    [Setup("BusinessSetupHistory", "CND.TOTALFOCUS", "TotalFocusingMethod")]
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

        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // All fields are doubles, so the shallow MemberwiseClone already gives a fully
            // independent copy; the as-cast cannot fail because MemberwiseClone keeps the runtime
            // type.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }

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

            // Unlike the 1e-14 comparisons in the phased-array setups, none of these pass a
            // tolerance, so the library default applies to each value.
            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type check means a subclass instance never equals a base instance
            // through this overload, even with identical values.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            // After the null and type checks above, this cast cannot throw.
            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }
    }
}

/*
 * Defines a computation zone as three intervals, for scan offset, index offset and depth offset,
 * each given by a minimum, step and maximum. Equals requires all nine doubles to agree within the
 * tolerance of Comparison.AreApproximatelyEqual, the object overload also requires the exact
 * runtime type, and Clone returns a copy.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.TotalFocusingMethod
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

        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Each bound and step is compared on its own, and the chain stops at the first field
            // outside tolerance.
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
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The GetType comparison rejects derived types, so a subclass instance with equal
            // values still returns false here.
            if (obj.GetType() != GetType())
                return false;
            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // MemberwiseClone copies each field; since all nine are doubles, the copy shares no
            // state with the source and can be changed freely.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

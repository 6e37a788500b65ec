/*
 * Holds a computation zone as three intervals, scan, index and depth, each with a minimum, step
 * and maximum. Two zones are compared with all nine values passed to the
 * Comparison.AreApproximatelyEqual overload without a tolerance argument. Equals(object) accepts
 * only the exact same runtime type, and Clone returns a copy that shares nothing with the
 * original.
 */
using BaseUtil.Net.Math;
using System;


namespace BusinessSetupHistory.V1_0R35.Setup.TotalFocusingMethod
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
            // No == operator is defined on this type, so this is a plain reference check against
            // null.
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All nine doubles must match. The chain stops at the first mismatch, checking scan
            // values first, then index, then depth.
            return
                 Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
                 Comparison.AreApproximatelyEqual(ScanOffsetIntervalStep, other.ScanOffsetIntervalStep) &&
                 Comparison.AreApproximatelyEqual(ScanoffsetIntervalMax, other.ScanoffsetIntervalMax) &&
                 Comparison.AreApproximatelyEqual(IndexOffsetIntervalMin, other.IndexOffsetIntervalMin) &&
                 Comparison.AreApproximatelyEqual(IndexOffsetIntervalStep, other.IndexOffsetIntervalStep) &&
                 Comparison.AreApproximatelyEqual(IndexOffsetIntervalMax, other.IndexOffsetIntervalMax) &&
                 Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                 Comparison.AreApproximatelyEqual(DepthOffsetIntervalStep, other.DepthOffsetIntervalStep) &&
                 Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax);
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

            // Because the runtime types must be identical, an instance of a derived class never
            // equals a base instance, unlike the type pattern used by the phased array setups.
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
            // Every field is a double, so the memberwise copy shares no state with the original.
            // TotalFocusingMethodContextGroupSetups.Clone calls this for its ComputationZoneSetup.
            return this.MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

/*
 * Describes the TFM computation grid as a min, step and max along the scan, index and depth axes,
 * all compared approximately. Context groups compare it through Equals and copy it through Clone
 * when they clone themselves.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.TotalFocusingMethod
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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // No tolerance is passed, so each of the nine values is compared with
            // AreApproximatelyEqual's default, and the chain stops at the first mismatch.
            return ScanOffsetIntervalMin.AreApproximatelyEqual(other.ScanOffsetIntervalMin)
                && ScanOffsetIntervalStep.AreApproximatelyEqual(other.ScanOffsetIntervalStep)
                && ScanoffsetIntervalMax.AreApproximatelyEqual(other.ScanoffsetIntervalMax) 
                && IndexOffsetIntervalMin.AreApproximatelyEqual(other.IndexOffsetIntervalMin)
                && IndexOffsetIntervalStep.AreApproximatelyEqual(other.IndexOffsetIntervalStep)
                && IndexOffsetIntervalMax.AreApproximatelyEqual(other.IndexOffsetIntervalMax) 
                && DepthOffsetIntervalMin.AreApproximatelyEqual(other.DepthOffsetIntervalMin)
                && DepthOffsetIntervalStep.AreApproximatelyEqual(other.DepthOffsetIntervalStep)
                && DepthOffsetIntervalMax.AreApproximatelyEqual(other.DepthOffsetIntervalMax);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so a derived zone never equals a base one.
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

        /// <summary>
        /// MemberwiseClone copies all nine doubles, and no field holds a reference, so the copy
        /// shares nothing with the original.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // The as-cast always succeeds, because MemberwiseClone returns an object of this
            // instance's runtime type.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

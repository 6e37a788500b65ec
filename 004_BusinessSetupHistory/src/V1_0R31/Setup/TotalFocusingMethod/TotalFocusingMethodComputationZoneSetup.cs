/*
 * Describes the grid over which total focusing is computed: a minimum, a step and a maximum for
 * each of the scan, index and depth axes. Equality compares all nine values within the
 * AreApproximatelyEqual tolerance. Clone yields an independent copy, which a context group's Clone
 * uses for its computation zone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R31.Setup.TotalFocusingMethod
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
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The axes are checked in scan, index and depth order, each as min, step, max. The
            // first value outside the tolerance ends the comparison with false.
            return ScanOffsetIntervalMin.AreApproximatelyEqual(other.ScanOffsetIntervalMin) && 
                   ScanOffsetIntervalStep.AreApproximatelyEqual(other.ScanOffsetIntervalStep) && 
                   ScanoffsetIntervalMax.AreApproximatelyEqual(other.ScanoffsetIntervalMax) && 
                   IndexOffsetIntervalMin.AreApproximatelyEqual(other.IndexOffsetIntervalMin) && 
                   IndexOffsetIntervalStep.AreApproximatelyEqual(other.IndexOffsetIntervalStep) && 
                   IndexOffsetIntervalMax.AreApproximatelyEqual(other.IndexOffsetIntervalMax) && 
                   DepthOffsetIntervalMin.AreApproximatelyEqual(other.DepthOffsetIntervalMin) && 
                   DepthOffsetIntervalStep.AreApproximatelyEqual(other.DepthOffsetIntervalStep) && 
                   DepthOffsetIntervalMax.AreApproximatelyEqual(other.DepthOffsetIntervalMax);
        }

        /// <summary>
        /// The runtime-type check means a subclass instance never equals a base instance, even when
        /// all nine values match.
        /// </summary>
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
        /// MemberwiseClone copies every field by value, because all nine are doubles. The clone
        /// therefore shares no state with the source, and changing one leaves the other as it was.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            var clone = MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
            return clone;
        }
    }
}

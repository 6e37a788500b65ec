/*
 * Describes the grid a total focusing method computation covers: a minimum, a step and a maximum
 * along scan, index and depth. Equals checks all nine bounds through
 * Comparison.AreApproximatelyEqual with its default tolerance, and the object overload requires
 * the exact runtime type. Clone gives an independent copy, and
 * TotalFocusingMethodContextGroupSetups.Clone uses it for its zone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        public double ScanOffsetIntervalMin;
        public double ScanOffsetIntervalStep;
        /// <summary>
        /// This name has a lowercase o, unlike its Min and Step siblings, and code that uses the
        /// field must spell it that way.
        /// </summary>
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

            return Comparison.AreApproximatelyEqual(ScanOffsetIntervalMin, other.ScanOffsetIntervalMin) &&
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
            if (obj is null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An object of a derived type is rejected here even when all of its fields match.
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
            // Every field is a double, so the shallow MemberwiseClone copy shares nothing with the
            // original, and a change to either one stays local to it.
            return this.MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

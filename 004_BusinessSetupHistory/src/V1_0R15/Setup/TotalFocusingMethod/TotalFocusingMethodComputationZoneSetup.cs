/*
 * Compares nine offset-interval doubles, three per axis, each through the two-argument
 * AreApproximatelyEqual overload and so with its default tolerance. Equals(object) first insists
 * on the exact runtime type, and Clone gives an independent copy.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R15.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Minimum, step and maximum of the scan, index and depth offsets for the TFM computation zone.
    /// ScanoffsetIntervalMax keeps its lowercase o, and Equals and any code using the member name
    /// depend on that exact spelling.
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// The fields come in Min, Step, Max order for scan, index and depth in turn. The class
        /// stores them as given, without relating them to one another.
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

            // The conditions are joined with &&, so the first value out of tolerance ends the
            // comparison; the order of the checks does not change the result.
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

            // Through this path, a derived-class instance never equals a base instance, even with
            // identical values.
            return obj.GetType() == this.GetType() && Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// MemberwiseClone copies all nine doubles, so changes to the clone never reach the
        /// original.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

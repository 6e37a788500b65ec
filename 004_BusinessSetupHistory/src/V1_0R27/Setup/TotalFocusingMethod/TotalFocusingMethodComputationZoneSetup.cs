using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R27.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Computation zone for TFM, expressed in voxels and in coordinate system
    /// </summary>
    public class TotalFocusingMethodComputationZoneSetup: IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Interval position minimum associated with scan axis offset
        /// </summary>
        public double ScanOffsetIntervalMin;

        /// <summary>
        /// Delta between each offset position in the interval associated to scan axis
        /// </summary>
        public double ScanOffsetIntervalStep;

        /// <summary>
        /// Interval position maximum associated with scan axis offset
        /// </summary>
        public double ScanoffsetIntervalMax;

        /// <summary>
        /// Interval position minimum associated with index axis position
        /// </summary>
        public double IndexOffsetIntervalMin;

        /// <summary>
        /// Delta between each offset position in the interval associated to index axis
        /// </summary>
        public double IndexOffsetIntervalStep;

        /// <summary>
        /// Interval position maximum associated with index axis position
        /// </summary>
        public double IndexOffsetIntervalMax;

        /// <summary>
        /// Interval position minimum associated with depth axis position
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Delta between each offset position in the interval associated to depth axis
        /// </summary>
        public double DepthOffsetIntervalStep;

        /// <summary>
        /// Interval position maximum associated with depth axis position
        /// </summary>
        public double DepthOffsetIntervalMax;


        public bool Equals(TotalFocusingMethodComputationZoneSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            // Every field uses Comparison's default tolerance. ScanoffsetIntervalMax keeps its own
            // spelling and pairs with ScanOffsetIntervalMin and ScanOffsetIntervalStep.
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
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check rejects subclasses, even when all nine values match.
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
            // Every field is a double, so the memberwise copy shares nothing with the source.
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

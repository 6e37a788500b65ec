/*
 * Defines the computation zone of the total focusing method as a minimum, step and maximum along
 * the scan, index and depth axes. Equality compares all nine doubles with the default tolerance,
 * and the object override first requires the same runtime type. Clone makes a member-wise copy,
 * which is complete because every field is a double.
 */
namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
    using System;

    using BaseUtil.Net.Math;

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

            // The checks short-circuit, so a different ScanOffsetIntervalMin stops before any
            // index or depth value is compared.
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

            // The runtime type check above guarantees this cast succeeds.
            return Equals((TotalFocusingMethodComputationZoneSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// MemberwiseClone returns an object of this same runtime type, so the as cast never yields
        /// null. Because the fields are all doubles, the copy shares no state with the source.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

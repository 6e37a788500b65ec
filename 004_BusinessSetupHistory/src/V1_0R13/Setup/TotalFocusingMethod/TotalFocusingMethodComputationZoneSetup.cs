/*
 * Defines the region a total focusing computation covers as a minimum, step and maximum along the
 * scan, index and depth offsets. Equality compares all nine values through
 * Comparison.AreApproximatelyEqual without an explicit tolerance. The object overload first
 * requires the exact runtime type, and Clone gives an independent copy.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod
{
    [Serializable]
    public class TotalFocusingMethodComputationZoneSetup : IEquatable<TotalFocusingMethodComputationZoneSetup>
    {
        /// <summary>
        /// Each axis is a min, step and max triple. No relation between them is enforced here, so a
        /// step of zero or a max below its min is stored as given.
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

        /// <summary>
        /// Checks null and identity first, then needs every one of the nine doubles to match; a
        /// single mismatch returns false.
        /// </summary>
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

        /// <inheritdoc />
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
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((TotalFocusingMethodComputationZoneSetup) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Equality is approximate, so a constant keeps hash codes equal for equal objects.
            return 0;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public TotalFocusingMethodComputationZoneSetup Clone()
        {
            // MemberwiseClone copies every field, and since all nine are doubles the copy shares
            // nothing with the original. It keeps the runtime type, so the cast does not yield
            // null.
            return this.MemberwiseClone() as TotalFocusingMethodComputationZoneSetup;
        }
    }
}

using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One context inside a group; every field is a value type.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;               // mm
        public double IndexOffset;              // mm
        public double DepthOffsetIntervalMin;   // mm
        public double DepthOffsetIntervalMax;   // mm
        public double GainOffset;

        /// <summary>
        /// Doubles compare within Comparison's default tolerance, since no third argument is given.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        /// <summary>
        /// Each step multiplies by 397 before the next XOR; unchecked lets the product wrap instead
        /// of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = Identifier;
                hashCode = (hashCode * 397) ^ ScanOffset.GetHashCode();
                hashCode = (hashCode * 397) ^ IndexOffset.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMin.GetHashCode();
                hashCode = (hashCode * 397) ^ DepthOffsetIntervalMax.GetHashCode();
                hashCode = (hashCode * 397) ^ GainOffset.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// A shallow copy is a full copy here because every field is a value type.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return (TotalFocusingMethodContextSetup) MemberwiseClone();
        }
    }
}

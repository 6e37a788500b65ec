/*
 * Describes one context within a total focusing method group by its identifier, its scan, index
 * and depth offsets, and a gain offset. It provides value equality, an Identifier-only hash code,
 * and a copy method.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;               // mm
        public double IndexOffset;              // mm
        public double DepthOffsetIntervalMin;   // mm
        public double DepthOffsetIntervalMax;   // mm
        public double GainOffset;

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The doubles use the helper's default tolerance, not the 1e-14 passed by the
            // phased-array setups.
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

            // Exact type match: an instance of a derived class never equals a base instance, even
            // with the same values.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        /// <summary>
        /// Only Identifier is hashed, since Equals compares the doubles within a tolerance.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is a value type, so the memberwise copy is fully independent of the
            // source.
            return (TotalFocusingMethodContextSetup) MemberwiseClone();
        }
    }
}

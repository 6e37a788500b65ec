/*
 * Holds one focusing context's identifier, scan and index offsets, depth interval bounds and gain
 * offset. It compares two contexts by value and copies one with Clone. The identifier is compared
 * exactly, and the doubles use the math helper's default tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;

        public double ScanOffset;

        public double IndexOffset;

        public double DepthOffsetIntervalMin;

        public double DepthOffsetIntervalMax;

        public double GainOffset;

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Identifier must match exactly, while the five doubles go through
            // AreApproximatelyEqual without an explicit tolerance.
            return Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin,
                    other.DepthOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax,
                    other.DepthOffsetIntervalMax) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact type check means a derived instance never equals a base instance through
            // this overload.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is a value type, so the memberwise copy is fully independent of the
            // source.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

/*
 * Describes one context inside a total focusing method group: an identifier, scan and index
 * offsets, a depth interval and a gain offset. Equals matches the identifier exactly and the
 * doubles with the default tolerance of Comparison.AreApproximatelyEqual, and the object overload
 * requires the exact runtime type.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod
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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A context with the same Identifier but a different offset is unequal, yet it still
            // hashes the same as the other.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // All fields are value types, so the shallow MemberwiseClone gives a fully separate
            // copy. TotalFocusingMethodContextGroupSetups.Clone calls this for each of its
            // contexts.
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

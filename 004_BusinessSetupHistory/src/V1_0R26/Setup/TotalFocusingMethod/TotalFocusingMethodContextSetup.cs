/*
 * Describes one total focusing method context by its identifier, scan and index offsets, a depth
 * interval and a gain offset, with value equality and a copy method. Identifier must match
 * exactly, while the five doubles go through Comparison.AreApproximatelyEqual without a tolerance
 * argument. The context group copies each of its contexts through Clone.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;

        #region Equality members
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other is null)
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
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so a derived instance never equals a base one and
            // the cast cannot fail.
            if (obj.GetType() != this.GetType())
                return false;
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }
        #endregion

        #region Cloning members
        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is a value type, so the memberwise copy is independent of the source.
            return (TotalFocusingMethodContextSetup)MemberwiseClone();
        }
        #endregion
    }
}

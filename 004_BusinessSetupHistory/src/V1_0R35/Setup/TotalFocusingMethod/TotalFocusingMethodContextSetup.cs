/*
 * Describes one total focusing method context by identifier, scan and index offsets, depth
 * interval and gain offset. Contexts are compared with Identifier exact and the doubles passed to
 * the Comparison.AreApproximatelyEqual overload without a tolerance argument. The type also copies
 * itself for TotalFocusingMethodContextGroupSetups.Clone.
 */
using BaseUtil.Net.Math;
using System;


namespace BusinessSetupHistory.V1_0R35.Setup.TotalFocusingMethod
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
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The integer Identifier is checked first, so contexts with different identifiers are
            // unequal whatever their offsets.
            return
                Identifier.Equals(other.Identifier) &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset); ;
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

            // Because the runtime types must be identical, as in the other total focusing method
            // setups, a derived instance never equals a base one.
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
            // Every field is a value type, so the memberwise copy is fully independent, Identifier
            // included.
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

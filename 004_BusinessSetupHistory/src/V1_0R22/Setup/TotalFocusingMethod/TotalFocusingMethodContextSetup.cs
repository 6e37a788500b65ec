/*
 * Places one total focusing context at a scan and index offset, with a depth range and a gain
 * offset, identified by an integer. Equality compares Identifier exactly and the five doubles
 * through Comparison.AreApproximatelyEqual, and it accepts only the exact same runtime type. Clone
 * makes the per-context copy used by TotalFocusingMethodContextGroupSetups.Clone.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.TotalFocusingMethod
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

            // Identifier is tested first, so contexts with different identifiers are rejected
            // before any double is compared.
            return
                Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
		        Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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

            // Instances of a derived type never equal instances of this type, even with matching
            // fields.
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
            // Every field is a value type, so the memberwise copy is fully independent of the
            // source.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

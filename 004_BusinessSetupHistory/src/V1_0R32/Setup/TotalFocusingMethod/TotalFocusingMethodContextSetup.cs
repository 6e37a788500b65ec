/*
 * Holds one context's identifier, scan and index offsets, depth offset interval and gain offset,
 * with tolerance-based equality and a memberwise clone. Identifier must match exactly, while the
 * five doubles use Comparison's default tolerance. Every field is a value type, so Clone yields a
 * copy that shares no state with its source. The group's Clone calls it for each context.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup:IEquatable<TotalFocusingMethodContextSetup>
    {
        #region Public fields

        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;

        #endregion

        #region Public functions

        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }
            
            if (ReferenceEquals(this, other))
            { return true; }

            // Any two contexts with different Identifiers are unequal, however close their offsets
            // are.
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
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type is compared, so a derived instance never equals a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }
        #endregion


        #region Clone

        public TotalFocusingMethodContextSetup Clone()
        {
            // MemberwiseClone returns object, and the as cast cannot yield null because the clone
            // has the same runtime type as this instance.
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
        #endregion
    }
}

/*
 * Holds one focusing context: an identifier, scan and index offsets, a depth interval and a gain
 * offset. Equals requires the exact runtime type and a matching identifier, then compares the
 * doubles approximately. Clone copies the context with MemberwiseClone.
 * TotalFocusingMethodContextGroupSetups compares lists of these with SequenceEqual and clones each
 * one when it clones a group.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;

        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;

        public double GainOffset;

        #region IEquatable implementation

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

            // Identifier must match exactly. The five doubles use the default tolerance of
            // AreApproximatelyEqual, so the hash below uses Identifier alone.
            bool isEqual = Identifier == other.Identifier &&
                           Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                           Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                           Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                           Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                           Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);

            return isEqual;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An instance of a derived type compares unequal here, even if its fields match.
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

        /// <summary>
        /// Every field is a value type, so the copy is fully independent of the source. The `as`
        /// cast always succeeds because MemberwiseClone keeps the runtime type.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

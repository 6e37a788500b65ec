/*
 * Holds one total focusing context: an identifier, scan and index offsets, a depth interval and a
 * gain offset. Equals matches Identifier exactly and the five doubles with the Comparison helper's
 * default margin. Equals(object) adds null, identity and exact-type checks. Clone returns a
 * field-by-field copy.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : System.IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;

        /// <summary>
        /// [m]
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// [m]
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// [m]
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// [m]
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// [dB]
        /// </summary>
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

            // The identifier alone does not decide equality. Two contexts with the same Identifier
            // but scan offsets of 0.010 and 0.020 are unequal.
            return Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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
            // An object of a derived type is rejected here even when every field matches.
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

        /// <summary>
        /// All fields are value types, so the copy is fully independent.
        /// TotalFocusingMethodContextGroupSetups.Clone calls this method for its per-context
        /// copies.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

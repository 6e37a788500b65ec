/*
 * Holds one total-focusing context: a scan and index position, a depth window and a gain offset,
 * tagged by Identifier. Equals matches Identifier exactly and the five doubles within the default
 * tolerance of AreApproximatelyEqual. Clone gives the context group's Clone a separate copy of
 * each context.
 */
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : System.IEquatable<TotalFocusingMethodContextSetup>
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

            // Identifier must match along with every offset. Contexts 1 and 2 at the same scan
            // offset of 10.0 therefore compare unequal.
            return Identifier == other.Identifier
                   && Math.Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && Math.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Math.Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Math.Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && Math.Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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

            // The runtime types must match exactly, so an instance of a derived type is rejected
            // before any value is compared.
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

        /// <summary>
        /// MemberwiseClone is enough here because every field is a value type, so the copy shares
        /// nothing with the source.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

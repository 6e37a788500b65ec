/*
 * Holds one TFM context: an identifier, scan and index offsets, a depth interval and a gain
 * offset, with approximate value equality and a copy method. TotalFocusingMethodContextGroupSetups
 * keeps these in an ordered list, compares them element by element and clones each one when it
 * clones the group.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextSetup : System.IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;

        public double ScanOffset;

        public double IndexOffset;

        public double DepthOffsetIntervalMin;

        public double DepthOffsetIntervalMax;

        public double GainOffset;

        /// <summary>
        /// Identifier must match exactly. The five doubles pass through
        /// Comparison.AreApproximatelyEqual at its default tolerance.
        /// </summary>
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

            return
                Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);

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

            // The exact type check means a derived context never equals a base one.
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
        /// Every field is a value type, so MemberwiseClone yields a fully independent copy.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}

/*
 * Describes a conventional transducer by ModelName, Serie and SerialNumber, a frequency and two
 * element records, rectangular and round, and defines value equality over all of them.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using BaseUtil.Net.Math;
    using System;

    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;
        /// <summary>
        /// Both element fields are compared. A transducer that sets only one of them therefore
        /// matches another only when the unused field is null on both sides.
        /// </summary>
        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

        public bool Equals(ConventionalTransducerSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Frequency is the only numeric field and the only one compared with this tolerance.
            // The strings are compared exactly, ordinal and case-sensitive.
            const double tolerance = 0.00000000000001;

            // ModelName and Serie may be null on either side; two nulls count as equal.
            // SerialNumber and both elements go through static Equals, so nulls are allowed there
            // and two nulls match.
            return string.Equals(this.ModelName, other.ModelName) &&
                   string.Equals(this.Serie, other.Serie) &&
                   Equals(this.SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(this.Frequency, other.Frequency, tolerance) &&
                   Equals(this.RectangularElement, other.RectangularElement) &&
                   Equals(this.RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalTransducerSetup transducerSetup && this.Equals(transducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

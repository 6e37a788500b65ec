using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
{
    /// <summary>
    /// One conventional transducer: identity strings, frequency, and a rectangular or round
    /// element.
    /// </summary>
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;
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

            // ModelName and Serie may be null on either side; two nulls count as equal.
            // SerialNumber and both element shapes accept null on either side, and null matches
            // null. Frequency uses a 1E-14 tolerance.
            return string.Equals(ModelName, other.ModelName) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1E-14) &&
                   Equals(RectangularElement, other.RectangularElement) &&
                   Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            ConventionalTransducerSetup otherConverted = other as ConventionalTransducerSetup;
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

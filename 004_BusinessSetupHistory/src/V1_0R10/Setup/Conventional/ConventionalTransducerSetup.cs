using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;

        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

        /// <summary>
        /// ModelName and Serie may be null on either side; two nulls count as equal. SerialNumber
        /// and both element shapes use the null-safe static Equals, so two missing shapes compare
        /// equal.
        /// </summary>
        public bool Equals(ConventionalTransducerSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return string.Equals(ModelName, other.ModelName) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(RectangularElement, other.RectangularElement) &&
                   Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

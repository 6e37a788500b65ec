using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.Conventional
{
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
            // SerialNumber and both element shapes may be null on either side, and two nulls match.
            return string.Equals(ModelName, other.ModelName)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Frequency.AreApproximatelyEqual(other.Frequency, 1e-14)
                   && Equals(RectangularElement, other.RectangularElement)
                   && Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalTransducerSetup transducerSetup && Equals(transducerSetup);
        }

        public override int GetHashCode() =>base.GetHashCode();
    }
}

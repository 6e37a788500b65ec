using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public String ModelName;

        public String Serie;

        public String SerialNumber;
        
        public double Frequency;

        public ConventionalRectangularElementSetup RectangularElement;

        public ConventionalRoundElementSetup RoundElement;

        public bool Equals(ConventionalTransducerSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ModelName and Serie may be null on either side; two nulls count as equal.
            // SerialNumber may be null. The rectangular and round elements may each be null,
            // matching only a null on the other side.
            return string.Equals(ModelName, other.ModelName)
                   && string.Equals(Serie, other.Serie)
                   && Object.Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency)
                   && Object.Equals(RectangularElement, other.RectangularElement)
                   && Object.Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            var conventionalTransducerSetup = other as ConventionalTransducerSetup;

            return conventionalTransducerSetup != null && Equals(conventionalTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

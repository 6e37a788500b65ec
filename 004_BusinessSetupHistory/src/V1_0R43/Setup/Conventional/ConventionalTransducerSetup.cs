using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup.Conventional
{
    public class ConventionalTransducerSetup : System.IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;
        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

        public bool Equals(ConventionalTransducerSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // ModelName and Serie may be null on either side; two nulls count as equal.
            // SerialNumber and both element shapes go through object.Equals, so null on both sides
            // counts as equal.
            return string.Equals(ModelName, other.ModelName) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Frequency.AreApproximatelyEqual(other.Frequency) &&
                   Equals(RectangularElement, other.RectangularElement) &&
                   Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            var t = other as ConventionalTransducerSetup;
            return t != null && Equals(t);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

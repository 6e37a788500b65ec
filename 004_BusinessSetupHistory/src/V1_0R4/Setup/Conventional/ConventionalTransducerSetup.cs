using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
{
    /// <summary>
    /// Design class describing a conventional transducer setup.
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
            // SerialNumber and both element shapes compare null-safely, so an unset shape matches
            // only another unset shape. Frequency uses a 1e-14 tolerance.
            return string.Equals(ModelName, other.ModelName)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                   && Equals(RectangularElement, other.RectangularElement)
                   && Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            var o = other as ConventionalTransducerSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

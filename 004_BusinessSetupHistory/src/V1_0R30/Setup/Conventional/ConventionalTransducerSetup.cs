using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalTransducerSetup
    /// <summary>
    /// Description of a conventional transducer.
    /// </summary>
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;

        /// <summary>
        /// Both element shapes are stored and compared, and nothing here enforces that only one is
        /// set.
        /// </summary>
        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalTransducerSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ModelName and Serie may be null on either side; two nulls count as equal.
            // SerialNumber and both element shapes use static equality, so a null on both sides
            // counts as equal. Frequency may differ by the 1e-14 tolerance.
            return string.Equals(ModelName, other.ModelName)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                   && Equals(RectangularElement, other.RectangularElement)
                   && Equals(RoundElement, other.RoundElement);
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTransducerSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

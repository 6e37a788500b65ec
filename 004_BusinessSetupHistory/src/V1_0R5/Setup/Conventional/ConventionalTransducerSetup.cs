using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    /// <summary>
    /// Setup description for a conventional tranducer
    /// </summary>
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;
        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

        #region Equals

        /// <summary>
        /// ModelName and Serie may be null on either side; two nulls count as equal. SerialNumber
        /// and both element shapes may be null, and null matches only null.
        /// </summary>
        public bool Equals(ConventionalTransducerSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                string.Equals(ModelName, other.ModelName) &&
                string.Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                Equals(RectangularElement, other.RectangularElement) &&
                Equals(RoundElement, other.RoundElement);
        }

        #endregion

        #region Implementation of object
        
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

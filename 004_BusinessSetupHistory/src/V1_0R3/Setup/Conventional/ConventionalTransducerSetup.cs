/*
 * Describes a conventional transducer by ModelName, Serie, SerialNumber, frequency and its element
 * geometry, and compares transducers by value, with the frequency compared within tolerance.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        #region Methods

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

            // string.Equals and the static object.Equals both treat two nulls as equal and one
            // null as different, so an unset serial number matches only another unset one. The
            // element checks then pass to the rectangular and round element comparisons.
            return string.Equals(ModelName, other.ModelName) && string.Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber)
                && Comparison.AreApproximatelyEqual(Frequency, other.Frequency)
                && Equals(RectangularElement, other.RectangularElement) && Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalTransducerSetup && this.Equals(other as ConventionalTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;
        /// <summary>
        /// Both element fields take part in equality, each through object.Equals, so null on both
        /// transducers passes.
        /// </summary>
        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

    #endregion
    }
}

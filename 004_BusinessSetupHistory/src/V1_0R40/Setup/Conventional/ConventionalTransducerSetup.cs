/*
 * Describes a conventional transducer: its identifying strings, its frequency, and rectangular and
 * round element shapes. Equality is by value, exact on every field except frequency, and the
 * object overload accepts any instance that pattern-matches the type.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.Conventional
{
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;
        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

        #region IEquatable<ConventionalTransducerSetup>
        /// <summary>
        /// Frequency is compared within 1e-14 through Comparison.AreApproximatelyEqual rather than
        /// exactly. The checks short-circuit at the first field that differs.
        /// </summary>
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
            // SerialNumber and both element shapes go through static Equals, so null matches null.
            return string.Equals(ModelName, other.ModelName)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                   && Equals(RectangularElement, other.RectangularElement)
                   && Equals(RoundElement, other.RoundElement);
        }
        #endregion

        #region Overrides
        public override bool Equals(object other)
        {
            // The pattern test turns null and unrelated types into false, and it lets a derived
            // instance compare through the typed Equals.
            return (other is ConventionalTransducerSetup setup) && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

/*
 * Describes a conventional transducer by its identification strings, frequency and element shape,
 * and compares them by value.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.Conventional
{
    public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Frequency;
        /// <summary>
        /// Either element object may be null, and Equals treats two nulls as matching, so
        /// transducers that both carry only one shape still compare cleanly.
        /// </summary>
        public ConventionalRectangularElementSetup RectangularElement;
        public ConventionalRoundElementSetup RoundElement;

        /// <summary>
        /// Returns false on null and true on the same instance. Otherwise the strings compare
        /// ordinally and case-sensitively, so model names that differ only in letter case fail.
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
            // SerialNumber goes through static Equals and may be null.
            return string.Equals(ModelName, other.ModelName) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(RectangularElement, other.RectangularElement) &&
                   Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            ConventionalTransducerSetup otherSetup = other as ConventionalTransducerSetup;
            // Rejects other types before calling the typed overload.
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

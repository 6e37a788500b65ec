/*
 * Describes a conventional transducer by ModelName, Serie, SerialNumber, frequency and element
 * shape. Two transducers are compared field by field, and the shape comparison is handed to the
 * rectangular and round element types.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.Conventional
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
                return false;

            if (this == other)
                return true;

            // object.Equals on strings compares them ordinally and case-sensitively, so "ABC" and
            // "abc" differ, while two null strings are equal.
            return Equals(ModelName, other.ModelName) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Frequency.AreApproximatelyEqual(other.Frequency, 1e-14) &&
                   Equals(RectangularElement, other.RectangularElement) &&
                   Equals(RoundElement, other.RoundElement);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalTransducerSetup otherConventionalTransducer && Equals(otherConventionalTransducer);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

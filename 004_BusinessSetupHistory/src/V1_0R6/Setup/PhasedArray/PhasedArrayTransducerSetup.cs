using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    /// <summary>
    /// The element list and both axes take part in equality. Any change to a single element makes
    /// two transducers unequal.
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;

        public string Serie;

        public string SerialNumber;

        public DateTime ProgrammationDate;
        
        public double Frequency;

        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        public List<PhasedArrayElementSetup> Elements;

        public double Elevation;

        public string Housing;

        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing may be null on either side. ProgrammationDate compares
            // exactly, while Frequency and Elevation compare within the tolerance of
            // Comparison.AreApproximatelyEqual. Elements compare in order.
            return string.Equals(Model, other.Model)
                && string.Equals(Serie, other.Serie)
                && Object.Equals(SerialNumber, other.SerialNumber)
                && ProgrammationDate.Equals(other.ProgrammationDate)
                && Comparison.AreApproximatelyEqual(Frequency, other.Frequency)
                && Object.Equals(PrimaryAxis, other.PrimaryAxis)
                && Object.Equals(SecondaryAxis, other.SecondaryAxis)
                && Enumerable.SequenceEqual(Elements, other.Elements)
                && Comparison.AreApproximatelyEqual(Elevation, other.Elevation)
                && String.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayTransducerSetup;

            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.PhasedArray
{
    /// <summary>
    /// Transducer identity and layout, compared field by field. Only Frequency and Elevation use
    /// the approximate comparison; the rest must match exactly.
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
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model and Serie are called through, so they must not be null. SerialNumber and
            // Housing may be null on both sides. DateTime.Equals compares ticks only and ignores
            // Kind. Elements must match in order.
            return Model.Equals(other.Model)
                   && Serie.Equals(other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && ProgrammationDate.Equals(other.ProgrammationDate)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency)
                   && Equals(PrimaryAxis, other.PrimaryAxis)
                   && Equals(SecondaryAxis, other.SecondaryAxis)
                   && Elements.SequenceEqual(other.Elements)
                   && Comparison.AreApproximatelyEqual(Elevation, other.Elevation)
                   && string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayTransducerSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

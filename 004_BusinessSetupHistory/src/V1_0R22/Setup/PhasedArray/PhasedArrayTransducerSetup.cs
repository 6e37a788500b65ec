using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
{
    /// <summary>
    /// Describes a phased-array transducer: identification strings, programming date, frequency,
    /// primary and secondary axis layouts, element list, elevation, housing and probe
    /// configuration. No field is initialized, so Elements and both axes start null. Equality walks
    /// the fields in a fixed order: strings and nested axes null-safely, doubles within 1e-14, and
    /// the date and configuration type exactly.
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

        public ProbeConfigurationType ProbeConfigurationType;

        /// <summary>
        /// ProgrammationDate is compared with DateTime.Equals, which looks only at ticks, so dates
        /// with equal ticks but a different Kind still match. Frequency and Elevation must agree
        /// within 1e-14.
        /// </summary>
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

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber, Housing and both axes may be null on either side, and two nulls match.
            // Elements compare in order, so a reordered list is unequal.
            return string.Equals(Model, other.Model)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && ProgrammationDate.Equals(other.ProgrammationDate)
                   && Frequency.AreApproximatelyEqual(other.Frequency, 1e-14)
                   && Equals(PrimaryAxis, other.PrimaryAxis)
                   && Equals(SecondaryAxis, other.SecondaryAxis)
                   && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
                   && Elevation.AreApproximatelyEqual(other.Elevation, 1e-14)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            // The pattern match rejects null and unrelated types; derived instances pass on to the
            // typed Equals.
            return obj is PhasedArrayTransducerSetup other && Equals(other);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}

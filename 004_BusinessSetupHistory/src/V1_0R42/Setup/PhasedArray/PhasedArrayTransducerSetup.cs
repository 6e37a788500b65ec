/*
 * Describes a phased-array transducer: identifying text and housing, programming date, frequency,
 * elevation, configuration type, the two axis layouts and the per-element list. Equals walks these
 * fields in order. It uses a 1e-14 tolerance for Frequency and Elevation, static object.Equals for
 * the axis layouts, and a pairwise comparison of Elements that relies on the value equality of
 * PhasedArrayElementSetup.
 */
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BaseUtil.Net.Math;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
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
            // SerialNumber and Housing may be null. DateTime.Equals compares ticks only and ignores
            // Kind.
            return string.Equals(Model, other.Model) &&
                   string.Equals(this.Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 0.00000000000001) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   (ReferenceEquals(this.Elements, other.Elements) || (this.Elements != null && other.Elements != null && this.Elements.SequenceEqual(other.Elements))) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 0.00000000000001) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   string.Equals(this.Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayTransducerSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;
        public double Frequency;
        /// <summary>
        /// Either axis may be null; a null axis matches only another null axis, and a non-null pair
        /// is compared by PhasedArrayAxisLayoutSetup.Equals with its 1e-14 tolerance.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// Element order matters: SequenceEqual compares pairwise via
        /// PhasedArrayElementSetup.Equals, so the same elements listed in another order make two
        /// transducers unequal.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
        public ProbeConfigurationType ProbeConfigurationType;
    }
}

/*
 * Describes one phased-array transducer: Model, Serie and SerialNumber strings, a
 * ProgrammationDate, a frequency, primary and secondary axis layouts, an element list, an
 * elevation, a housing and a configuration type. Value equality checks the fields in turn, the
 * doubles approximately and the rest exactly, and descends into both axis layouts and every
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public String Model;
        public String Serie;
        public String SerialNumber;
        public DateTime ProgrammationDate;
        public Double Frequency;
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        public List<PhasedArrayElementSetup> Elements;
        public Double Elevation;
        public String Housing;
        public ProbeConfigurationType ProbeConfigurationType;

        /// <summary>
        /// DateTime.Equals compares ticks only, so dates with equal ticks but different Kind match.
        /// The axes go through static Object.Equals into PhasedArrayAxisLayoutSetup.Equals. The
        /// elements go through PhasedArrayElementSetup.Equals, which is exact on all its fields.
        /// </summary>
        public Boolean Equals(PhasedArrayTransducerSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing may be null on either side. Elements compare in order.
            return string.Equals(Model, other.Model) &&
                    string.Equals(Serie, other.Serie) &&
                    Equals(SerialNumber, other.SerialNumber) &&
                    ProgrammationDate.Equals(other.ProgrammationDate) &&
                    Comparison.AreApproximatelyEqual(Frequency, other.Frequency) &&
                    Equals(PrimaryAxis, other.PrimaryAxis) &&
                    Equals(SecondaryAxis, other.SecondaryAxis) &&
                    (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                    Comparison.AreApproximatelyEqual(Elevation, other.Elevation) &&
                    ProbeConfigurationType == other.ProbeConfigurationType &&
                    string.Equals(Housing,other.Housing);
        }

        public override Boolean Equals(Object obj)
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

/*
 * Describes a phased-array transducer: identification strings, a programming date, frequency,
 * primary and secondary axis layouts, an element list, elevation and housing. Equality requires
 * every field to match, with frequency and elevation compared at a 1e-14 tolerance and the axes
 * and elements through their own Equals.
 */
namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Math;

    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;
        public double Frequency;
        /// <summary>
        /// Compared through the static object.Equals, so two null axes count as equal.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;

        /// <summary>
        /// Model, Serie, SerialNumber and Housing are compared null-safely. Elements match when both
        /// are null, or both are non-null and match in order. DateTime.Equals compares ticks only,
        /// ignoring Kind.
        /// </summary>
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // For Elements, ReferenceEquals covers both being null or the same list; if exactly
            // one is null the term is false, and lists [a, b] and [b, a] also fail because
            // SequenceEqual matches by position.
            return string.Equals(Model, other.Model) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                   string.Equals(Housing, other.Housing);

        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

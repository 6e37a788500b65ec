/*
 * Describes a phased-array transducer: identification strings, a programming date, frequency, two
 * axis layouts, the element list, elevation, housing and configuration type. Equality compares
 * every field, the doubles within 1e-14.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
{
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
        public Enums.ProbeConfigurationType ProbeConfigurationType;

        /// <summary>
        /// PrimaryAxis and SecondaryAxis go through object.Equals, so two nulls match and otherwise
        /// that type's Equals decides. Each pair of elements is compared by
        /// PhasedArrayElementSetup's typed Equals, so Enabled, Number and both indices must all
        /// match exactly.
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
            // SerialNumber may be null. Elements compare in order. ProgrammationDate compares ticks
            // only and ignores DateTimeKind. Housing uses string ==, which is ordinal.
            return string.Equals(Model, other.Model)
                && string.Equals(Serie, other.Serie)
                && Equals(SerialNumber, other.SerialNumber)
                && ProgrammationDate.Equals(other.ProgrammationDate)
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                && Equals(PrimaryAxis, other.PrimaryAxis)
                && Equals(SecondaryAxis, other.SecondaryAxis)
                && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
                && ProbeConfigurationType == other.ProbeConfigurationType
                && Housing == other.Housing;
        }

        public override bool Equals(object obj)
        {
            var transducerSetup = obj as PhasedArrayTransducerSetup;
            // as gives null for other types, and the null check returns false for them.
            return transducerSetup != null && Equals(transducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

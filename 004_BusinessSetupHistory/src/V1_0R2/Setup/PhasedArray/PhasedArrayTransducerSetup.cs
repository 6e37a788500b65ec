/*
 * Describes a phased-array transducer by model strings, a programming date, frequency, two axis
 * layouts, the element list, elevation and housing. Equals compares all of them and stops at the
 * first mismatch.
 */
using System;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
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

        /// <summary>
        /// Both Comparison classes are written in full because one belongs to BaseUtil.Net.Math and
        /// the other to BaseUtil.Net.Collections, and neither namespace is imported.
        /// DateTime.Equals compares ticks only, so dates with the same ticks but a different Kind
        /// count as equal. Elements go through IsContentEqual rather than SequenceEqual.
        /// </summary>
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The strings and the nested
            // parts may be null on either side. Frequency and Elevation allow a 1e-14 tolerance.
            return string.Equals(Model, other.Model) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   BaseUtil.Net.Collections.Comparison.IsContentEqual(Elements, other.Elements) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                   string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayTransducerSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Describes a phased-array transducer: identifying strings, a ProgrammationDate, frequency, two
 * axis layouts, an element list, elevation and housing. Equals walks every field, comparing
 * doubles within 1e-14, the axes through their own Equals, and the elements through a content
 * comparison from the same utility library.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;
        public double Frequency;
        /// <summary>
        /// Both axes may be null; the static Equals used for them treats two nulls as equal and a
        /// single null as unequal.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// Elements compare through IsContentEqual rather than List&lt;T&gt;.Equals, which would
        /// only test whether both fields hold the same list instance.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;

        /// <summary>
        /// The checks run in declaration order and stop at the first mismatch, so an unequal Model
        /// skips the element comparison entirely.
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
            // SerialNumber and Housing compare null-safely. String comparison is ordinal and
            // case-sensitive. ProgrammationDate compares by ticks and ignores DateTimeKind.
            // Frequency and Elevation use a 1e-14 tolerance.
            return string.Equals(Model, other.Model)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && ProgrammationDate.Equals(other.ProgrammationDate)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                   && Equals(PrimaryAxis, other.PrimaryAxis)
                   && Equals(SecondaryAxis, other.SecondaryAxis)
                   && BaseUtil.Net.Collections.Comparison.IsContentEqual(Elements, other.Elements)
                   && Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
                   && string.Equals(Housing, other.Housing);
        }

        /// <summary>
        /// Null or another type yields false.
        /// </summary>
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

/*
 * Describes a phased array transducer: identity strings, a programming date, frequency, primary
 * and secondary axis layouts, its element list, elevation and housing. Equals(object) rejects null
 * and other types. The typed Equals compares the strings and the date exactly and frequency and
 * elevation approximately, and hands the axes and the elements to their own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;
        public double Frequency;

        /// <summary>
        /// PrimaryAxis and SecondaryAxis go through static object.Equals, so each may be null and
        /// two nulls count as equal.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// The same list instance short-circuits without walking the items, and a null list never
        /// equals a non-null one, even an empty one.
        /// </summary>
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

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing may be null on both sides. DateTime.Equals compares ticks
            // only and ignores Kind. Elements compare in order.
            return string.Equals(Model, other.Model)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && ProgrammationDate.Equals(other.ProgrammationDate)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency)
                   && Equals(PrimaryAxis, other.PrimaryAxis)
                   && Equals(SecondaryAxis, other.SecondaryAxis)
                   && (ReferenceEquals(Elements, other.Elements)
                       || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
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

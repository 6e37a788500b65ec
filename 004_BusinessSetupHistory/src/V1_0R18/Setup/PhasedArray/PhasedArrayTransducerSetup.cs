/*
 * Describes one phased array transducer: identifying strings and a programming date, a frequency
 * and an elevation, a layout for each axis, the element list and a housing. Equality compares all
 * of these, descending into the axis layouts and into each element, with the two doubles matched
 * within a 1e-14 tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using SetupHistoryConverter;
using BusinessSetupHistory.V1_0R17.Setup;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
	[Serializable]
	public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
	{
		public string Model;
		public string Serie;
        public string SerialNumber;
		public DateTime ProgrammationDate;
		public double Frequency;
		/// <summary>
		/// Each axis is compared through object.Equals, which reaches PhasedArrayAxisLayoutSetup's
		/// Equals when both are set and treats two null axes as equal.
		/// </summary>
		public PhasedArrayAxisLayoutSetup PrimaryAxis;
		public PhasedArrayAxisLayoutSetup SecondaryAxis;
		/// <summary>
		/// Unlike the list fields in the output setups, this list has no initializer, so it is null
		/// until it is assigned.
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
            // ProgrammationDate compares by ticks only, so equal ticks with a different
            // DateTimeKind still match. Elements compare in order. Housing may be null.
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

        /// <summary>
        /// A null or foreign-typed argument returns false before the typed Equals runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherSetup = obj as PhasedArrayTransducerSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

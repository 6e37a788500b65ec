/*
 * Describes a phased-array transducer: its identifying strings, programming date, frequency, two
 * axis layouts, element list, elevation, housing and configuration type. Equals uses exact checks
 * for the strings, date and enum, and a tolerance argument of 1e-14 for Frequency and Elevation.
 * It defers the axes and each element to their own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        #region Public properties

        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;
        public double Frequency;
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// This field has no initializer, so a new instance starts with null here.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
        public ProbeConfigurationType ProbeConfigurationType;
        #endregion

        #region Equality members
        /// <summary>
        /// The ReferenceEquals test on Elements covers both the same list and two nulls.
        /// SequenceEqual runs only when both lists exist, so a null list against an empty list is
        /// unequal.
        /// </summary>
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing may be null. Elements compare in order. DateTime.Equals
            // compares ticks only, so dates that differ only in Kind count as equal.
            return string.Equals(Model, other.Model) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type becomes null here, which yields false.
            PhasedArrayTransducerSetup setup = obj as PhasedArrayTransducerSetup;
            return (!ReferenceEquals(setup, null) && this.Equals(setup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

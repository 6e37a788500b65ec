/*
 * Describes a transducer: identifying strings, a programming date, a frequency, primary and
 * secondary axis layouts, the element list, an elevation, a housing and a configuration type.
 * Equality runs through all of them and hands the axes and the elements to their own types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        /// <summary>
        /// Compared with DateTime.Equals, which matches on ticks only, so two dates that differ in
        /// Kind but not in ticks count as equal.
        /// </summary>
        public DateTime ProgrammationDate;
        public double Frequency;
        /// <summary>
        /// Both axes are compared through static object.Equals and reach
        /// PhasedArrayAxisLayoutSetup.Equals when both sides are set.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// When both lists exist they must have the same length and match position by position
        /// under PhasedArrayElementSetup.Equals, so a reordered element list is unequal.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
        public ProbeConfigurationType ProbeConfigurationType;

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
            // SerialNumber and Housing go through null-tolerant calls.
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
                   string.Equals(Housing, other.Housing);
        }

        /// <summary>
        /// A null or foreign object fails the as-cast and gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = obj as PhasedArrayTransducerSetup;
            return other != null && Equals(other);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Describes a phased array transducer: identification strings, programming date, frequency,
 * primary and secondary axis layouts, element list, elevation, housing and configuration type. Two
 * transducers are compared field by field. The doubles use a 1e-14 tolerance, the axis layouts use
 * PhasedArrayAxisLayoutSetup's Equals, and the elements use PhasedArrayElementSetup's exact
 * Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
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

        /// <summary>
        /// An empty list and a null list are unequal, because the null check fails before
        /// SequenceEqual runs.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;

        public double Elevation;

        public string Housing;

        public ProbeConfigurationType ProbeConfigurationType;

        /// <summary>
        /// Frequency and Elevation tolerate 1e-14 and every other field must match exactly. The
        /// &amp;&amp; chain stops at the first difference, so the element list is not walked once
        /// an earlier field differs.
        /// </summary>
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing accept null. DateTime.Equals compares ticks only. Elements
            // compare in order.
            return
                string.Equals(Model, other.Model)
                && string.Equals(Serie, other.Serie)
                && Equals(SerialNumber, other.SerialNumber)
                && ProgrammationDate.Equals(other.ProgrammationDate)
                && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                && Equals(PrimaryAxis, other.PrimaryAxis)
                && Equals(SecondaryAxis, other.SecondaryAxis)
                && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
                && Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
                && ProbeConfigurationType == other.ProbeConfigurationType
                && string.Equals(Housing, other.Housing);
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

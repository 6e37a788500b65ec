/*
 * Describes one phased-array transducer: identification strings and a programming date, the
 * frequency, primary and secondary axis layouts, the element list, elevation, housing and probe
 * configuration type. Equals walks every field in one short-circuit chain and hands the axes and
 * elements to their own Equals; hashing is left to the base object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;

        public double Frequency;

        //Layout
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        /// <summary>
        /// Both axes are compared with the static object.Equals, so two null axes count as equal.
        /// Otherwise the axis layout's own Equals decides, with its 1E-14 tolerance.
        /// </summary>
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// Not initialized, so it is null until it is assigned.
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
            // SerialNumber and Housing use null-safe static calls. DateTime.Equals compares ticks
            // only, so Kind is ignored. Elements compare in order.
            return string.Equals(Model, other.Model) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1E-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation,1E-14) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            var asPhasedArrayTransducer = obj as PhasedArrayTransducerSetup;
            // A null or another type fails the cast and returns false.
            return asPhasedArrayTransducer != null && Equals(asPhasedArrayTransducer);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

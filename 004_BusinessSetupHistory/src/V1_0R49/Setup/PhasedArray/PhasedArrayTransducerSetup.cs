/*
 * Describes one transducer of a phased-array probe. It holds the identity strings, programming
 * date, frequency, layout along the primary and secondary axes, per-element settings, elevation,
 * housing and configuration type. PhasedArrayProbeSetup holds one as Pulser and one as Receiver
 * and compares them through the Equals methods here, which compare the axes and elements by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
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
        /// Unlike the lists in the connector and technology setups, Elements has no initializer, so
        /// it stays null until assigned; Equals accepts that case.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
        public ProbeConfigurationType ProbeConfigurationType;

        #region Equality Members

        /// <summary>
        /// Frequency and Elevation match within 1E-14. The two axes match when both are null or
        /// when the axis setup's own Equals agrees.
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
            // SerialNumber and Housing accept null. DateTime.Equals compares ticks only, so dates
            // that differ only in Kind are equal. Elements compare in order.
            return string.Equals(Model, other.Model) && string.Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) &&
                ProgrammationDate.Equals(other.ProgrammationDate) && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1E-14) &&
                Equals(PrimaryAxis, other.PrimaryAxis) && Equals(SecondaryAxis, other.SecondaryAxis)
                && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) && Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1E-14) &&
                (ProbeConfigurationType == other.ProbeConfigurationType) && String.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a transducer setup becomes null and yields false.
            PhasedArrayTransducerSetup otherPhasedArrayTransducerSetup = obj as PhasedArrayTransducerSetup;
            return otherPhasedArrayTransducerSetup != null && Equals(otherPhasedArrayTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

/*
 * Records one phased array transducer: its model, series and serial number, programming date,
 * frequency, primary and secondary axis layouts, per-element settings, elevation, housing and
 * configuration type. Equals decides when two records describe the same transducer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        #region Fields

        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;
        public double Frequency;
        /// <summary>
        /// Axis equality compares Type and ElementQuantity exactly, and CasingLength, ElementGap,
        /// ElementLength and ReferencePoint within 1e-14.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        /// <summary>
        /// May be null; the static Equals below treats two null axes as equal.
        /// </summary>
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// Each entry carries Enabled, Number, PrimaryIndex and SecondaryIndex, and
        /// PhasedArrayElementSetup equality compares all four exactly.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
        public ProbeConfigurationType ProbeConfigurationType;

        #endregion

        #region Equatable

        /// <summary>
        /// Frequency and Elevation match within 1e-14, but the programming date must match to the
        /// tick, so two dates one tick apart make the records unequal.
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
            // SerialNumber and Housing are null-safe. Elements compare in order. DateTime equality
            // compares ticks only and ignores Kind.
            return string.Equals(Model, other.Model) && string.Equals(Serie, other.Serie) && 
			       Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) && Equals(SecondaryAxis, other.SecondaryAxis) &&
                   (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayTransducerSetup;
            return other != null && Equals(other);
        }

        //When overriding Equals(), have to override GetHashCode()
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

/*
 * Describes one phased-array transducer: identity text, programming date, frequency, primary and
 * secondary axis layouts, element list, elevation, housing and configuration type. Equality goes
 * deep into the parts. Axis layouts are compared by PhasedArrayAxisLayoutSetup and elements by
 * PhasedArrayElementSetup, so the nested parts follow those classes' rules. Frequency and
 * Elevation use a 1e-14 tolerance here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        #region Properties

        public String Model;
        public String Serie;
        public String SerialNumber;
        public DateTime ProgrammationDate;
        public double Frequency;
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;
        /// <summary>
        /// Elements has no initializer and stays null until a caller assigns it.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
        public ProbeConfigurationType ProbeConfigurationType;
        #endregion
        #region Public functions

        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing may be null. ProgrammationDate is compared by ticks, so any
            // time-of-day difference counts. Elements compare in order.
            return string.Equals(Model, other.Model) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) && Equals(SecondaryAxis, other.SecondaryAxis) &&
                   (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) && ProbeConfigurationType == other.ProbeConfigurationType &&
                   string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            // The as cast makes a null or foreign argument yield false without entering the typed
            // comparison.
            PhasedArrayTransducerSetup transducer = obj as PhasedArrayTransducerSetup;
            return transducer != null && Equals(transducer);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}

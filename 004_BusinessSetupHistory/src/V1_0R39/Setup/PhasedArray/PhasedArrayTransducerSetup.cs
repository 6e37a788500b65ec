/*
 * Describes a phased-array transducer: identity strings, a programming date, frequency, primary
 * and secondary axis layouts, an element list, elevation, housing and configuration type. Equals
 * compares these in sequence and stops at the first mismatch. The doubles use a 1e-14 tolerance,
 * the axes go to PhasedArrayAxisLayoutSetup's equality, and the elements go to
 * PhasedArrayElementSetup's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        #region Public Methods
        /// <summary>
        /// Model, Serie and Elements may be null on either side; two nulls count as equal.
        /// SerialNumber and Housing may be null on either side.
        /// </summary>
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return string.Equals(Model, other.Model)
                && (string.Equals(Serie, other.Serie))
                && (Equals(SerialNumber, other.SerialNumber))
                && (ProgrammationDate.Equals(other.ProgrammationDate))
                && (Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14))
                && (Equals(PrimaryAxis, other.PrimaryAxis))
                && (Equals(SecondaryAxis, other.SecondaryAxis))
                && (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
                && (Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14))
                && (ProbeConfigurationType == other.ProbeConfigurationType)
                && (string.Equals(Housing, other.Housing));
        }

        public override bool Equals(Object obj)
        {
            PhasedArrayTransducerSetup toCompare = obj as PhasedArrayTransducerSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public string Model;
        public string Serie;
        public string SerialNumber;
        public DateTime ProgrammationDate;

        /// <summary>
        /// in megahertz.
        /// </summary>
        public double Frequency;
        public PhasedArrayAxisLayoutSetup PrimaryAxis;
        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        /// <summary>
        /// May be null; Equals handles a null list on either side.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;
        public double Elevation;
        public string Housing;
        public ProbeConfigurationType ProbeConfigurationType;
        #endregion
    }
}

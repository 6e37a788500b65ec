using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R25.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Phased array transducer setup
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        // === Physical object identification

        /// <summary>
        /// Model name
        /// </summary>
        public string Model;

        /// <summary>
        /// Serie name
        /// </summary>
        public string Serie;

        /// <summary>
        /// Serial number
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Date of saturation of the problem in memory
        /// </summary>
        public DateTime ProgrammationDate;

        /// <summary>
        /// Transducer frequency
        /// </summary>
        public double Frequency;

        /// <summary>
        /// Probe transducer
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        /// <summary>
        /// Compared null-safely, so two transducers without a secondary axis compare equal on this
        /// field.
        /// </summary>
        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        /// <summary>
        /// Element list
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;

        /// <summary>
        /// Element height in millimeter
        /// </summary>
        public double Elevation;

        /// <summary>
        /// Type of housing
        /// </summary>
        public string Housing;

        /// <summary>
        /// Phased array probe types
        /// </summary>
        public ProbeConfigurationType ProbeConfigurationType;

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

        public override bool Equals(object obj) => Equals(obj as PhasedArrayTransducerSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}

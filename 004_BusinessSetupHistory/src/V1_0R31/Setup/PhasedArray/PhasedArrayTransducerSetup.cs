using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// class for defining the phased array transducer setup
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;

        public string Serie;

        public string SerialNumber;

        /// <summary>
        /// Equals DateTime.MinValue and is compared exactly, tick for tick.
        /// </summary>
        public DateTime ProgrammationDate = new DateTime(1, 1, 1,0,0,0);

        public double Frequency = 0;

        /// <summary>
        /// Both axes may be null, and equality treats two null axes as equal.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        /// <summary>
        /// Elements has no initializer. Equals treats two null lists as equal.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;

        public double Elevation = 0;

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
            // SerialNumber and Housing are null-safe. Element order matters, and doubles match
            // within 1e-14.
            return string.Equals(Model, other.Model) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 0.0000000000000100) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 0.0000000000000100) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            var objectToCompare = obj as PhasedArrayTransducerSetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Description of a phased array transducer.
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public string Model;

        /// <summary>
        /// Gets or sets the serie.
        /// </summary>
        public string Serie;

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Gets or sets the programmation date.
        /// </summary>
        public DateTime ProgrammationDate;

        /// <summary>
        /// Gets or sets the frequency (in Hertz).
        /// </summary>
        public double Frequency;

        /// <summary>
        /// Gets or sets the primary axis.
        /// </summary>
        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        /// <summary>
        /// Gets or sets the secondary axis.
        /// </summary>
        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        /// <summary>
        /// Gets or sets the elements.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        public double Elevation;

        /// <summary>
        /// Gets or sets the Housing to describe the website where the user can find information about the probe.
        /// </summary>
        public string Housing;

        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing accept nulls.
            return string.Equals(Model, other.Model) &&
                string.Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                ProgrammationDate.Equals(other.ProgrammationDate) &&
                Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                Equals(PrimaryAxis, other.PrimaryAxis) &&
                Equals(SecondaryAxis, other.SecondaryAxis) &&
                (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayTransducerSetup otherPhasedArrayTransducerSetup && Equals(otherPhasedArrayTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

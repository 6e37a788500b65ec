using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    /// <summary>
    /// Saved phased array transducer with its identity, axes and element list.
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
        /// Gets or sets the programming date.
        /// </summary>
        public DateTime ProgrammationDate;

        /// <summary>
        /// Gets or sets the frequency.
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
        /// Gets or sets the element positions.
        /// </summary>
        public List<PhasedArrayElementSetup> Elements;

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        public double Elevation;

        /// <summary>
        /// Gets or sets the housing.
        /// </summary>
        public string Housing;

        /// <summary>
        /// Gets or sets the phased array probe type.
        /// </summary>
        public Enums.ProbeConfigurationType ProbeConfigurationType;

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

            // Model, Serie and Elements may be null on either side: a null equals only another
            // null. ProgrammationDate compares ticks only, so equal tick counts with
            // different DateTimeKind are equal. Elements compare in order. Frequency and Elevation
            // use an explicit 1e-14 tolerance.
            return string.Equals(Model, other.Model)
                   && string.Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && ProgrammationDate.Equals(other.ProgrammationDate)
                   && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                   && Equals(PrimaryAxis, other.PrimaryAxis)
                   && Equals(SecondaryAxis, other.SecondaryAxis)
                   && SetupListEquality.AreEqual(Elements, other.Elements)
                   && Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
                   && ProbeConfigurationType == other.ProbeConfigurationType
                   && string.Equals(Housing, other.Housing);
        }

        /// <summary>
        /// Check two equality from object
        /// </summary>
        public override bool Equals(object obj)
        {
            var value = obj as PhasedArrayTransducerSetup;
            return value != null && this.Equals(value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

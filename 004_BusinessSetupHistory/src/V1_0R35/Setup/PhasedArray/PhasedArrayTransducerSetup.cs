using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
{
    /// <summary>
    /// Transducer identity, frequency, axis layouts, element list, elevation, housing and
    /// configuration.
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        public string Model;

        public string Serie;

        public string SerialNumber;

        public DateTime ProgrammationDate;

        public double Frequency;

        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        public List<PhasedArrayElementSetup> Elements;

        public double Elevation;

        public string Housing;

        public ProbeConfigurationType ProbeConfigurationType;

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

            // Model and Serie are called directly, so they must be non-null here. SerialNumber and
            // Housing accept null. DateTime.Equals compares ticks only. Elements must be non-null
            // on both sides and are compared in order.
            return
                Model.Equals(other.Model)
                && Serie.Equals(other.Serie)
                && Equals(SerialNumber, other.SerialNumber)
                && ProgrammationDate.Equals(other.ProgrammationDate)
                && Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
                && Equals(PrimaryAxis, other.PrimaryAxis)
                && Equals(SecondaryAxis, other.SecondaryAxis)
                && Elements.SequenceEqual(other.Elements)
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

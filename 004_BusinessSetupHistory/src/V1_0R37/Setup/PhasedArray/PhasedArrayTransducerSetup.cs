using System;
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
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

            // Model and Serie use instance Equals, so they must be non-null on this side.
            // SerialNumber and Housing use null-safe comparisons. DateTime.Equals compares ticks
            // only and ignores Kind. Elements must match in order and count, and neither list may
            // be null.
            return Model.Equals(other.Model) &&
                   Serie.Equals(other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   Elements.SequenceEqual(other.Elements) &&
                   Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                   ProbeConfigurationType == other.ProbeConfigurationType &&
                   string.Equals(Housing, other.Housing); 
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayTransducerSetup;
            return other != null && Equals(other);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

using System;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
{
    /// <summary>
    /// One phased-array transducer: identity strings, programming date, frequency, axis layouts,
    /// element list, elevation and housing.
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
            // SerialNumber and Housing accept null on either side. DateTime equality compares ticks
            // only, so Kind is ignored. Frequency and Elevation use a 1E-14 tolerance. Full names
            // keep apart the two comparers that share the name Comparison.
            return string.Equals(Model, other.Model) &&
                   string.Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   ProgrammationDate.Equals(other.ProgrammationDate) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1E-14) &&
                   Equals(PrimaryAxis, other.PrimaryAxis) &&
                   Equals(SecondaryAxis, other.SecondaryAxis) &&
                   BaseUtil.Net.Collections.Comparison.IsContentEqual(Elements, other.Elements) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1E-14) &&
                   string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            PhasedArrayTransducerSetup other = obj as PhasedArrayTransducerSetup;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

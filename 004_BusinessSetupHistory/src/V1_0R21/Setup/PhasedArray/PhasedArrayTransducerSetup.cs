using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R21.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    /// <summary>
    /// A pulser or receiver transducer: identity strings, programming date, frequency, axis layouts
    /// and element list.
    /// </summary>
    public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
    {
        // gets or sets the manufacturer's model of the transducer.
        public string Model;

        // gets or sets the serie of the probe
        public string Serie;

        // gets or sets the manufacturer's serial number of the transducer.
        public string SerialNumber;

        // gets or sets the date when the transducer has been programmed.
        public DateTime ProgrammationDate;

        // gets or sets the transducer's frequency in megahertz [MHz],
        public double Frequency;

        // gets or sets the properties of transducer's primary axis.
        public PhasedArrayAxisLayoutSetup PrimaryAxis;

        // gets or sets the properties of transducer's secondary axis.
        public PhasedArrayAxisLayoutSetup SecondaryAxis;

        // list of transducer's elements
        public List<PhasedArrayElementSetup> Elements;

        // soundpath angle of the transducer. 
        public double Elevation;

        // housing type of the transducer.
        public string Housing;

        public ProbeConfigurationType ProbeConfigurationType;

        #region IEquatable<PhasedArrayTransducerSetup> implementation
        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing use null-safe comparisons. Elements compare in order.
            // ProgrammationDate is compared exactly, by ticks.
            return 
                    string.Equals(Model, other.Model) &&
                    string.Equals(Serie, other.Serie) &&
                    Equals(SerialNumber, other.SerialNumber) &&
                    ProgrammationDate.Equals(other.ProgrammationDate) &&
                    Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                    Equals(PrimaryAxis, other.PrimaryAxis) &&
                    Equals(SecondaryAxis, other.SecondaryAxis) &&
                    (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) &&
                    Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                    ProbeConfigurationType == other.ProbeConfigurationType &&
                    string.Equals(Housing, other.Housing)
                    ;
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object obj)
        {
            var otherAsPhasedArrayTransducerSetup = obj as PhasedArrayTransducerSetup;
            return otherAsPhasedArrayTransducerSetup != null && this.Equals(otherAsPhasedArrayTransducerSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

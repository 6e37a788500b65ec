/*
 * Describes a transducer by Model, Serie, SerialNumber, ProgrammationDate, frequency, two axis
 * layouts, its element list, elevation and housing. Equality compares the strings and the date
 * exactly, the doubles within 1E-14 through Comparison.AreApproximatelyEqual, and the axes and
 * elements through their own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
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

        public bool Equals(PhasedArrayTransducerSetup other)
        {
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            // Model, Serie and Elements may be null on either side; two nulls count as equal.
            // SerialNumber and Housing accept null. Elements compare in order. ProgrammationDate
            // must match exactly.
            return string.Equals(Model, other.Model)
                && string.Equals(Serie, other.Serie)
                && Equals(this.SerialNumber, other.SerialNumber)
                && ProgrammationDate.Equals(other.ProgrammationDate)
                && Comparison.AreApproximatelyEqual(this.Frequency, other.Frequency, 1E-14)
                && Equals(this.PrimaryAxis, other.PrimaryAxis)
                && Equals(this.SecondaryAxis, other.SecondaryAxis)
                && (ReferenceEquals(this.Elements, other.Elements) || (this.Elements != null && other.Elements != null && this.Elements.SequenceEqual(other.Elements)))
                && Comparison.AreApproximatelyEqual(this.Elevation, other.Elevation, 1E-14)
                && string.Equals(this.Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            var element = obj as PhasedArrayTransducerSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Describes a transducer by its model names, programming date, frequency, two axis layouts,
 * element list, elevation and housing, and compares two transducers by value. Frequency and
 * elevation match within 1e-14, while the date and the text fields must match exactly. The element
 * list is compared with the collections helper, and both axis layouts are compared with their own
 * Equals.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
{
    /// <summary>
    /// Model, Serie and Elements may be null on either side; two nulls count as equal. SerialNumber
    /// and Housing may be null.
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
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // The name Comparison in this file refers to the math helper, which is why the element
            // lists are compared through the fully qualified collections helper. PrimaryAxis and
            // SecondaryAxis go through the static object.Equals, so two null axes are equal.
            // ProgrammationDate is compared with DateTime.Equals, not within any tolerance.
            return string.Equals(Model, other.Model) &&
                string.Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                ProgrammationDate.Equals(other.ProgrammationDate) &&
                Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
                Equals(PrimaryAxis, other.PrimaryAxis) &&
                Equals(SecondaryAxis, other.SecondaryAxis) &&
                BaseUtil.Net.Collections.Comparison.IsContentEqual(Elements, other.Elements) &&
                Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
                string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayTransducerSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

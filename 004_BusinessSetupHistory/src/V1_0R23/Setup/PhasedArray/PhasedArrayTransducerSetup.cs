/*
 * Describes a phased-array transducer: identification strings, programming date, frequency, two
 * axis layouts, the element list, elevation, housing and probe configuration. Equality goes field
 * by field, with null-tolerant strings and nested setups, an exact date and enum, and approximate
 * doubles.
 */
using System;
using BaseUtil.Net.Math;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup.PhasedArray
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
		/// <summary>
		/// Has no initializer, so the list is null until assigned; Equals accepts that.
		/// </summary>
		public List<PhasedArrayElementSetup> Elements;
		public double Elevation;
		public string Housing;
		public ProbeConfigurationType ProbeConfigurationType;

		public bool Equals(PhasedArrayTransducerSetup other)
        {
	        // string.Equals and object.Equals compare strings ordinally, so any case or character
	        // difference in Model, Serie, SerialNumber or Housing makes two transducers unequal.
	        // ProgrammationDate must match to the tick.
	        if (ReferenceEquals(null, other)) return false;
	        if (ReferenceEquals(this, other)) return true;
	        // Model, Serie and Elements may be null on either side; two nulls count as equal.
	        // SerialNumber, Housing and both axes may be null, and two nulls count as equal.
	        // Element order matters.
	        return string.Equals(Model, other.Model) && string.Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) && 
	               ProgrammationDate.Equals(other.ProgrammationDate) &&
	               Comparison.AreApproximatelyEqual(Frequency, other.Frequency) && Equals(PrimaryAxis, other.PrimaryAxis) && 
	               Equals(SecondaryAxis, other.SecondaryAxis) &&
	               (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements))) && 
	               Comparison.AreApproximatelyEqual(Elevation, other.Elevation) && ProbeConfigurationType == other.ProbeConfigurationType && string.Equals(Housing, other.Housing);
        }

        public override bool Equals(object obj)
        {
	        // A null or non-transducer argument becomes null through as and compares unequal.
	        return Equals(obj as PhasedArrayTransducerSetup);
        }

        public override int GetHashCode()
        {
	        return base.GetHashCode();
        }
    }
}

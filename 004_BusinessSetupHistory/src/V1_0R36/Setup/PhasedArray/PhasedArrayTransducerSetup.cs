using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
	/// <summary>
	/// Transducer description. Equality combines exact text and date matches with a 1e-14 tolerance
	/// on the measured values.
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
			if(other == null)
				return false;

			if(this == other)
				return true;

			// Model and Serie are called directly, so they must be non-null on this instance.
			// SerialNumber and Housing accept null on either side.
			return (Model.Equals(other.Model)
				&& Serie.Equals(other.Serie)
				&& Equals(SerialNumber, other.SerialNumber)
				&& ProgrammationDate.Equals(other.ProgrammationDate)
				&& Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
				&& Equals(PrimaryAxis, other.PrimaryAxis)
				&& Equals(SecondaryAxis, other.SecondaryAxis)
				&& Elements.SequenceEqual(other.Elements)
				&& Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
				&& ProbeConfigurationType == other.ProbeConfigurationType
				&& string.Equals(Housing, other.Housing));
		}

		public override bool Equals(object obj)
		{
			return obj is PhasedArrayTransducerSetup && Equals((PhasedArrayTransducerSetup)obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

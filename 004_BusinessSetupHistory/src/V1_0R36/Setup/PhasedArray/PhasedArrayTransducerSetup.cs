/*
 * Describes a phased-array transducer: identification strings, programming date, frequency,
 * primary and secondary axis layouts, element list, elevation, housing and configuration type.
 * Equals compares doubles within 1e-14 and the date and enum exactly. It leaves the axes and each
 * element to their own types' Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.PhasedArray
{
	public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
	{
		public string Model;
		public string Serie;
		public string SerialNumber;
		/// <summary>
		/// Compared with DateTime.Equals, which matches on ticks alone, so two dates with the same
		/// ticks but a different Kind are equal.
		/// </summary>
		public DateTime ProgrammationDate;
		public double Frequency;
		public PhasedArrayAxisLayoutSetup PrimaryAxis;
		public PhasedArrayAxisLayoutSetup SecondaryAxis;
		/// <summary>
		/// Compared in order through SequenceEqual, so the same elements in another order make two
		/// transducers unequal. No list is created for this field, so it starts null.
		/// </summary>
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

			// Model, Serie and Elements may be null on either side; two nulls count as equal.
			// SerialNumber and Housing accept null on either side.
			return (string.Equals(Model, other.Model)
				&& string.Equals(Serie, other.Serie)
				&& Equals(SerialNumber, other.SerialNumber)
				&& ProgrammationDate.Equals(other.ProgrammationDate)
				&& Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
				&& Equals(PrimaryAxis, other.PrimaryAxis)
				&& Equals(SecondaryAxis, other.SecondaryAxis)
				&& (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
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

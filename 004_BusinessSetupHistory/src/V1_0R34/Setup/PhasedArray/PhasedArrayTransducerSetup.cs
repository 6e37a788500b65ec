/*
 * Describes one transducer: identity strings and programming date, frequency and elevation,
 * housing, configuration type, a layout for each of two axes, and the element list. Equals
 * compares two transducers by value, using exact matches for strings, date and enum, a 1e-14
 * tolerance for the doubles, and each axis's and element's own Equals.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;

namespace BusinessSetupHistory.V1_0R34.Setup.PhasedArray
{
	public class PhasedArrayTransducerSetup : System.IEquatable<PhasedArrayTransducerSetup>
	{
		public string Model;

		public string Serie;

		public string SerialNumber;

		public System.DateTime ProgrammationDate;

		public double Frequency;

		/// <summary>
		/// Both axes compare through PhasedArrayAxisLayoutSetup.Equals, so their lengths also use
		/// the 1e-14 tolerance.
		/// </summary>
		public PhasedArrayAxisLayoutSetup PrimaryAxis;

		public PhasedArrayAxisLayoutSetup SecondaryAxis;

		/// <summary>
		/// Starts as null, not as an empty list; a null list and an empty one compare as unequal.
		/// </summary>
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

			// Model, Serie and Elements may be null on either side; two nulls count as equal.
			// SerialNumber and Housing accept null. DateTime equality compares ticks and ignores
			// Kind. Elements compare in order.
			return (string.Equals(this.Model, other.Model)
				&& string.Equals(this.Serie, other.Serie)
				&& Equals(this.SerialNumber, other.SerialNumber)
				&& this.ProgrammationDate.Equals(other.ProgrammationDate)
				&& Comparison.AreApproximatelyEqual(this.Frequency, other.Frequency, 1e-14)
				&& Equals(this.PrimaryAxis, other.PrimaryAxis)
				&& Equals(this.SecondaryAxis, other.SecondaryAxis)
				&& (ReferenceEquals(this.Elements, other.Elements) || (this.Elements != null && other.Elements != null && this.Elements.SequenceEqual(other.Elements)))
				&& Comparison.AreApproximatelyEqual(this.Elevation, other.Elevation, 1e-14)
				&& this.ProbeConfigurationType.Equals(other.ProbeConfigurationType)
				&& string.Equals(this.Housing, other.Housing));
		}


		public override bool Equals(object obj)
		{
			return this.Equals(obj as PhasedArrayTransducerSetup);
		}


		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

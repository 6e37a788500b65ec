using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
{
	/// <summary>
	/// Identity and geometry of one phased-array transducer. Measured doubles are compared with a
	/// 1e-14 tolerance, and the remaining fields exactly.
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
			if(other is null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// Model and Serie are called as instances, so they must be non-null on this side.
			// SerialNumber and Housing go through null-tolerant comparisons instead.
			return Model.Equals(other.Model) &&
			       Serie.Equals(other.Serie) &&
			       Equals(SerialNumber, other.SerialNumber) &&
			       ProgrammationDate.Equals(other.ProgrammationDate) &&
			       Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) &&
			       Equals(PrimaryAxis, other.PrimaryAxis) &&
			       Equals(SecondaryAxis, other.SecondaryAxis) &&
			       Elements.SequenceEqual(other.Elements) &&
			       Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14) &&
			       string.Equals(Housing, other.Housing);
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

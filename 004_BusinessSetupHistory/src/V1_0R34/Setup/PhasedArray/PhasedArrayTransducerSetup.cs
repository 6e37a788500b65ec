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

			// Model and Serie are called directly, so they must be non-null here, while
			// SerialNumber and Housing accept null. DateTime equality compares ticks and ignores
			// Kind. Elements must match in count and order.
			return (this.Model.Equals(other.Model)
				&& this.Serie.Equals(other.Serie)
				&& Equals(this.SerialNumber, other.SerialNumber)
				&& this.ProgrammationDate.Equals(other.ProgrammationDate)
				&& Comparison.AreApproximatelyEqual(this.Frequency, other.Frequency, 1e-14)
				&& Equals(this.PrimaryAxis, other.PrimaryAxis)
				&& Equals(this.SecondaryAxis, other.SecondaryAxis)
				&& this.Elements.SequenceEqual(other.Elements)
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

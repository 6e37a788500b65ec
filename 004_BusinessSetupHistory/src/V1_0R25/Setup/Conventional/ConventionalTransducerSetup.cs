using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.Conventional
{
	public class ConventionalTransducerSetup : IEquatable<ConventionalTransducerSetup>
	{
		public string ModelName;
		public string Serie;
		public string SerialNumber;

		public double Frequency;

		public ConventionalRectangularElementSetup RectangularElement;
		public ConventionalRoundElementSetup RoundElement;

		public bool Equals(ConventionalTransducerSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;

			// ModelName and Serie may be null on either side; two nulls count as equal.
			// SerialNumber and both element shapes may be null, and two nulls count as equal.
			return string.Equals(ModelName, other.ModelName) && string.Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) && Comparison.AreApproximatelyEqual(Frequency, other.Frequency) && Equals(RectangularElement, other.RectangularElement) && Equals(RoundElement, other.RoundElement);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ConventionalTransducerSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

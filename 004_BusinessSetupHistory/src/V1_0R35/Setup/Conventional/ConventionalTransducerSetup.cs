/*
 * Describes a conventional transducer by model, series, serial number, frequency, and rectangular
 * and round element setups. Two transducers are compared field by field, and the comparison stops
 * at the first mismatch.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup.Conventional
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
			if (other == null)
				return false;

			if (this == other)
				return true;

			// ModelName and Serie may be null on either side; two nulls count as equal.
			return (string.Equals(ModelName, other.ModelName)
				&& string.Equals(Serie, other.Serie)
				&& Equals(SerialNumber, other.SerialNumber)
				&& Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
				&& Equals(RectangularElement, other.RectangularElement)
				&& Equals(RoundElement, other.RoundElement));
		}

		/// <summary>
		/// Rejects null and any other type before the cast. In the typed overload, the static
		/// Equals used for SerialNumber and both elements counts two nulls as equal and otherwise
		/// calls the left value's Equals(object).
		/// </summary>
		public override bool Equals(object other)
		{
			return other is ConventionalTransducerSetup && Equals((ConventionalTransducerSetup)other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

/*
 * Holds one element's delay, index and state, and treats two elements as equal when the delay
 * matches within 1e-14 and the index and state match exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup.Outputs
{
	public class ElementOutputSetup : IEquatable<ElementOutputSetup>
	{
		public double Delay;
		public int Index;
		public int State;

		public bool Equals(ElementOutputSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			return (Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
					&& Index == other.Index
					&& State == other.State);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ElementOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

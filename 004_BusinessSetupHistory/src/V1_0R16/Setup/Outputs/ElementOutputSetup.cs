/*
 * Holds one element's delay, index and state. Two elements are equal when the delays agree within
 * 1e-14 and the index and state match exactly. ContextOutputSetup's copy constructor copies these
 * three fields by name, so a new field must be added there too.
 */
using System;
using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.Outputs
{
	public class ElementOutputSetup : IEquatable<ElementOutputSetup>
	{
		public double Delay;
		public int Index;
		public int State;

		public bool Equals(ElementOutputSetup other)
		{
			if(other == null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
			       Index == other.Index &&
			       State == other.State;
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

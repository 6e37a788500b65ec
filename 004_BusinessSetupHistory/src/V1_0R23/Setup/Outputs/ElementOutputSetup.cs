/*
 * Holds one element's output delay, index and state. Two entries are equal when the index and
 * state match exactly and the delays match approximately, and ContextOutputSetup compares its
 * element lists this way.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup.Outputs
{
	public class ElementOutputSetup : IEquatable<ElementOutputSetup>
	{
		public double Delay;
		public int Index;
		public int State;

		public bool Equals(ElementOutputSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			return (Comparison.AreApproximatelyEqual(Delay, other.Delay) && Index.Equals(other.Index) && State.Equals(other.State));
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

/*
 * Holds one element's output delay, index and state. Two are equal when index and state match
 * exactly and the delays agree under Comparison.AreApproximatelyEqual's default tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.Outputs
{
	public class ElementOutputSetup : IEquatable<ElementOutputSetup>
	{
		public double Delay;
		public int Index;
		public int State;

        public bool Equals(ElementOutputSetup other)
        {
            if (null == other)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Delay is checked first, and the integer fields are compared only when the delays
            // agree.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay) && Index == other.Index && State == other.State;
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

/*
 * Holds the delay, index and on/off state of one element output. Two outputs are equal when index
 * and state match exactly and the delays are approximately equal under
 * Comparison.AreApproximatelyEqual with tolerance 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Outputs
{
    public class ElementOutputSetup : System.IEquatable<ElementOutputSetup>
    {
        public double Delay;
        public uint Index;
        public bool State;

        public bool Equals(ElementOutputSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The delay is checked first, and && stops at the first mismatch.
            return Comparison.AreApproximatelyEqual(this.Delay, other.Delay, 1e-14)
                   && this.Index == other.Index
                   && this.State == other.State;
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

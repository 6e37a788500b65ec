/*
 * Holds one element's delay, index and on/off state. Equality compares the delay approximately at
 * 1e-14 and the index and state exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup.Outputs
{
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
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

            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
                && Index == other.Index
                && State == other.State;
        }

        public override bool Equals(object other)
        {
            // Null or another type becomes null through as and compares unequal.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

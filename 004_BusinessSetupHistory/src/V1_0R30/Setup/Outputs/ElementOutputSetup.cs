/*
 * Holds one element's delay, index and state, and compares two entries with tolerance on the delay
 * and exact matches on index and state.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R30.Setup.Outputs
{
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        public double Delay;

        public int Index;

        public int State;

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

            // Delay passes within Comparison's tolerance; Index and State must be identical.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay) &&
                   Index == other.Index &&
                   State == other.State;
        }

        public override bool Equals(Object other)
        {
            // Null or another type returns false.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds one element's delay, index and boolean state and compares them by value.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.Outputs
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

            // The delay compares with a 1e-14 tolerance argument; index and state must match
            // exactly, and a delay mismatch ends the check.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) && Index == other.Index &&
                   State == other.State;
        }

        public override bool Equals(object other)
        {
            // Null or another type casts to null and compares false.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

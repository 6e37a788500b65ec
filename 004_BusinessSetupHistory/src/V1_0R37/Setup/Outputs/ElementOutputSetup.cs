/*
 * Holds one element's delay, index and state flag and treats two as equal when the indices and
 * states match and the delays agree within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.Outputs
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

            // Delay is checked first; a mismatch there skips the index and state comparisons.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
                   Index == other.Index &&
                   State == other.State;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ElementOutputSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

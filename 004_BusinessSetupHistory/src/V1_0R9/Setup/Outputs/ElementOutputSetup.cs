/*
 * Holds one element's delay, index and state, and compares two of them by approximate delay and
 * exact index and state. Equals(object) passes a failed cast on as null, which the typed Equals
 * rejects.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R9.Setup.Outputs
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

            // Delay, a double, is checked first; the integers are compared only if it matches.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay)
                   && Index == other.Index
                   && State == other.State;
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

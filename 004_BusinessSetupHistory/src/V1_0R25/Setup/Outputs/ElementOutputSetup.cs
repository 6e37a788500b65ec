/*
 * Holds one element's output delay, index and state. Two are equal when Index and State match
 * exactly and Delay passes Comparison.AreApproximatelyEqual with 1E-14 given as the tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.Outputs
{
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        public double Delay;
        public int Index;
        public int State;

        public bool Equals(ElementOutputSetup other)
        {
            // With no == operator defined on the class, this is a reference comparison with null.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1E-14) &&
                    Index.Equals(other.Index) &&
                    State.Equals(other.State);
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

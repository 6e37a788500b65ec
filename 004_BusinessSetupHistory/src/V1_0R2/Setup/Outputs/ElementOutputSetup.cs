/*
 * Holds one element's delay, index and state; two elements are equal when the delay matches within
 * 1e-14 and the index and state match exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R2.Setup.Outputs
{
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        public double Delay;
        public int Index;
        public int State;

        public bool Equals(ElementOutputSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
                   Index == other.Index &&
                   State == other.State;
        }

        public override bool Equals(object other)
        {
            // The as cast turns any other type into null, and the typed overload returns false for
            // null.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

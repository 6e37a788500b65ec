/*
 * Holds one element's delay, index and state for an output context. Delay is compared within
 * tolerance; index and state are compared exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.Outputs
{
    /// <summary>
    /// Class setup for output setup item element
    /// </summary>
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        public double Delay;

        public int Index;

        public int State;

        public bool Equals(ElementOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Delay is checked first; if it is outside tolerance, Index and State are not checked.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay)
                   && Index == other.Index
                   && State == other.State;
        }

        public override bool Equals(object other)
        {
            // Returns false for null or other types through the as cast.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}

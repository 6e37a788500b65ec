/*
 * Holds one element's delay, index and Boolean state. Two elements are equal when index and state
 * match exactly and the delays are approximately equal.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.Outputs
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

            return
                Comparison.AreApproximatelyEqual(this.Delay, other.Delay) &&
                this.Index == other.Index &&
                this.State == other.State;
        }

        /// <summary>
        /// A null or non-ElementOutputSetup argument becomes null through the as-cast, and the
        /// typed Equals returns false for it.
        /// </summary>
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

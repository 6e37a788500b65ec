/*
 * Holds one element's delay, index and on/off state, and compares two of them with the delay
 * matched approximately and the rest exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.Outputs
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

            return Comparison.AreApproximatelyEqual(Delay, other.Delay) && Index == other.Index && State == other.State;
        }

        /// <summary>
        /// A null or non-matching argument becomes null through the as-cast, and the typed overload
        /// then returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as ElementOutputSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

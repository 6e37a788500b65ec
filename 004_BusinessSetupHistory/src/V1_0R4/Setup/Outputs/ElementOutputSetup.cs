/*
 * Holds one element's delay, index and state value, and treats two entries as equal when the delay
 * agrees within 1e-14 and the index and state match exactly.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Outputs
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

            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
                   && Index == other.Index
                   && State == other.State;
        }

        /// <summary>
        /// Returns false for null or another type, because the cast yields null and the typed
        /// Equals rejects it.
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

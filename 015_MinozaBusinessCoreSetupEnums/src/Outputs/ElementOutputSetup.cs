/*
 * Gives one element's output setting equality: the delay within tolerance, and the index and state
 * exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.Outputs
{
    /// <summary>
    /// Per-element output. Delay must match within 1e-14, while Index and State must match exactly.
    /// </summary>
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

            // The && chain stops at the first mismatch, starting with the delay tolerance check.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
                   Index == other.Index &&
                   State == other.State;
        }

        public override bool Equals(object other)
        {
            // "as" yields null for an argument of another type, which the typed Equals then
            // rejects.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

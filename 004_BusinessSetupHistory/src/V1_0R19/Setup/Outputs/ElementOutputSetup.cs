/*
 * Stores one per-element output record and decides whether two records match. After the null and
 * same-instance checks, Delay is compared first, and Index and State follow only if Delay matched.
 */
using System;
using BusinessSetupHistory.V1_0R17.Setup.Outputs;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.Outputs
{
    /// <summary>
    /// Delay and state for one element index. Delay compares within 1e-14; Index and State compare
    /// exactly.
    /// </summary>
    [Serializable]
	public class ElementOutputSetup: IEquatable<ElementOutputSetup>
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

            // A matching Delay alone is not enough: an Index of 3 against 4 or a different State
            // still gives false.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) && Index == other.Index && State == other.State;
        }

        public override bool Equals(object other)
        {
            // The as cast turns null or another type into null, which the typed Equals rejects.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

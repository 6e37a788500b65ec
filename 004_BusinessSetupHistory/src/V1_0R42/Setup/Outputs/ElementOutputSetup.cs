/*
 * Records one element's delay, index and State flag; two records are equal when the index and the
 * flag match exactly and the delay matches within AreApproximatelyEqual's tolerance.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.Outputs
{
    public class ElementOutputSetup : System.IEquatable<ElementOutputSetup>
    {
        public double Delay;
        public uint Index;
        public bool State;

        public bool Equals(ElementOutputSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            return Delay.AreApproximatelyEqual(other.Delay) &&
                   Index == other.Index &&
                   State == other.State;

        }

        public override bool Equals(object other)
        {
            // A null, or another type, becomes null through as and gives false.
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

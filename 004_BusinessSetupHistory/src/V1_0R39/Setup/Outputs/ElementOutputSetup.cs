/*
 * Describes one element's output as a delay, an index and an on/off state; two instances are equal
 * when index and state match exactly and the delays agree within 1e-14 through
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.Outputs
{
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        #region Public Methods
        public bool Equals(ElementOutputSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return (Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14))
                   && (Index == other.Index)
                   && (State == other.State);
        }

        public override bool Equals(Object other)
        {
            // Null and other types both become null in the as-cast and so compare false.
            return Equals(other as ElementOutputSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public double Delay;
        public uint Index;
        public bool State;
        #endregion
    }
}

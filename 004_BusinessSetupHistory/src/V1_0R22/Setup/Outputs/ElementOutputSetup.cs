using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.Outputs
{
    /// <summary>
    /// Holds one element's delay, index and state. Two are equal when the delays agree within 1e-14
    /// and the index and state match exactly.
    /// </summary>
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

            return Delay.AreApproximatelyEqual(other.Delay, 1e-14)
                   && Index.Equals(other.Index)
                   && State.Equals(other.State);
        }

        /// <summary>
        /// The as cast turns null or another type into null, which the typed Equals rejects.
        /// </summary>
        public override bool Equals(object other) => Equals(other as ElementOutputSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}

/*
 * Holds one element's Delay, Index and boolean State. Two elements are equal when Index and State
 * match exactly and Delay agrees within 1e-14.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.Outputs
{
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        public double Delay;
        public uint Index;
        public bool State;

        #region Override ...

        public bool Equals(ElementOutputSetup other)
        {
            if (other == null)
                return false;

            // ReferenceEquals gives the identity shortcut here; it acts like == because no
            // operator is overloaded.
            if (ReferenceEquals(this, other))
                return true;

            var result = Delay.AreApproximatelyEqual(other.Delay, 1e-14) &&
                         Index.Equals(other.Index) &&
                         State.Equals(other.State);

            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

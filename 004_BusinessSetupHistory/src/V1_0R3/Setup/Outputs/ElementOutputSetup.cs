/*
 * Holds one element's delay, index and state and compares them by value, with the delay compared
 * within tolerance; ContextOutputSetup keeps lists of these for emitters and receivers.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Outputs
{
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        #region Methods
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

            // Index and State must match exactly; only Delay is compared within the tolerance of
            // Comparison.AreApproximatelyEqual.
            return Comparison.AreApproximatelyEqual(Delay, other.Delay) && Index == other.Index && State == other.State;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ElementOutputSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Fields

        public double Delay;
        public int Index;
        public int State;

        #endregion
    }
}

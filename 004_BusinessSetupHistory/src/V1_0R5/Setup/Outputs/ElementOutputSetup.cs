/*
 * Holds one element's delay, index in the focal law and state. Elements are compared by delay
 * within 1e-14 and by exact index and state, and ContextOutputSetup compares its emitter and
 * receiver lists element by element through this.
 */
using System;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.Outputs
{
    /// <summary>
    /// Setup description for an output element
    /// </summary>
    public class ElementOutputSetup : IEquatable<ElementOutputSetup>
    {
        /// <summary>
        /// Delay
        /// </summary>
        public double Delay;

        /// <summary>
        /// Index in focal law
        /// </summary>
        public int Index;

        /// <summary>
        /// State of the element in this focal law
        /// </summary>
        public int State;

        #region Implementation of IEquatable<ElementOutputSetup>

        public bool Equals(ElementOutputSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Checks stop at the first mismatch: delay first, then index, then state. For example,
            // equal delays with indexes 3 and 4 return false without looking at state.
            if (!Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14))
            {
                return false;
            }

            if (Index != other.Index)
            {
                return false;
            }

            if (State != other.State)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Overrides of Object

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

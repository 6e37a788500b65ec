/*
 * Pairs the single-element and multi-element connector setups, comparing and copying both of them.
 */
using System;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class PhasedArrayTechnologySetup
    {
        /// <summary>
        /// Both connector setups start as new instances; Clone calls Clone on them directly, so it
        /// needs them to be non-null.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        #region IEquatable

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The static object.Equals returns true for two nulls and false for one null;
            // otherwise it calls the connector's Equals(object) override, which forwards to its
            // typed Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        public PhasedArrayTechnologySetup Clone()
        {
            return new PhasedArrayTechnologySetup()
            {
                SingleElementConnectorSetup = this.SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = this.MultiElementConnectorSetup.Clone()
            };
        }
    }
}

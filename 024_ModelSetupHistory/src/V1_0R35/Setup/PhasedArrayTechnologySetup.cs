/*
 * Pairs a single-element and a multi-element connector setup, compares both and clones both.
 */
using System;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class PhasedArrayTechnologySetup
    {
        /// <summary>
        /// Both connectors start non-null. Clone dereferences each, so setting one to null makes
        /// Clone throw, while Equals still tolerates nulls.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        #region EqualityComparison

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The two-argument Equals is the static object.Equals, so two null connectors match.
            // Otherwise it dispatches through each connector's Equals(object) override into its
            // ordered assembly comparison.
            return Equals(this.SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                   Equals(this.MultiElementConnectorSetup, other.MultiElementConnectorSetup);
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

        #region Object copy

        public PhasedArrayTechnologySetup Clone()
        {
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = this.SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = this.MultiElementConnectorSetup.Clone()
            };
        }

        #endregion
    }
}

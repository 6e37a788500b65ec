/*
 * Groups a single-element and a multi-element connector setup, each created empty at construction.
 * It compares them member by member and deep-copies them through their own Clone methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R20.Setup
{
    public class PhasedArrayTechnologySetup
    {
        #region Fields

        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();
        public MultiElementConnectorSetup MultiElementConnectorSetup = new MultiElementConnectorSetup();

        #endregion Fields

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

            // The static object.Equals treats two nulls as equal and one null as unequal, then
            // calls each connector's overridden Equals(object); for the single-element setup that
            // compares its probe assembly lists in order.
            return (
                Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup) &&
                Equals(MultiElementConnectorSetup, other.MultiElementConnectorSetup)
                );
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Returns object's identity-based hash; the two connector fields play no part in it.
            return base.GetHashCode();
        }

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned copy.</returns>
        public PhasedArrayTechnologySetup Clone()
        {
            // Both connector setups must be non-null.
            return new PhasedArrayTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
                MultiElementConnectorSetup = MultiElementConnectorSetup.Clone()
            };
        }

    }
}

/*
 * Holds a phased array adapter's model and the phased array and conventional connector setups
 * attached to it, and defines value equality over them. The typed Equals rejects null, accepts the
 * same reference, then compares field by field. The object overload forwards to it after an
 * as-cast, so any argument that is not an adapter is unequal.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R1.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R1.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        /// <summary>
        /// Both connector lists start empty rather than null, so a new adapter can be filled by
        /// adding to them directly.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model is compared with string.Equals, so a null Model on either side is allowed
            // and two null Models are equal. The connector lists go through IsContentEqual from
            // BaseUtil.Net.Collections.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            var otherSetup = other as PhasedArrayAdapterSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

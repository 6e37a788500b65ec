/*
 * Describes an adapter by its model name and the phased array and conventional connector setups it
 * carries, and compares two adapters by value. The typed Equals does the comparison. The object
 * overload forwards to it only when the argument is the same type.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R9.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R9.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        /// <summary>
        /// Both lists start empty rather than null, so a new adapter can be filled at once without
        /// a null check.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Model may be null, because it is compared through string.Equals. The connector
            // lists are compared through IsContentEqual.
            return string.Equals(Model, other.Model) && 
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups,other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // The type test also rejects null, because null is not a PhasedArrayAdapterSetup.
            return other is PhasedArrayAdapterSetup && Equals((PhasedArrayAdapterSetup) other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

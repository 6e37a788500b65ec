/*
 * Holds an adapter's model with its phased array and conventional connector setups, and compares
 * two adapters by value. Two adapters are equal when the model matches and both connector lists
 * hold equal items in the same order, with each item checked by its own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R41.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        /// <summary>
        /// Neither connector list may be null on either side, since SequenceEqual throws on a null
        /// list. The field initializers give each new instance empty lists.
        /// </summary>
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null) { return false; }
            // No == operator is defined on this class, so this is a reference check, and an
            // adapter compared with itself skips the lists.
            if (this == other) { return true; }

            // Model is compared with the static string Equals, so it may be null. Both connector lists
            // compare in order.
            return (string.Equals(Model, other.Model) &&
                    PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups) &&
                    ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups));
        }

        public override bool Equals(object other)
        {
            var otherTyped = other as PhasedArrayAdapterSetup;
            return otherTyped != null && Equals(otherTyped);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

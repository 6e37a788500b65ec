/*
 * Describes an adapter by its model and the phased-array and conventional connectors it carries,
 * and compares two adapters by value. Both connector lists must hold equal connectors in the same
 * order for the adapters to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R40.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Both lists start empty rather than null, so Equals can call SequenceEqual on them
        /// without a null check; a list set to null would make that call throw.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
        public string Model;

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Model may be null on either side. Connector lists compare in order, and each
            // connector in turn compares its own Adapter.
            return string.Equals(Model, other.Model) &&
                   PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups) &&
                   ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayAdapterSetup o && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Describes an adapter by its model and two ordered lists of connector setups, one phased-array
 * and one conventional, and defines when two adapters count as equal. Equals returns true for the
 * same instance and false for null. Otherwise it needs the same Model text and equal lists,
 * compared element by element, so equality recurses into each connector's own Equals.
 */
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R42.Setup.Conventional;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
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

            // Model may be null on either instance. SequenceEqual throws
            // on a null list. Connectors must match in order.
            return string.Equals(this.Model, other.Model) &&
                   this.PhasedArrayConnectorSetups.SequenceEqual(other.PhasedArrayConnectorSetups) &&
                   this.ConventionalConnectorSetups.SequenceEqual(other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayAdapterSetup otherSetup && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public string Model;
        /// <summary>
        /// Both lists start empty rather than null, so a freshly built instance can be compared
        /// without any further setup.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
    }
}

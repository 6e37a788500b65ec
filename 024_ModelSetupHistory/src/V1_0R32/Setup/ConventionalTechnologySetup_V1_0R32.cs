/*
 * Wraps a single-element connector setup, which is created as soon as the object is built, and
 * compares, hashes and clones by delegating to it.
 */
using OutgoingSetup = ModelSetupHistory.V1_0R32.Setup;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region Equals

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // object.Equals treats two nulls as equal and one null as unequal; otherwise it calls
            // the first member's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // The hash is the probe assembly count, or 0 when either the connector setup or its
            // list is null.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        /// Clone expects SingleElementConnectorSetup to be set, since it calls Clone on it.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }

        #endregion
    }
}

/*
 * Wraps a single-element connector setup, compares two wrappers by that one member, and
 * deep-copies it through the connector's own Clone.
 */
namespace ModelSetupHistory.V1_0R36.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region Equality

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Static object.Equals treats two null connectors as equal and otherwise defers to the
            // connector's own Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the number of probe assemblies, and yields 0 when either the connector
            // or its list is null.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        #endregion

        #region Cloning

        public ConventionalTechnologySetup Clone()
        {
            // The connector is cloned without a null check, so it must be set on this instance.
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }

        #endregion
    }
}

/*
 * Wraps one single-element connector setup and hands equality and copying on to it.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    public class ConventionalTechnologySetup
    {
        #region Fields

        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #endregion Fields

        #region Methods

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
            // Static object.Equals treats two null connectors as equal and otherwise calls the
            // connector's own Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // The hash is the connector's probe assembly count, or 0 when the connector or its
            // list is null.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        /// <summary>
        /// The connector must be non-null here, since its Clone is called without a null check.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }

        #endregion Methods
    }
}

/*
 * Wraps a single element connector setup, created at construction, and passes equality, hashing
 * and cloning on to it.
 */
namespace ModelSetupHistory.V1_0R7.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region Methods

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // The static object.Equals treats two nulls as equal and one null as unequal;
            // otherwise it calls the connector's Equals(object).
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }

        public ConventionalTechnologySetup Clone()
        {
            // Clone needs a non-null connector, while GetHashCode maps a null connector to 0.
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }

        #endregion Methods
    }
}

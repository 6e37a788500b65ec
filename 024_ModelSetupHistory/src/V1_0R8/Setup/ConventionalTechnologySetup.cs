/*
 * Wraps one single-element connector setup and gives it equality, hashing and deep cloning by
 * passing each call on to that object.
 */
namespace ModelSetupHistory.V1_0R8.Setup
{
    public class ConventionalTechnologySetup 
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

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

            // Static object.Equals returns true for two nulls and false for one null, and
            // otherwise calls the connector's Equals(object).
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
            var conventionalTechnology = new ConventionalTechnologySetup();
            // Clone needs a non-null connector. The field starts initialized, so this holds unless
            // someone sets it to null.
            conventionalTechnology.SingleElementConnectorSetup = SingleElementConnectorSetup.Clone();

            return conventionalTechnology;
        }
    }
}

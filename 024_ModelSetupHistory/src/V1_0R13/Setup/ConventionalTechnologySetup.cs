/*
 * Wraps one SingleElementConnectorSetup, created when the object is built, and passes equality,
 * hashing and cloning on to it.
 */
namespace ModelSetupHistory.V1_0R13.Setup
{
    /// <summary>
    /// Container for all the Conventional technologies
    /// </summary>
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region Equality memebrs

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
            // The static object.Equals returns true when both are null and false when only one is.
            // Otherwise it calls the connector's own Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // A null connector hashes to 0.
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }

        #endregion

        /// <summary>
        /// The connector must be non-null here, because its Clone is called directly.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone(),
            };
        }
    }
}

/*
 * Holds the single element connector settings for conventional technology, and gives them value
 * equality and a deep copy, each handed on to the nested setup.
 */
namespace ModelSetupHistory.V1_0R4.Setup
{
    public class ConventionalTechnologySetup
    {
        /// <summary>
        /// The setup for the single element connector, containing configuration
        /// settings such as the number of pulses.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region IEquatable (Automatically Generated)

        /// <summary>
        /// Uses the static object.Equals, so two null connector setups count as equal, while one
        /// null side does not.
        /// </summary>
        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // A null connector setup hashes to 0.
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }

        public ConventionalTechnologySetup Clone()
        {
            // Needs a non-null connector setup, since its Clone is called directly.
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
        #endregion
    }
}

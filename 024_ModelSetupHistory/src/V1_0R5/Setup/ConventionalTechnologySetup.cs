/*
 * Wraps one single-element connector setup and forwards equality, hashing and cloning to it.
 */
namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;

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

            // The static Object.Equals returns true when both connectors are null and false when
            // only one is, before calling the connector's own Equals.
            return Object.Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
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

        /// <summary>
        /// Unlike GetHashCode, Clone needs a non-null connector, since it calls Clone on it
        /// directly.
        /// </summary>
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
    }
}

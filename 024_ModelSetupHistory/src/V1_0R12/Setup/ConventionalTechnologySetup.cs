/*
 * Wraps a single-element connector setup so ModelSetup can compare it and deep-copy it.
 */
using System;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class ConventionalTechnologySetup
    {
        /// <summary>
        /// Starts non-null, because Clone calls Clone on it without a null check.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // This two-argument call resolves to the static object.Equals. It returns true for two
            // nulls, false when only one is null, and otherwise the connector's own Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        /// <summary>
        /// A null connector hashes as 0; otherwise the connector's own hash is used.
        /// </summary>
        public override int GetHashCode()
        {
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }

        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
    }
}

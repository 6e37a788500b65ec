/*
 * Wraps a single SingleElementConnectorSetup and gives the wrapper value equality, hashing and
 * copying that all defer to that one field.
 */
using System;

namespace ModelSetupHistory.V1_0R15.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region IEquatable<ConventionalTechnologySetup>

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

            // The static object.Equals treats two null connector setups as equal and one null as
            // unequal; otherwise it calls the connector setup's own Equals.
            return Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // A null connector setup hashes to 0, which matches the null case in Equals.
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }

        #endregion

        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup
            {
                SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()
            };
        }
    }
}

/*
 * Wraps a single-element connector setup so it can be compared, hashed and cloned as part of a
 * larger setup, passing each operation to that nested object.
 */
using System;
using ModelSetupHistory.V1_0R14.Setup.Enums;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R14.Setup
{
    public class ConventionalTechnologySetup
    {
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region IEquatable<ConventionalTechnologySetup> Implementations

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

            // object.Equals counts two null connectors as equal and one null connector as unequal,
            // and only then calls the connector's Equals(object).
            return object.Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return SingleElementConnectorSetup?.GetHashCode() ?? 0;
        }

        #endregion

        #region ClonableProperty Implementation

        /// <summary>
        /// Clone is called on the connector without a null check, so the connector must be set.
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

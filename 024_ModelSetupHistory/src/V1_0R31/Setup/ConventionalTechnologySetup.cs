/*
 * Wraps a single connector setup, passes equality on to it and copies it through its own Clone.
 */
using System;

#pragma warning disable 660, 661
namespace ModelSetupHistory.V1_0R31.Setup
{
    public class ConventionalTechnologySetup
    {
        /// <summary>
        /// Initialized so that a new instance starts with a connector setup rather than null.
        /// </summary>
        public SingleElementConnectorSetup SingleElementConnectorSetup = new SingleElementConnectorSetup();

        #region IEquatable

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

            // The static object.Equals treats two nulls as equal and a single null as unequal;
            // otherwise it calls the connector's Equals(object).
            return object.Equals(SingleElementConnectorSetup, other.SingleElementConnectorSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            // Only the count of ProbeAssembliesSetup feeds the hash, with 0 when the connector or
            // that member is null.
            return SingleElementConnectorSetup?.ProbeAssembliesSetup?.Count ?? 0;
        }

        #endregion
        
        public ConventionalTechnologySetup Clone()
        {
            return new ConventionalTechnologySetup{SingleElementConnectorSetup = SingleElementConnectorSetup.Clone()};
        }
    }
}

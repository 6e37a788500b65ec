/*
 * Keeps the conventional connectors of a setup in a list and treats two setups as equal when their
 * lists hold equal connectors in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            // Created here so Equals can call SequenceEqual on a fresh instance; an empty list
            // equals another empty list.
            Connectors = new List<ConventionalConnectorSetup>();
        }

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

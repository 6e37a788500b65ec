/*
 * Holds the ordered list of conventional connectors and compares two setups connector by
 * connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            // Starts with an empty list, so a new setup can take connectors at once and compares
            // equal to another empty setup.
            Connectors = new List<ConventionalConnectorSetup>();
        }
        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // SequenceEqual needs the same count and pairwise equality in the same order, so [A,
            // B] and [B, A] differ even though they hold the same connectors.
            return Enumerable.SequenceEqual(Connectors, other.Connectors);
        }

        public override bool Equals(object other)
        {
            var conventionalTechnologySetup = other as ConventionalTechnologySetup;

            return conventionalTechnologySetup != null && Equals(conventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

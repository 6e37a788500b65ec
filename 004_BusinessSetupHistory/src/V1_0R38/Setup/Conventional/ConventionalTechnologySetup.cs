/*
 * Holds the ordered list of conventional connectors of a setup. The constructor starts the list
 * empty, and equality compares two lists element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R38.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            Connectors = new List<ConventionalConnectorSetup>();
        }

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
            // SequenceEqual needs both lists to be non-null and matches only when counts and order
            // agree. Each pair is compared through the connector's IEquatable Equals, and two
            // empty lists are equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var otherConventionalTechnologySetup = other as ConventionalTechnologySetup;
            return otherConventionalTechnologySetup != null && Equals(otherConventionalTechnologySetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds the ordered list of conventional connectors for one setup. The constructor starts the list
 * empty, and Equals compares two setups connector by connector in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalConnectorSetup> Connectors;
    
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

            // SequenceEqual calls each ConventionalConnectorSetup's typed Equals in turn. The same
            // connectors in a different order are unequal, and two empty lists are equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            ConventionalTechnologySetup technology;
            technology = other as ConventionalTechnologySetup;
            return technology != null && Equals(technology);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ConventionalTechnologySetup()
        {
            Connectors = new List<ConventionalConnectorSetup>();
        }
    }
}

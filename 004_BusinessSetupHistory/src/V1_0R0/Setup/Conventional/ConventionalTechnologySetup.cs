/*
 * Holds an ordered list of conventional connectors and compares two setups by that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalConnectorSetup> Connectors;

        /// <summary>
        /// Starting with an empty list means two freshly built setups compare equal.
        /// </summary>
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

            // SequenceEqual needs the same count and each pair equal by position through
            // ConventionalConnectorSetup.Equals. Example: [c1, c2] against [c2, c1] is false.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            ConventionalTechnologySetup otherConverted = other as ConventionalTechnologySetup;
            return otherConverted != null && Equals(otherConverted);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds a conventional setup's connectors and compares two setups by their connector lists in
 * order.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R43.Setup.Conventional
{
    public class ConventionalTechnologySetup : System.IEquatable<ConventionalTechnologySetup>
    {
        /// <summary>
        /// Set to an empty list by the constructor. Equality compares the connectors in order.
        /// </summary>
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            Connectors = new List<ConventionalConnectorSetup>();
        }

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            // Connectors are compared pairwise through their Equals, so reordered lists or lists
            // of another length are unequal, and two empty lists are equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            // A null or a type the cast rejects gives false.
            var tech = other as ConventionalTechnologySetup;
            return tech != null && Equals(tech);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

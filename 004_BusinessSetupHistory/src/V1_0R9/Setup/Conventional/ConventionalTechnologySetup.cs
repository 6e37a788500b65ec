/*
 * Holds the ordered list of conventional connector setups and compares two technology setups by
 * that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R9.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        /// <summary>
        /// The constructor starts every instance with an empty list, so Connectors is non-null and
        /// Equals can call SequenceEqual on it.
        /// </summary>
        public ConventionalTechnologySetup()
        {
            Connectors = new List<ConventionalConnectorSetup>();
        }

        /// <summary>
        /// The field is public and can be reassigned. SequenceEqual compares the items with
        /// ConventionalConnectorSetup.Equals through the default comparer.
        /// </summary>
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

            // Connectors must match in count and order.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var instance = other as ConventionalTechnologySetup;
            return instance != null && Equals(instance);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

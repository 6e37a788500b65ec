/*
 * Holds the list of conventional connectors and compares two setups by comparing those lists in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R2.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            // The list is created here, so a new setup starts empty rather than null.
            Connectors = new List<ConventionalConnectorSetup>();
        }

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // SequenceEqual applies each connector's Equals in list order, so the same connectors
            // in another order count as different, while two empty lists count as equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalTechnologySetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds one conventional technology's connectors as an ordered list and compares two setups
 * connector by connector. Each pair is compared by ConventionalConnectorSetup's own equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R20.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public ConventionalTechnologySetup()
        {
            Connectors = new List<ConventionalConnectorSetup>();
        }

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

            // Connectors compare in order, so reordering makes setups unequal. The list starts
            // empty but must stay non-null, since SequenceEqual rejects null.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            // Null or an object of another type fails the pattern, so the result is false and the
            // typed overload is never called.
            return other is ConventionalTechnologySetup technologySetup && Equals(technologySetup);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}

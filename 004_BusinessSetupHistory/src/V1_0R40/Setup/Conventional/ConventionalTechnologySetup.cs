/*
 * Holds the ordered list of conventional connectors. Two setups are equal when their connectors
 * match element by element in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R40.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            // Starting with an empty list lets two new setups compare equal. SequenceEqual needs
            // both lists to be non-null.
            Connectors = new List<ConventionalConnectorSetup>();
        }

        #region IEquatable<ConventionalTechnologySetup>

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

            return Connectors.SequenceEqual(other.Connectors);
        }
        #endregion

        #region Overrides
        public override bool Equals(object other)
        {
            // The pattern test turns null and unrelated types into false, and it accepts derived
            // types.
            return (other is ConventionalTechnologySetup setup) && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

/*
 * Groups the connectors of a conventional setup in one ordered list. Two setups are equal when
 * their lists hold equal connectors in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R31.Setup.Conventional
{
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        #region Public Attributes

        public List<ConventionalConnectorSetup> Connectors;

        #endregion

        public ConventionalTechnologySetup()
        {
            // Starting with an empty list lets Equals call SequenceEqual without a null check on a
            // freshly built instance.
            Connectors = new List<ConventionalConnectorSetup>();
        }

        #region Public Methods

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


            // SequenceEqual uses the default comparer, which calls
            // ConventionalConnectorSetup.Equals element by element. Count and order both matter,
            // so [A, B] does not equal [B, A].
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(Object other)
        {
            var otherConventionalSetup = other as ConventionalTechnologySetup;
            return otherConventionalSetup != null && Equals(otherConventionalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

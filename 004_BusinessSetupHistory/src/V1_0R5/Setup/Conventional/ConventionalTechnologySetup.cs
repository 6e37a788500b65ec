/*
 * Holds the ordered list of connector setups for a conventional technology and compares two
 * technologies connector by connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R5.Setup.Conventional
{
    /// <summary>
    /// Setup description for a conventional technology
    /// </summary>
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        /// <summary>
        /// The constructor starts this as an empty list. Equals needs it non-null on both sides,
        /// because SequenceEqual throws ArgumentNullException on a null source.
        /// </summary>
        public List<ConventionalConnectorSetup> Connectors;

        public ConventionalTechnologySetup()
        {
            Connectors = new List<ConventionalConnectorSetup>();
        }

        #region Implementation of IEquatable<ConventionalTechnologySetup>

        public bool Equals(ConventionalTechnologySetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual requires the same count and order and compares each pair with the
            // default comparer, which calls ConventionalConnectorSetup.Equals. The same connectors
            // in another order therefore do not match.
            return Connectors.SequenceEqual(other.Connectors);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
{
    /// <summary>
    /// Machine hardware setup profile for the conventional inspection technology.
    /// </summary>
    public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
    {
        
        public List<ConventionalConnectorSetup> Connectors;

        /// <summary>
        /// Starts with an empty list, so a fresh instance compares without meeting a null list.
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

            // Connectors compare in order, each by its own Equals. Both lists must be non-null.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var o = other as ConventionalTechnologySetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

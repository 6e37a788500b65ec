/*
 * Holds the connectors of a phased array setup and compares two setups by the order and content of
 * their connector lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R0.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        /// <summary>
        /// The constructor starts the list empty, so an unchanged setup compares without a null
        /// list.
        /// </summary>
        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public List<PhasedArrayConnectorSetup> Connectors;

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // SequenceEqual needs both Connectors lists to be non-null and matches connectors
            // pairwise in order through their IEquatable Equals.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            return (other is PhasedArrayTechnologySetup) && Equals((PhasedArrayTechnologySetup)other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

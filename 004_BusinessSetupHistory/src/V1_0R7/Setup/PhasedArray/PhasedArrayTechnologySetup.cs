/*
 * Holds the ordered list of phased-array connectors for one setup. The constructor starts the list
 * empty, and Equals compares two setups connector by connector in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // SequenceEqual uses each connector's equality in list order, so reordered connectors
            // make setups unequal, while two empty lists are equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        /// <summary>
        /// A null or different-type argument fails the as cast and returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            PhasedArrayTechnologySetup technology;
            technology = other as PhasedArrayTechnologySetup;
            return technology != null && Equals(technology);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

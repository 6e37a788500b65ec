/*
 * Holds the list of phased-array connector setups, which the constructor creates empty, and treats
 * two setups as equal when both lists hold pairwise equal connectors in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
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

            // A null list on either side makes SequenceEqual throw; two empty lists compare equal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        /// <summary>
        /// Null or another type yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            var o = other as PhasedArrayTechnologySetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

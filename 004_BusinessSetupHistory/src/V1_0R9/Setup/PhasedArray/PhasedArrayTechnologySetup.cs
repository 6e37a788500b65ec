/*
 * Holds the ordered list of phased array connector setups and compares two technology setups by
 * that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R9.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;

        /// <summary>
        /// The constructor gives each new instance an empty list, so Equals can call SequenceEqual
        /// without a null check.
        /// </summary>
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

            // Connectors must match in count and order, and each pair is compared through the
            // default equality comparer.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            var instance = other as PhasedArrayTechnologySetup;
            return instance != null && Equals(instance);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds the list of phased array connectors, which the constructor creates empty, and treats two
 * setups as equal when their connectors match in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public PhasedArrayTechnologySetup()
        {
            this.Connectors = new List<PhasedArrayConnectorSetup>();
        }

        public List<PhasedArrayConnectorSetup> Connectors;

        #region Equals Interface

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each pair is compared through PhasedArrayConnectorSetup.Equals; a list set to null
            // on either side makes SequenceEqual throw.
            return this.Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            if (other is PhasedArrayTechnologySetup element)
                return Equals(element);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

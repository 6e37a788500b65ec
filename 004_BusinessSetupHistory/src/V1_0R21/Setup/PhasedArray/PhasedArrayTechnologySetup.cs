/*
 * Holds the phased-array connectors of a technology setup and compares two setups by their
 * connector lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    // Used when a session layout is requested (partner's context)
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors; 

        /// <summary>
        /// Connectors starts empty here, and Equals relies on that because it calls SequenceEqual
        /// on the list directly.
        /// </summary>
        public PhasedArrayTechnologySetup()
        {
            this.Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #region IEquatable<PhasedArrayTechnologySetup> implementation
        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Order matters: the same connectors in a different order make the setups unequal.
            // Each pair is compared through PhasedArrayConnectorSetup's typed Equals.
            return this.Connectors.SequenceEqual(other.Connectors);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object other)
        {
            var otherAsPhasedArrayTechnologySetup = other as PhasedArrayTechnologySetup;
            return otherAsPhasedArrayTechnologySetup != null && this.Equals(otherAsPhasedArrayTechnologySetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

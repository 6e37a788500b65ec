/*
 * Holds the ordered list of phased-array connectors and compares two setups connector by
 * connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R30.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        #region Public Attributes
        public List<PhasedArrayConnectorSetup> Connectors;

        #endregion

        public PhasedArrayTechnologySetup()
        {
            // Starts with an empty list; Equals calls SequenceEqual on both lists, so neither may
            // be null when compared.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #region Public Methods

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

            // The same connectors in a different order, or a different count, compare unequal.
            // Each pair is compared through the connector type's Equals.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(Object other)
        {
            var otherPhasedArraySetup = other as PhasedArrayTechnologySetup;
            return otherPhasedArraySetup != null && Equals(otherPhasedArraySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

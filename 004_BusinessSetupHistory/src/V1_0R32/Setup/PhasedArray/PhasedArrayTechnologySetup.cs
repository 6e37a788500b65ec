/*
 * Holds the connector list of a phased-array setup and defines equality as an ordered,
 * element-by-element match of that list. The constructor starts the list empty, so Equals can call
 * SequenceEqual on this side unless Connectors is later set to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    /// <summary>
    /// Holds Phased array setup
    /// </summary>
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        #region Properties

        /// <summary>
        /// List containing phased array connectors
        /// </summary>
        public List<PhasedArrayConnectorSetup> Connectors;
        #endregion
        #region Constructor

        public PhasedArrayTechnologySetup()
        {
            Connectors = new List<PhasedArrayConnectorSetup>();
        }
        #endregion

        #region Public methods

        public bool Equals(PhasedArrayTechnologySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            // Each pair of connectors is compared with PhasedArrayConnectorSetup.Equals, and order
            // counts: the same connectors in a different order are unequal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(object other)
        {
            PhasedArrayTechnologySetup setup = other as PhasedArrayTechnologySetup;
            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

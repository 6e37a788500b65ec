/*
 * Holds the list of phased array connector setups and compares two setups by that list, item by
 * item in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        #region Public Constructors

        /// <summary>
        /// Gives every new instance an empty list, so Equals works on a fresh object.
        /// </summary>
        public PhasedArrayTechnologySetup()
        {
            this.Connectors = new List<PhasedArrayConnectorSetup>();
        }
        #endregion
        #region Public Fields

        public List<PhasedArrayConnectorSetup> Connectors;

        #endregion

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

            // SequenceEqual uses each connector's IEquatable Equals and fails on a different order
            // or count. If either Connectors field has been set to null, it throws
            // ArgumentNullException.
            return Connectors.SequenceEqual(other.Connectors);
        }



        public override bool Equals(object other)
        {
            return other is PhasedArrayTechnologySetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

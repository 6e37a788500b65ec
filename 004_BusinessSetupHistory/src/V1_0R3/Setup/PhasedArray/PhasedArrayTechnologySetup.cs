/*
 * Collects the connectors of a phased-array setup in order, and treats two setups as equal when
 * their connector lists match element by element.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BaseUtil.Net.Collections;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        #region Methods

        public PhasedArrayTechnologySetup()
        {
            // Because the list starts empty, Equals can call SequenceEqual directly; SequenceEqual
            // throws if either list has been set to null.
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

            // Each connector is compared with its type's default equality, and both count and
            // order must match, so reordered connectors make the setups unequal.
            return Connectors.SequenceEqual(other.Connectors);
        }

        public override bool Equals(Object other)
        {
            return other is PhasedArrayTechnologySetup && this.Equals(other as PhasedArrayTechnologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public List<PhasedArrayConnectorSetup> Connectors;

        #endregion
    }
}

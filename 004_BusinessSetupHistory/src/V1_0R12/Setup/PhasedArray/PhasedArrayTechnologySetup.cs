/*
 * Lists the connectors of a phased-array technology setup; two such setups are equal when their
 * lists hold equal connectors in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    [Setup("BusinessSetupHistory", "CND.TECHNOLOGY.PA", "PhasedArray", IsRootSetup = true)]
    public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
    {
        public List<PhasedArrayConnectorSetup> Connectors;
        public PhasedArrayTechnologySetup()
        {
            // Created empty here because Equals calls SequenceEqual, which throws
            // ArgumentNullException if either list is null.
            Connectors = new List<PhasedArrayConnectorSetup>();
        }

        #region Implementation of IEquatable<in PhasedArrayTechnologySetup>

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

            // Each pair goes through PhasedArrayConnectorSetup.Equals via the default equality
            // comparer; lists of different lengths give false.
            return Connectors.SequenceEqual(other.Connectors);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            var technologySetup = other as PhasedArrayTechnologySetup;
            return technologySetup != null && Equals(technologySetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

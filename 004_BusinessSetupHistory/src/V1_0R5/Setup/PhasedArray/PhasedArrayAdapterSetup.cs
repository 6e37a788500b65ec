/*
 * Holds an adapter's model with the phased-array and conventional connector setups attached to it,
 * and compares two adapters by value, checking the model before handing each pair of connector
 * lists to Comparison.IsContentEqual.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R5.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R5.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        #region Descriptors
        public string Model;

        /// <summary>
        /// Both connector lists start empty rather than null, so connectors can be added to a new
        /// adapter right away.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();
        #endregion

        #region Public methods
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
                return false;

            // A reference match returns true without walking the connector lists.
            if (ReferenceEquals(this, other))
                return true;

            // Models are compared with the static string.Equals, so either side's Model may be
            // null.
            return string.Equals(Model, other.Model)
                   && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                   && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }
        public override bool Equals(object other)
        {
            var setup = other as PhasedArrayAdapterSetup;

            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}

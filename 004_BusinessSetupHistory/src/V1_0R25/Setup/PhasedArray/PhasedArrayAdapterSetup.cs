/*
 * Describes an adapter by its model name and the phased array and conventional connectors it
 * carries, and compares two adapters by that content.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R25.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        /// <summary>
        /// Each PhasedArrayConnectorSetup's own Equals also compares its Adapter, so comparing
        /// these connectors can lead into further adapter comparisons.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model is compared with the static string Equals, so either side may be
            // null. Both connector lists are compared through IsContentEqual.
            return string.Equals(Model, other.Model) &&
                   PhasedArrayConnectorSetups.IsContentEqual(other.PhasedArrayConnectorSetups) &&
                   ConventionalConnectorSetups.IsContentEqual(other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// Through the as cast, a null or non-adapter argument yields false, and a derived adapter
        /// is compared as an adapter.
        /// </summary>
        public override bool Equals(object other) => Equals(other as PhasedArrayAdapterSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}

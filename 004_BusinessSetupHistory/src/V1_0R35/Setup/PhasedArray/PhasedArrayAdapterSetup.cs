/*
 * Describes an adapter by its model name and the phased array and conventional connector setups it
 * carries, and gives it field-by-field equality.
 */
using BusinessSetupHistory.V1_0R35.Setup.Conventional;
using System;
using System.Collections.Generic;

using BaseUtil.Net.Collections;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        /// <summary>
        /// Both connector lists start empty on construction, so a new adapter reaches Equals with
        /// no null list.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model may be null on either side; two null Models count as equal. The connector lists
            // are compared with Comparison.IsContentEqual.
            return string.Equals(Model, other.Model)
                && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // The type pattern returns false for null and for unrelated types before the typed
            // Equals runs. Instances of derived classes still pass.
            return other is PhasedArrayAdapterSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

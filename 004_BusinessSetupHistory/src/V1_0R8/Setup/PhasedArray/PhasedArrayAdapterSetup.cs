/*
 * Describes one phased-array adapter by its model and the phased-array and conventional connector
 * setups attached to it, and compares two such descriptions by value. The typed Equals does the
 * comparison. The object overload forwards to it only when the argument casts to this type, so
 * null or any other type yields false.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R8.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        /// <summary>
        /// Both connector lists start empty rather than null, so a freshly built instance hands
        /// non-null lists to Comparison.IsContentEqual.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Model may be null on either side; two null Models count as equal. Both connector
            // lists go through Comparison.IsContentEqual.
            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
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
    }
}

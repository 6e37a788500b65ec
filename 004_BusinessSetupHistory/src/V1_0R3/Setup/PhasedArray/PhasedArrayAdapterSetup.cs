/*
 * Holds a phased-array adapter's model name and the phased-array and conventional connector setups
 * attached to it, and decides when two such setups count as equal. The typed Equals does the work:
 * a null argument gives false and the same instance gives true. Otherwise the model and both
 * connector lists must match. Equals(object) routes into it only for arguments of this type.
 */
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R3.Setup.Conventional;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        /// <summary>
        /// Both connector lists start empty rather than null for every new instance.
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
            var otherTyped = other as PhasedArrayAdapterSetup;
            if (otherTyped != null)
            {
                return Equals(otherTyped);
            }

            return false;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}

/*
 * Holds one adapter's model name and the phased-array and conventional connector setups attached
 * to it, and defines value equality over them. Equals first settles the null and same-instance
 * cases, then compares Model and both connector lists; the object overload forwards only when the
 * argument is a PhasedArrayAdapterSetup.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R10.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        /// <summary>
        /// Each PhasedArrayConnectorSetup in this list has its own Adapter field, and its Equals
        /// compares that field too.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other is null)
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
                   Comparison.IsContentEqual(this.PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(this.ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // A null argument, or one of another type, fails the pattern match and returns false
            // without reaching the typed overload.
            return other is PhasedArrayAdapterSetup otherAdapter && Equals(otherAdapter);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

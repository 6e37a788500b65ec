/*
 * Describes one adapter as a model string plus two lists of connector setups, one for phased array
 * connectors and one for conventional ones, and decides when two such descriptions hold the same
 * values. Both lists start empty rather than null. The model text must match, and each list is
 * compared by content through the collection helper, while the hash code stays the inherited one.
 */
using BusinessSetupHistory.V1_0R14.Setup.Conventional;
using System;
using System.Collections.Generic;
using Comparison = BaseUtil.Net.Collections.Comparison;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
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

            // Two null Models compare equal. The string comparison is
            // ordinal and case-sensitive. Connector lists are compared with IsContentEqual.
            return string.Equals(Model, other.Model) &&
                    Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                    Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// The pattern test rejects null and any other type before the typed comparison runs.
        /// </summary>
        public override bool Equals(object other) => other is PhasedArrayAdapterSetup otherSetup && Equals(otherSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}

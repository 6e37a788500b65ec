using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R31.Setup
{
    /// <summary>
    /// Holds the probe placements. The comparison ignores the order of the list.
    /// </summary>
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        /// <summary>
        /// Probe positioning and skew delay
        /// </summary>
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        /// <summary>
        /// Compares mechanical setups
        /// </summary>
        /// <param name="other"> Object to compare with</param>
        /// <returns>True if all of the public properties are equals in the setup object</returns>
        public bool Equals(MechanicalSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Sorting is needed because the original ProbePositioningSetups list is unsorted
            var sortedProbePositioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            // Both lists are ordered by connector, then by receiver flag (false before true), so
            // the same probes stored in any order compare equal. OrderBy is stable, so entries
            // sharing both keys keep their relative order.
            var sortedOtherPositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            // SequenceEqual also requires both lists to have the same count.
            if (!sortedProbePositioningSetups.SequenceEqual(sortedOtherPositioningSetups))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds the probe positioning entries of a setup. Two setups are equal when their entries match
 * pairwise after sorting by connector and then by receiver flag, so stored order does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// </summary>
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Sorting by ConnectorIdentifier and then IsReceiver lines up a transmitter and a
            // receiver on the same connector. Since false sorts before true, the lists
            // (3,true),(3,false) and (3,false),(3,true) compare the same.
            IOrderedEnumerable<ProbePositioningSetup> myPositioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            IOrderedEnumerable<ProbePositioningSetup> otherPositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!myPositioningSetups.SequenceEqual(otherPositioningSetups))
                return false;

            return true;
        }

        public override bool Equals(object other)
        {
            return Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            // This is the reference-based hash inherited from object.
            return base.GetHashCode();
        }
    }
}

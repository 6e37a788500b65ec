/*
 * Holds the list of probe positions and compares two setups regardless of the order of that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R23.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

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

            // Sorting by ConnectorIdentifier and then IsReceiver (false before true) lines up each
            // connector's entries, so [connector 2, connector 1] matches [connector 1, connector
            // 2]; SequenceEqual then applies ProbePositioningSetup.Equals pairwise and requires
            // equal lengths.
            var these = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var those = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!these.SequenceEqual(those))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other) => Equals(other as MechanicalSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}

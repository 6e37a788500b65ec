/*
 * Holds the probe positioning setups of a mechanical setup. Equals treats the list as unordered:
 * it sorts both lists by connector and then by receiver flag, and compares them element by element
 * with ProbePositioningSetup.Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R34.Setup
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

            // ThenBy puts IsReceiver false before true. Entries that tie on both keys keep their
            // list order, because OrderBy is stable.
            var sortedThis = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var sortedOther = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!sortedThis.SequenceEqual(sortedOther))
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

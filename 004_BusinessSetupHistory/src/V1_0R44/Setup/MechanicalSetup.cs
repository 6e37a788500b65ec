/*
 * Holds the probe positioning list and compares two setups regardless of list order by sorting
 * both sides on connector identifier, then on IsReceiver with false before true.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    using System;

    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // For example [connector 2 receiver, connector 1 non-receiver] and [connector 1
            // non-receiver, connector 2 receiver] sort identically and compare equal; entries with
            // identical keys keep their input order.
            var probePositioningSetup = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var probePositioningSetupOther = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!probePositioningSetup.SequenceEqual(probePositioningSetupOther))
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

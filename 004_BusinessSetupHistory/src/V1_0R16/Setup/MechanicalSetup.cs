/*
 * Compares two mechanical setups by their probe positions, whatever order the lists hold them in.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R16.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // Both lists are sorted by ConnectorIdentifier, then IsReceiver with false first, so
            // [(2, receiver), (1, not receiver)] matches [(1, not receiver), (2, receiver)]. The
            // sort is stable, so entries sharing both keys keep their list order.
            var left = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var right = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            // SequenceEqual pairs the sorted items with ProbePositioningSetup.Equals, so the
            // counts must also agree.
            if (!left.SequenceEqual(right)) { return false; }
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

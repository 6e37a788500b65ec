/*
 * Holds the probe positions of a setup and compares two setups regardless of the order in which
 * the positions are listed.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R36.Setup
{
    public class MechanicalSetup : System.IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();

        public bool Equals(MechanicalSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Sorting by connector, then by IsReceiver with false first, pairs a connector's
            // emitter and receiver entries the same way on both sides.
            var otherPositioningSetups = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var positioningSetups = ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            if (!positioningSetups.SequenceEqual(otherPositioningSetups))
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

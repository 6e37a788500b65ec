/*
 * Holds the probe positions of a setup and compares two setups without regard to the order of that
 * list.
 */
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    public class MechanicalSetup : System.IEquatable<MechanicalSetup>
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

            // Both lists are sorted by ConnectorIdentifier, then by IsReceiver with false first,
            // before pairing. A connector's receiver and non-receiver entries therefore line up in
            // either order, and each pair is compared by ProbePositioningSetup.Equals.
            if (!ProbePositioningSetups
                .OrderBy(p => p.ConnectorIdentifier)
                .ThenBy(p => p.IsReceiver)
                .SequenceEqual(
                    other.ProbePositioningSetups
                        .OrderBy(p => p.ConnectorIdentifier)
                        .ThenBy(p => p.IsReceiver)))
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

/*
 * Holds the probe positioning entries of a mechanical setup. Two setups compare as collections
 * whose order does not matter, with each entry matched through ProbePositioningSetup.Equals.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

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

            // Sorting both lists by connector id and then by receiver flag removes the effect of
            // insertion order. For example, [(2,true),(1,false)] and [(1,false),(2,true)] sort to
            // the same sequence. Entries sharing both keys keep their list order because OrderBy
            // is stable, and the two lists must have the same count.
            var orderedProbePositioningSetups =
                ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            var orderedOtherProbePositioningSetups =
                other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            if (!orderedProbePositioningSetups.SequenceEqual(orderedOtherProbePositioningSetups))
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

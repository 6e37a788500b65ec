/*
 * Holds the probe positioning entries of a setup and compares two setups entry by entry,
 * regardless of the order of the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    /// <summary>
    /// MechanicalSetup
    /// </summary>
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

            // Sorting by ConnectorIdentifier and then IsReceiver (false before true) lines up a
            // connector's transmitter and receiver entries the same way on both sides; for example
            // [(2,true),(1,false)] becomes [(1,false),(2,true)].
            IOrderedEnumerable<ProbePositioningSetup> probePositioningSetups =
                this.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            IOrderedEnumerable<ProbePositioningSetup> otherProbePositioningSetups =
                other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);

            // Each pair is checked by ProbePositioningSetup.Equals, whose offsets and skew angle
            // match within 1e-14; differing counts fail.
            if (!probePositioningSetups.SequenceEqual(otherProbePositioningSetups))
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

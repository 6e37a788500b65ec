/*
 * Holds the probe positioning setups and compares two lists of them regardless of order;
 * BusinessSetup.Equals relies on this comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R17.Setup
{
    public class MechanicalSetup : IEquatable<MechanicalSetup>
    {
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

            // Both lists are sorted by connector, then by receiver flag, so the same probes in
            // another order still match; OrderBy is stable, so entries with equal keys must match
            // in their list order.
            var mechSetup1 = from m in ProbePositioningSetups
                             orderby m.ConnectorIdentifier, m.IsReceiver
                             select m;

            var mechSetup2 = from m in other.ProbePositioningSetups
                             orderby m.ConnectorIdentifier, m.IsReceiver
                             select m;

            // This fails when the counts differ, and otherwise compares the paired elements with
            // their own Equals.
            if (!mechSetup1.SequenceEqual(mechSetup2))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as MechanicalSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets the list of probe positioning setup
        /// </summary>
        public List<ProbePositioningSetup> ProbePositioningSetups = new List<ProbePositioningSetup>();
    }
}

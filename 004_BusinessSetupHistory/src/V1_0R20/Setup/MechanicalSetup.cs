/*
 * Holds the probe positions of a setup and compares two setups as unordered collections of
 * ProbePositioningSetup entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    public class MechanicalSetup: IEquatable<MechanicalSetup>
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
       
            // Sorting both lists by connector, then by IsReceiver (false first), makes list order
            // irrelevant: [connector 2 receiver, connector 1 emitter] matches [connector 1
            // emitter, connector 2 receiver]. Each sorted pair is then compared with
            // ProbePositioningSetup.Equals, and SequenceEqual also requires equal counts.
            var list1 = ProbePositioningSetups.OrderBy(p=>p.ConnectorIdentifier).ThenBy(p=>p.IsReceiver);
            var list2 = other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver);
            
            if (!list1.SequenceEqual(list2))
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

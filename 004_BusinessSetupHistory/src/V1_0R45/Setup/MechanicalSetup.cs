/*
 * Holds the probe positioning setups and compares two mechanical setups as unordered collections
 * of them, by sorting both lists the same way before comparing them in sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    [XmlInclude(typeof(PipeSetup))]
    [XmlInclude(typeof(PlateSetup))]
    public class MechanicalSetup:IEquatable<MechanicalSetup>
    {
        public List<ProbePositioningSetup> ProbePositioningSetups=new List<ProbePositioningSetup>();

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

            // Sorting by connector and then by IsReceiver, with false before true, lets lists in
            // different orders match. An emitter and receiver on connector 1 listed receiver-first
            // still equal the same pair listed emitter-first. Entries sharing both keys keep their
            // list order because OrderBy is stable, and a null entry makes the key selector throw.
            IOrderedEnumerable<ProbePositioningSetup> orderedProbePositioningSetups =
                this.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p=>p.IsReceiver);
            IOrderedEnumerable<ProbePositioningSetup> orderedOtherProbePositioningSetups =
                other.ProbePositioningSetups.OrderBy(p => p.ConnectorIdentifier).ThenBy(p => p.IsReceiver); ;

            if (!orderedProbePositioningSetups.SequenceEqual(orderedOtherProbePositioningSetups))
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
    }
}

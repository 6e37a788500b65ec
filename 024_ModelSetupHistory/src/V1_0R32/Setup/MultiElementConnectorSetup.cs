/*
 * Holds the probe assemblies on a multi-element connector, compares them in order with
 * SequenceEqual and deep-copies them by cloning each assembly into a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R32.Setup
{
    /// <summary>
    /// It does not declare IEquatable, but the typed Equals overload is still chosen whenever the
    /// argument is statically a MultiElementConnectorSetup.
    /// </summary>
    public class MultiElementConnectorSetup
    {
        public List<ProbeAssemblySetup> ProbeAssembliesSetup = new List<ProbeAssemblySetup>();

        public bool Equals(MultiElementConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ProbeAssembliesSetup.SequenceEqual(other.ProbeAssembliesSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as MultiElementConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Equal connectors always have the same count, so they hash alike.
            return ProbeAssembliesSetup == null ? 0 : ProbeAssembliesSetup.Count;
        }

        public MultiElementConnectorSetup Clone()
        {
            return new MultiElementConnectorSetup
            {
                ProbeAssembliesSetup = ProbeAssembliesSetup.Select(item => item.Clone()).ToList()
            };
        }
    }
}

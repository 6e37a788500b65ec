/*
 * Holds the ordered list of phased-array connectors, starting empty, and treats two setups as
 * equal when the lists match element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray;

[XmlImplementsMultiInheritance]
public class PhasedArrayTechnologySetup : IEquatable<PhasedArrayTechnologySetup>
{
    public List<PhasedArrayConnectorSetup> Connectors;

    public PhasedArrayTechnologySetup()
    {
        Connectors = new List<PhasedArrayConnectorSetup>();
    }

    public bool Equals(PhasedArrayTechnologySetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // SequenceEqual pairs connectors by position, so a reordered list gives false even with
        // the same connectors.
        return Connectors.SequenceEqual(other.Connectors);
    }

    public override bool Equals(object other)
    {
        return Equals(other as PhasedArrayTechnologySetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

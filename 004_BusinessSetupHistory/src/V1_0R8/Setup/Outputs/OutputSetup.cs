/*
 * Holds the ordered list of context groups, and treats two outputs as equal when the lists match
 * group by group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Outputs;

[XmlImplementsMultiInheritance]
public class OutputSetup : IEquatable<OutputSetup>
{
    public List<ContextGroupOutputSetup> ContextGroupOutputSetups = [];

    public bool Equals(OutputSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Order counts, and each pair goes to ContextGroupOutputSetup.Equals. Two empty lists
        // compare equal, so two new instances are equal.
        if (!ContextGroupOutputSetups.SequenceEqual(other.ContextGroupOutputSetups))
        {
            return false;
        }

        return true;
    }

    public override bool Equals(object other)
    {
        return Equals(other as OutputSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

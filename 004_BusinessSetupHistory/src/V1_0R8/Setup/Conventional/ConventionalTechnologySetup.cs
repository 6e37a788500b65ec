/*
 * Holds the ordered list of conventional connectors, and treats two setups as equal when the lists
 * match element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Conventional;

[XmlImplementsMultiInheritance]
public class ConventionalTechnologySetup : IEquatable<ConventionalTechnologySetup>
{
    public List<ConventionalConnectorSetup> Connectors;

    public ConventionalTechnologySetup()
    {
        // Starting empty, a new setup can be filled or compared on this side without a null check.
        Connectors = [];
    }

    public bool Equals(ConventionalTechnologySetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Order counts, so the same connectors in another order give false. Each pair is compared
        // with ConventionalConnectorSetup.Equals.
        return Connectors.SequenceEqual(other.Connectors);
    }

    public override bool Equals(object other)
    {
        return Equals(other as ConventionalTechnologySetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

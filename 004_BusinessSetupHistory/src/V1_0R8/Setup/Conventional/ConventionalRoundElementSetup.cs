/*
 * Stores the diameter of a round element, and treats two elements as equal when their diameters
 * agree within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Conventional;

[XmlImplementsMultiInheritance]
public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
{
    public double Diameter;

    public bool Equals(ConventionalRoundElementSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // The diameter is the only field, so this single tolerance check decides equality for any
        // two distinct non-null instances.
        return Comparison.AreApproximatelyEqual(Diameter, other.Diameter, 1e-14);
    }

    public override bool Equals(object other)
    {
        return Equals(other as ConventionalRoundElementSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

/*
 * Holds one element's delay, index and state. Two elements are equal when index and state match
 * exactly and the delay agrees within 1e-14.
 */
using System;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Outputs;

[XmlImplementsMultiInheritance]
public class ElementOutputSetup : IEquatable<ElementOutputSetup>
{
    public double Delay;

    public int Index;

    public int State;

    public bool Equals(ElementOutputSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // ContextOutputSetup compares its emitter and receiver lists in order, so this check
        // decides each pair.
        return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
               && Index == other.Index
               && State == other.State;
    }

    public override bool Equals(object other)
    {
        return Equals(other as ElementOutputSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

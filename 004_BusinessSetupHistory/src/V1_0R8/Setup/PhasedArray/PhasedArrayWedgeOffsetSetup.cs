/*
 * Holds the three offsets of a phased-array wedge and compares them as one value.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.PhasedArray;

[XmlImplementsMultiInheritance]
public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
{
    public double Primary;

    public double Secondary;

    public double Tertiary;

    /// <summary>
    /// PhasedArrayWedgeSetup reaches this through the static object.Equals, which has already ruled
    /// out a null on either side.
    /// </summary>
    public bool Equals(PhasedArrayWedgeOffsetSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // No tolerance is passed here, so Comparison's default decides how close each offset must
        // be.
        return Comparison.AreApproximatelyEqual(Primary, other.Primary)
               && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
               && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as PhasedArrayWedgeOffsetSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

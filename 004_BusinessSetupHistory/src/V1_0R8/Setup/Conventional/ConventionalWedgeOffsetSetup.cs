/*
 * Holds the primary, secondary and tertiary offsets of a conventional wedge, and compares them as
 * one value.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Conventional;

[XmlImplementsMultiInheritance]
public class ConventionalWedgeOffsetSetup : IEquatable<ConventionalWedgeOffsetSetup>
{
    public double Primary;

    public double Secondary;

    public double Tertiary;

    /// <summary>
    /// ConventionalWedgeSetup.Equals reaches this overload through its Offset field, passing the
    /// other wedge's offset.
    /// </summary>
    public bool Equals(ConventionalWedgeOffsetSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Each offset must agree within 1e-14, so one difference beyond that makes the whole
        // offset unequal.
        return Comparison.AreApproximatelyEqual(Primary, other.Primary, 1e-14)
               && Comparison.AreApproximatelyEqual(Secondary, other.Secondary, 1e-14)
               && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary, 1e-14);
    }

    public override bool Equals(object other)
    {
        return Equals(other as ConventionalWedgeOffsetSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

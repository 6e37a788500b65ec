/*
 * Stores the length and width of a rectangular element, and treats two elements as equal when both
 * sizes agree within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Conventional;

[XmlImplementsMultiInheritance]
public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
{
    public double Length;

    public double Width;

    public bool Equals(ConventionalRectangularElementSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Both dimensions must agree within the tolerance, so a matching length with a differing
        // width still gives false.
        return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
               && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
    }

    public override bool Equals(object other)
    {
        return Equals(other as ConventionalRectangularElementSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

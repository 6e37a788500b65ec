/*
 * Holds a beam's refracted angle and two offsets, and compares two beams field by field.
 */
using System;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.Conventional;

[XmlImplementsMultiInheritance]
public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
{
    public double RefractedAngle;

    public double PrimaryOffset;

    public double SecondaryOffset;

    public bool Equals(ConventionalBeamSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // These three doubles use double.Equals, so they must match exactly rather than within the
        // 1e-14 tolerance used by most other setups here. Two NaN values count as equal under that
        // method.
        return RefractedAngle.Equals(other.RefractedAngle)
               && PrimaryOffset.Equals(other.PrimaryOffset)
               && SecondaryOffset.Equals(other.SecondaryOffset);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as ConventionalBeamSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

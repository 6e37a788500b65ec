/*
 * Holds a sectorial beam formation: a first element and aperture, a first, last and step refracted
 * angle, and a focus depth with its type. It compares two setups field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.FocalLaws;

[XmlImplementsMultiInheritance]
public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
{
    public double FirstBeamRefractedAngle;

    public double LastBeamRefractedAngle;

    public double BeamRefractedAngleStep;

    public int FirstElement;

    public int ElementAperture;

    public double FocusDepth;

    public FocusingDepthType FocusingDepthType;

    /// <summary>
    /// Null gives false and the same instance gives true before any field is read.
    /// </summary>
    public bool Equals(SectorialBeamFormationSetup other)
    {
        var specializedEquals = true;

        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Unlike the compound formation there is no last element. The first element, aperture and
        // focusing depth type must match exactly, while the three angle values and the focus depth
        // need only agree within 1e-14.
        return specializedEquals
               && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
               && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
               && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
               && FirstElement == other.FirstElement
               && ElementAperture == other.ElementAperture
               && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
               && FocusingDepthType == other.FocusingDepthType;
    }

    public override bool Equals(object other)
    {
        return Equals(other as SectorialBeamFormationSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

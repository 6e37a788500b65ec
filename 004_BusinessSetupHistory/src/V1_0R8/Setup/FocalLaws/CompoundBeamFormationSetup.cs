/*
 * Holds a compound beam formation: an element range and aperture, a first and last refracted angle
 * with a step, and a focus depth with its type.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.FocalLaws;

[XmlImplementsMultiInheritance]
public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
{
    public int FirstElement;

    public int LastElement;

    public int ElementAperture;

    public double FirstBeamRefractedAngle;

    public double LastBeamRefractedAngle;

    public double BeamRefractedAngleStep;

    public double FocusDepth;

    public FocusingDepthType FocusingDepthType;

    public bool Equals(CompoundBeamFormationSetup other)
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

        // The integers and the focusing depth type must match exactly, while the three angle
        // values and the focus depth use the 1e-14 tolerance.
        return specializedEquals
               && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
               && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
               && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
               && FirstElement == other.FirstElement
               && LastElement == other.LastElement
               && ElementAperture == other.ElementAperture
               && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
               && FocusingDepthType == other.FocusingDepthType;
    }

    public override bool Equals(object other)
    {
        return Equals(other as CompoundBeamFormationSetup);
    }

    public override int GetHashCode()
    {
        // Only the exact-match fields feed the hash, so setups that compare equal hash alike even
        // when their doubles differ within the tolerance. For FirstElement 1, LastElement 16 and
        // ElementAperture 8, the steps give 1, then 397 XOR 16 = 413, then 163961 XOR 8 = 163953,
        // before the depth type is folded in. The unchecked block lets the multiplications wrap.
        unchecked
        {
            var hash = FirstElement;
            hash = (hash * 397) ^ LastElement;
            hash = (hash * 397) ^ ElementAperture;
            hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
            return hash;
        }
    }
}

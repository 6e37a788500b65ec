/*
 * Holds a linear beam formation: an element range, aperture and step, one refracted angle, and a
 * focus depth with its type. It compares two such setups field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R8.Setup.FocalLaws;

[XmlImplementsMultiInheritance]
public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
{
    public int FirstElement;

    public int LastElement;

    public int ElementAperture;

    public double ElementStep;

    public double BeamRefractedAngle;

    public double FocusDepth;

    public FocusingDepthType FocusingDepthType;

    public bool Equals(LinearBeamFormationSetup other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // The three element counts and the focusing depth type must match exactly. The element
        // step, refracted angle and focus depth need only agree within 1e-14. The checks
        // short-circuit, so the first mismatch ends the comparison.
        return FirstElement == other.FirstElement
               && LastElement == other.LastElement
               && ElementAperture == other.ElementAperture
               && Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14)
               && Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14)
               && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
               && FocusingDepthType == other.FocusingDepthType;
    }

    public override bool Equals(object other)
    {
        return Equals(other as LinearBeamFormationSetup);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

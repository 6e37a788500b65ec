/*
 * Describes a linear beam formation: an element range stepped by ElementStep with a fixed
 * aperture, one refracted angle, and a focus depth with its type. Setups compare field by field.
 */
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.FocalLaws
{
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
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Integers and the enum compare exactly and come first, so a differing element range
            // rejects before any tolerance check. ElementStep, BeamRefractedAngle and FocusDepth
            // use Comparison.AreApproximatelyEqual.
            return FirstElement == other.FirstElement
                && LastElement == other.LastElement
                && ElementAperture == other.ElementAperture
                && Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep)
                && Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle)
                && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth)
                && FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // A null or other-typed argument becomes null, and the typed Equals returns false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

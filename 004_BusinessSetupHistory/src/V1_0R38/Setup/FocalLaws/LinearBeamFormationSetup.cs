/*
 * Describes a linear beam formation as an element range and aperture, an element step, one
 * refracted angle, a focus depth, a focus type and a formation type. Value equality compares the
 * integers and enums exactly and the three doubles through Comparison.AreApproximatelyEqual.
 * Equals(object) forwards to the typed Equals after an as-cast.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup.FocalLaws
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
        public BeamFormationType FormationType;

        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The leading true adds nothing: the result is the && of the eight field checks, which
            // stops at the first mismatch.
            return
                true &&
                FirstElement.Equals(other.FirstElement) &&
                LastElement.Equals(other.LastElement) &&
                ElementAperture.Equals(other.ElementAperture) &&
                Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle) &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &&
                FocusingDepthType.Equals(other.FocusingDepthType) &&
                FormationType.Equals(other.FormationType);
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
}

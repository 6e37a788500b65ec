/*
 * Describes a sectorial beam formation: a sweep of refracted angles from first to last by a step,
 * fired from one first element with a fixed aperture, and a focus depth with its type.
 * Equals(object) passes a failed cast on as null, which the typed Equals rejects.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;

        public double LastBeamRefractedAngle;

        public double BeamRefractedAngleStep;

        public int FirstElement;

        public int ElementAperture;

        public double FocusDepth;

        public FocusingDepthType FocusingDepthType;

        public bool Equals(SectorialBeamFormationSetup other)
        {
            var result = true;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The angles, the step and the focus depth compare approximately, and the element
            // fields and the depth type compare exactly. The chain stops at the first field that
            // differs.
            return result
                && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle)
                && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle)
                && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep)
                && FirstElement == other.FirstElement
                && ElementAperture == other.ElementAperture
                && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth)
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
}

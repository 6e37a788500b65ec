/*
 * Describes a sectorial beam formation: a range of refracted angles with its step, the first
 * element and aperture, and a focus depth with its type. Equality compares all seven fields. The
 * object overload casts with as, so null or another type arrives at the typed method as null and
 * gives false.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup.FocalLaws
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
            var equal = true;
            
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The angles, the step and the focus depth go through Comparison.AreApproximatelyEqual
            // without an explicit tolerance, while the two element counts and the focusing type
            // must match exactly.
            return equal &&
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep) &&
                FirstElement.Equals(other.FirstElement) &&
                ElementAperture.Equals(other.ElementAperture) &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &&
                FocusingDepthType.Equals(other.FocusingDepthType);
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

/*
 * Holds the parameters of a sectorial beam formation: a first and last refracted angle with a step
 * between them, the first element and aperture, and the focus depth with its type; unlike the
 * compound setup it has no last element. Equality compares the doubles with a 1e-14 tolerance and
 * the rest exactly.
 */
namespace BusinessSetupHistory.V1_0R10.Setup.FocalLaws
{
    using System;

    using BaseUtil.Net.Math;

    using Enums;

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
            var isEqual = true;
            
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Each &= evaluates its comparison even after isEqual has turned false, so all seven
            // fields are always checked and a single mismatch anywhere yields false.
            isEqual &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            isEqual &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            isEqual &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            isEqual &= FirstElement == other.FirstElement;
            isEqual &= ElementAperture == other.ElementAperture;
            isEqual &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
            isEqual &= FocusingDepthType == other.FocusingDepthType;

            return isEqual;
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

/*
 * Describes a compound beam formation as an element range and aperture, a first and last refracted
 * angle with a step, a focus depth and a focus type. Value equality compares the doubles through
 * Comparison.AreApproximatelyEqual and the integers and enum exactly. The hash draws only on the
 * exactly compared fields, so instances counted as equal get the same hash.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Enums;

namespace BusinessSetupHistory.V1_0R38.Setup.FocalLaws
{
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
            var equal = true;
            
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The angle fields are checked before the element fields, and the && chain stops at
            // the first mismatch.
            return equal &&
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep) &&
                FirstElement.Equals(other.FirstElement) &&
                LastElement.Equals(other.LastElement) &&
                ElementAperture.Equals(other.ElementAperture) &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &&
                FocusingDepthType.Equals(other.FocusingDepthType);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply wrap instead of throwing under overflow checking.
            // Example: FirstElement 0, LastElement 15 and ElementAperture 16 give 0, then 0*397^15
            // = 15, then 15*397^16 = 5955^16 = 5971, and the focus type's hash is folded in the
            // same way.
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
}

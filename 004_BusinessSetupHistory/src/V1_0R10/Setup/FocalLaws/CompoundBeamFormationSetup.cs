/*
 * Holds the parameters of a compound beam formation: element range and aperture, a range of
 * refracted angles with a step, and the focus depth with its type. Equality checks the doubles
 * with a 1e-14 tolerance and the integers and enum exactly, and the hash is built from the exactly
 * compared fields only, so equal setups share a hash code.
 */
namespace BusinessSetupHistory.V1_0R10.Setup.FocalLaws
{
    using System;

    using BaseUtil.Net.Math;

    using Enums;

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
            var isEqual = true;

            if (other == null) return false;
            if (ReferenceEquals(this, other)) 
                return true;

            // The &= operator on bool does not short-circuit, so every comparison runs even after
            // one has failed; the result is the same as chaining with &&.
            isEqual &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            isEqual &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            isEqual &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            isEqual &= FirstElement == other.FirstElement;
            isEqual &= LastElement == other.LastElement;
            isEqual &= ElementAperture == other.ElementAperture;
            isEqual &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
            isEqual &= FocusingDepthType == other.FocusingDepthType;

            return isEqual;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starting from FirstElement 1, a LastElement of 16 gives 1*397 ^ 16 = 413 before
                // the aperture is mixed in.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

/*
 * Describes a compound beam formation by element range and aperture, a refracted-angle sweep from
 * first to last by a step, and a focus depth with its depth type. Equals compares all eight
 * fields, the doubles with a 1e-14 tolerance argument, and the hash mixes only the integer and
 * enum fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.FocalLaws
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
            bool areEqual = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The non-short-circuit & evaluates every comparison even after one fails; the result
            // is true only when all nine operands are true.
            return areEqual
                   & Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                   & Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                   & Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                   & FirstElement == other.FirstElement
                   & LastElement == other.LastElement
                   & ElementAperture == other.ElementAperture
                   & Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                   & FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only exactly compared fields are hashed, so instances Equals accepts share a
                // hash. Example: FirstElement 0, LastElement 15 and ElementAperture 16 give 15,
                // then 5971, before the depth type is mixed in.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

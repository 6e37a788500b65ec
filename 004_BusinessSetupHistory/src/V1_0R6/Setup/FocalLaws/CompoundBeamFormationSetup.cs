/*
 * Describes a compound beam formation: an element range with an aperture, a sweep of refracted
 * angles from first to last by a step, and a focus depth with its type. Equality checks every
 * field, with doubles compared within tolerance. The hash mixes only the integer and enum fields.
 */
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.FocalLaws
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
            // Each check is ANDed into this flag, so every comparison runs even after one fails.
            // The result is the same as a short-circuit chain.
            var equal = true;

            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            equal &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle,
                                                            other.FirstBeamRefractedAngle);

            equal &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle,
                                                          other.LastBeamRefractedAngle);

            equal &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep,
                                                   other.BeamRefractedAngleStep);

            equal &= FirstElement == other.FirstElement;

            equal &= LastElement == other.LastElement;

            equal &= ElementAperture == other.ElementAperture;

            equal &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);

            equal &= FocusingDepthType == other.FocusingDepthType;

            return equal;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override Int32 GetHashCode()
        {
            unchecked
            {
                // Only exactly compared fields feed the hash, so setups that are equal within
                // tolerance still hash alike. For example, FirstElement 0, LastElement 15 and
                // ElementAperture 16 give 0, then (0 * 397) ^ 15 = 15, then (15 * 397) ^ 16 =
                // 5971, then that times 397 XOR the FocusingDepthType hash.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

/*
 * Holds the parameters of a compound beam formation, an element range and aperture combined with a
 * refracted-angle sweep and a focus depth, and gives it value equality with a hash that agrees
 * with that equality.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.FocalLaws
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Angles and focus depth are doubles compared within 1e-14; element numbers and the
            // focusing type must match exactly.
            var comparison =
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType;
            return comparison;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only exactly compared fields feed the hash, since doubles passing the tolerance
                // check could hash differently. For FirstElement 0, LastElement 15 and
                // ElementAperture 16 the value goes 0, then 15, then 5955 ^ 16 = 5971, before the
                // enum's hash is mixed in.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

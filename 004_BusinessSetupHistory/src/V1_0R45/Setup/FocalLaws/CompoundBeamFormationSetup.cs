/*
 * Holds the settings of a compound beam formation: an element range with an aperture, a sweep of
 * refracted angles from first to last by a step, and a focus depth with its depth type. Equality
 * compares the doubles within 1e-14 and the integers and enum exactly. The hash uses only the
 * exact fields, so equal instances hash alike.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R45.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : System.IEquatable<CompoundBeamFormationSetup>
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
            // Each comparison is ANDed into result with &=, so all of them run even after one
            // fails.
            var result = true;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            result &= Comparison.AreApproximatelyEqual(this.FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            result &= Comparison.AreApproximatelyEqual(this.LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            result &= Comparison.AreApproximatelyEqual(this.BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            result &= this.FirstElement == other.FirstElement;
            result &= this.LastElement == other.LastElement;
            result &= this.ElementAperture == other.ElementAperture;
            result &= Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth, 1e-14);
            result &= this.FocusingDepthType == other.FocusingDepthType;
            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly matched fields are hashed, since the doubles match within a tolerance.
            unchecked
            {
                // unchecked lets the multiply-xor chain wrap on overflow instead of throwing.
                // Example: FirstElement 0, LastElement 15 and ElementAperture 16 give 15, then 15
                // * 397 = 5955 ^ 16 = 5971, before the enum hash is mixed in.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

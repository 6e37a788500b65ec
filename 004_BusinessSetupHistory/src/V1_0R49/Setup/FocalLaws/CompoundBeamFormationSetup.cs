/*
 * Describes a compound beam formation by an element range and aperture, a first and last refracted
 * angle with a step, and a focus depth and focusing type. It compares instances field by field and
 * hashes only the integer and enum fields.
 */
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup.FocalLaws
{
    using BaseUtil.Net.Math;
    using System;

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
            // result starts true, so after the &= it holds exactly the value of the chained
            // comparison.
            bool result = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            const double tolerance = 0.00000000000001;

            result &= Comparison.AreApproximatelyEqual(this.FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, tolerance) &&
                      Comparison.AreApproximatelyEqual(this.LastBeamRefractedAngle, other.LastBeamRefractedAngle, tolerance) &&
                      Comparison.AreApproximatelyEqual(this.BeamRefractedAngleStep, other.BeamRefractedAngleStep, tolerance) &&
                      this.FirstElement == other.FirstElement &&
                      this.LastElement == other.LastElement &&
                      this.ElementAperture == other.ElementAperture &&
                      Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth, tolerance) &&
                      this.FocusingDepthType == other.FocusingDepthType;

            return result;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing.
            unchecked
            {
                // The doubles are left out of the hash because they compare with a tolerance, and
                // near-equal values could hash apart. Example with FirstElement 1, LastElement 2
                // and ElementAperture 3: 1*397 ^ 2 = 399, then 399*397 ^ 3 = 158400, then
                // 158400*397 is XORed with the enum's hash.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

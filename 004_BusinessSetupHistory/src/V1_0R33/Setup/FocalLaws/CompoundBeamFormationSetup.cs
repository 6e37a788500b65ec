/*
 * Holds the bounds of a compound beam formation: the element range and aperture, the first, last
 * and step refracted angles, and the focus depth with its type, all numeric values starting at
 * zero. Equality compares every field, with the doubles matched approximately at 1e-14. The hash
 * mixes only the integer fields and the focusing type.
 */
using System;
using BusinessSetupHistory.V1_0R33.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R33.Setup.FocalLaws
{
    /// <summary>
    /// class for defining compound beam formation boundaries
    /// </summary>
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        public int FirstElement = 0;

        public int LastElement = 0;

        public int ElementAperture = 0;

        public double FirstBeamRefractedAngle = 0;

        public double LastBeamRefractedAngle = 0;

        public double BeamRefractedAngleStep = 0;

        public double FocusDepth = 0;

        public FocusingDepthType FocusingDepthType;

        public bool Equals(CompoundBeamFormationSetup other)
        {
            bool isEqual = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The non-short-circuit & evaluates every comparison even after a mismatch, but gives
            // the same result as &&. isEqual is still true at this point, so it does not change
            // the outcome.
            return isEqual &
                Comparison.AreApproximatelyEqual(this.FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 0.00000000000001) &
                Comparison.AreApproximatelyEqual(this.LastBeamRefractedAngle, other.LastBeamRefractedAngle, 0.00000000000001) &
                Comparison.AreApproximatelyEqual(this.BeamRefractedAngleStep, other.BeamRefractedAngleStep, 0.00000000000001) &
                this.FirstElement == other.FirstElement &
                this.LastElement == other.LastElement &
                this.ElementAperture == other.ElementAperture &
                Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth, 0.00000000000001) &
                this.FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Doubles are left out of the hash, so two setups that Equals accepts through
            // approximate matches on angle or depth still hash alike. For example, elements 1, 2,
            // 3 give 1, then 1*397 ^ 2 = 399, then 399*397 ^ 3 = 158400, which is then multiplied
            // by 397 and xored with the focusing type hash.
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

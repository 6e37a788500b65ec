/*
 * Describes a compound beam formation: an element range with an aperture, a sweep of refracted
 * angles from first to last by a step, and a focus depth with its type. Equals compares the angles
 * and depth within 1e-14 and the rest exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.FocalLaws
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
            var sameTypes = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return sameTypes
                   && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                   && FirstElement == other.FirstElement
                   && LastElement == other.LastElement
                   && ElementAperture == other.ElementAperture
                   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                   && FocusingDepthType == other.FocusingDepthType;
        }

        /// <summary>
        /// A null or non-compound argument becomes null through the cast, and the typed Equals
        /// returns false for it.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the exactly compared integer fields and the enum feed the hash, so setups
                // that are equal within tolerance still hash alike. Example: FirstElement 0,
                // LastElement 15 and ElementAperture 16 give 15, then 15*397^16 = 5971, before the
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

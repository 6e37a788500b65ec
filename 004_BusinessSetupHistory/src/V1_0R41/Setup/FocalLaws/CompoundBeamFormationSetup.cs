/*
 * Describes a compound beam formation: a range of physical elements with an aperture, a sweep of
 * refracted angles from first to last by a step, and a focus depth with its depth type. Equality
 * checks every field. The angles and depth are compared approximately at 1e-14, and the integers
 * and enum exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        //Physical Element Values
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
            bool result = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
        
            return result && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                        && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                        && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                        && FirstElement == other.FirstElement
                        && LastElement == other.LastElement
                        && ElementAperture == other.ElementAperture
                        && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                        && FocusingDepthType == other.FocusingDepthType;
        }

        /// <summary>
        /// as turns null or any other type into null, which the typed Equals rejects.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        /// <summary>
        /// Only the exactly compared integer and enum fields feed the hash, so setups whose doubles
        /// differ within tolerance still hash alike. For FirstElement 1, LastElement 16 and
        /// ElementAperture 8, the hash starts at 1, then becomes 1 * 397 ^ 16 = 413, then 413 * 397
        /// ^ 8 = 163953, before the depth type is mixed in.
        /// </summary>
        public override int GetHashCode()
        {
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

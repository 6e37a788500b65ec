/*
 * Describes a compound beam formation by an element range and aperture, a refracted-angle sweep,
 * and a focus depth with its depth type. Equals requires every field to agree, with the doubles
 * checked within 1e-14. GetHashCode mixes only the integer fields and the depth type.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.FocalLaws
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

        #region Equals Code ...

        public bool Equals(CompoundBeamFormationSetup other)
        {
            bool result = true;

            if (other == null)
                return false;

            if (this == other)
                return true;

            result &= FirstBeamRefractedAngle.AreApproximatelyEqual(other.FirstBeamRefractedAngle, 1e-14) &&
                      LastBeamRefractedAngle.AreApproximatelyEqual(other.LastBeamRefractedAngle, 1e-14) &&
                      BeamRefractedAngleStep.AreApproximatelyEqual(other.BeamRefractedAngleStep, 1e-14) &&
                      FirstElement == other.FirstElement &&
                      LastElement == other.LastElement &&
                      ElementAperture == other.ElementAperture &&
                      FocusDepth.AreApproximatelyEqual(other.FocusDepth, 1e-14);

            // result already holds the outcome of the first group, so &= keeps it false once any
            // earlier field differs.
            result &= FocusingDepthType == other.FocusingDepthType;

            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Doubles are left out so that setups equal within tolerance still hash alike.
                // Example: FirstElement 1, LastElement 2 and ElementAperture 3 give 1, then 397 ^
                // 2 = 399, then 158403 ^ 3 = 158400, before the depth type is mixed in. unchecked
                // lets the products wrap instead of throwing.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }

        #endregion
    }
}

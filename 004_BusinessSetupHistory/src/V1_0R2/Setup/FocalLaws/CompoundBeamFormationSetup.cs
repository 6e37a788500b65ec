/*
 * Describes a compound beam formation by element range, aperture, refracted-angle sweep and focus
 * depth. Equals compares the angles and depth within 1e-14 and the integers and focusing type
 * exactly, while GetHashCode mixes in only the exactly compared fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup.FocalLaws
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
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            bool isEqual = 
                   Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle,other.FirstBeamRefractedAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
                   FirstElement == other.FirstElement &&
                   LastElement == other.LastElement &&
                   ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                   FocusingDepthType == other.FocusingDepthType;

            return isEqual;
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for any other type, and the typed overload returns false for
            // null.
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Only fields that Equals compares exactly are hashed, so setups whose doubles differ
            // within the tolerance still hash alike. Example: FirstElement 1, LastElement 16 and
            // ElementAperture 8 give 1, then 397 ^ 16 = 413, then 413 * 397 ^ 8 = 163953, before
            // the focusing type is mixed in.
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

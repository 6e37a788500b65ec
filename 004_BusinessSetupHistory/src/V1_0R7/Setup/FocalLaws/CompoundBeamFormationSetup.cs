/*
 * Describes a compound beam formation: an element range and aperture, a refracted-angle sweep from
 * a first to a last angle by a step, and a focus depth with its type. Equals checks every field.
 * GetHashCode uses only the integer and enum fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup.FocalLaws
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
            // Starts true and is ANDed with each check. Because &= does not short-circuit, all
            // eight comparisons run even after one fails, and the result is true only if every one
            // passes.
            bool equal = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The three angle values and FocusDepth use the 1e-14 tolerance. The element counts
            // and the focusing type compare exactly.
            equal &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            equal &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            equal &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            equal &= FirstElement == other.FirstElement;
            equal &= LastElement == other.LastElement;
            equal &= ElementAperture == other.ElementAperture;
            equal &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
            equal &= FocusingDepthType == other.FocusingDepthType;
            return equal;
        }

        public override bool Equals(object other)
        {
            // A non-matching type becomes null through as, and the typed overload returns false
            // for null.
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Uses only fields that Equals compares exactly, so setups accepted through the double
            // tolerance still hash alike. For FirstElement 0, LastElement 15 and ElementAperture
            // 16, the steps give 0, then 15, then (15 * 397) ^ 16 = 5971, before the focusing type
            // is mixed in.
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

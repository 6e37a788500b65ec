/*
 * Describes a compound beam formation: an element range and aperture, a sweep of refracted angles
 * from first to last by a step, and a focus depth with its type. Equals compares every field, and
 * GetHashCode mixes only the integer and enum fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R50.Setup.Enums;

namespace BusinessSetupHistory.V1_0R50.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public double FocusDepth; //specified in the location where defects are expected 
        public FocusingDepthType FocusingDepthType;

        public bool Equals(CompoundBeamFormationSetup other)
        {
            // equals starts true and each check ANDs into it with &=, which does not
            // short-circuit, so every field is compared even after a mismatch; the result is the
            // same as a chained &&.
            bool equals = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            equals &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            equals &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            equals &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            equals &= FirstElement == other.FirstElement;
            equals &= LastElement == other.LastElement; 
            equals &= ElementAperture == other.ElementAperture;
            equals &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
            equals &= FocusingDepthType == other.FocusingDepthType;

            return equals;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing, whatever
            // the project's overflow setting.
            unchecked
            {
                // Hash example: FirstElement 1, LastElement 16, ElementAperture 8 gives 1, then
                // 1*397 ^ 16 = 413, then 413*397 ^ 8 = 163953, before the enum's hash is mixed in.
                // The doubles, compared with a tolerance, are left out, so setups that Equals
                // calls equal still share a hash.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

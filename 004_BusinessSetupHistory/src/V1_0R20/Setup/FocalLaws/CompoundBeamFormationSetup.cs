/*
 * Holds the settings of a compound beam formation: first element, last element and aperture, a
 * refracted angle range with its step, and a focus depth with its type. Equality compares the
 * doubles within 1e-14 and the integers and the enum exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup.FocalLaws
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
            const bool equals = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return equals &&
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap instead of throwing when large element
            // values overflow int.
            unchecked
            {
                // The hash starts from FirstElement and folds in each later field as hash*397 XOR
                // field. The doubles are left out because two values within 1e-14 of each other
                // could hash differently. Example: 1, 2, 3 gives 1, then 397^2 = 399, then
                // 158403^3 = 158400, before the enum is folded in.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

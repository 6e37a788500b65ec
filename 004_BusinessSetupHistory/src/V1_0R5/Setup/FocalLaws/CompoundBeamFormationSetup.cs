/*
 * Describes a compound beam formation: an element range with an aperture, a sweep of refracted
 * angles from first to last by a step, and a focus depth with its type. Equality checks the angles
 * and depth within 1e-14 and the integers and focusing type exactly. The hash mixes only the
 * exactly compared fields.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup: IEquatable<CompoundBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;

        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;

        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        #region Implementation of IEquatable<CompoundBeamFormationSetup>

        public bool Equals(CompoundBeamFormationSetup other)
        {
                var equals = true;
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                equals &&
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType;
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Hashes only the integers and the focusing type, which Equals compares exactly, and
            // leaves out the tolerance-compared doubles; unchecked lets the multiplication wrap.
            // For example, elements 0, 15, 16 with a type hashing to 0 give 0*397^15 = 15, then
            // 15*397^16 = 5971, then 5971*397^0 = 2370487.
            unchecked
            {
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

/*
 * Describes a compound beam formation: a first and last element, an aperture, refracted angles
 * running from first to last by a step, and a focus depth with its type. Setups are compared by
 * value, with tolerance on the doubles.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        #region Methods

        public bool Equals(CompoundBeamFormationSetup other)
        {
            bool equal = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The integers and the enum must match exactly, while the four doubles are compared
            // within tolerance.
            return equal && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle)
                   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep)
                   && FirstElement == other.FirstElement && LastElement == other.LastElement
                   && ElementAperture == other.ElementAperture && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth)
                   && FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the integer fields and the enum are mixed into the hash, and Equals
                // compares these exactly, so setups that are equal within the angle or depth
                // tolerance still hash alike. For FirstElement 1, LastElement 16 and
                // ElementAperture 8, the steps give 1*397^16=413, then 413*397=163961 and
                // 163961^8=163953 before the enum is mixed in.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region Fields

        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;
        #endregion
    }
}

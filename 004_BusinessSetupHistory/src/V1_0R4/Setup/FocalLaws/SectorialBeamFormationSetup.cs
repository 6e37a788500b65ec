/*
 * Describes a sectorial beam formation: a sweep of refracted angles from first to last by a step,
 * fired from one element group given by its first element and aperture, and focused at a depth of
 * a given type. Equals compares the three angles and the depth within 1e-14, and the element
 * values and depth type exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(SectorialBeamFormationSetup other)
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

            // Each stored sweep value must match on its own, so 30 to 70 by step 2 and 30 to 71 by
            // step 2 are unequal.
            return sameTypes 
                   && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                   && FirstElement == other.FirstElement 
                   && ElementAperture == other.ElementAperture 
                   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                   && FocusingDepthType == other.FocusingDepthType;
        }

        /// <summary>
        /// Null or another type yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Describes a compound beam formation: an element range and aperture, a sweep of refracted angles
 * from first to last in fixed steps, and a focus depth with its depth type. Equality checks the
 * angles and depth within a 1e-14 tolerance and the integers and enum exactly. The hash uses only
 * the integers and enum, so objects equal under Equals get equal hashes.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;

namespace BusinessSetupHistory.V1_0R27.Setup.FocalLaws
{
    //---------------------------------------------------------------------------------------
    // CompoundBeamFormationSetup
    /// <summary>
    /// Description of compound beam formation.
    /// </summary>
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        [Description("Index of the first element of the first beam of the range.")]
        public int FirstElement;

        [Description("Index of the last element of the last beam of the range.")]
        public int LastElement;

        [Description("Count of element used in a beam.")]
        public int ElementAperture;

        [Description("Refracted Angle for the first beam.")]
        public double FirstBeamRefractedAngle;

        [Description("Refracted Angle for the last beam.")]
        public double LastBeamRefractedAngle;

        [Description("Increments of the beam angles.")]
        public double BeamRefractedAngleStep;

        [Description("Focus distance to generate in the metal.")]
        public double FocusDepth;

        [Description("Distance indicated is the distance from the element center or a true depth.")]
        public FocusingDepthType FocusingDepthType;

        //-----------------------------------------------------------------------------------
        public bool Equals(CompoundBeamFormationSetup other)
        {
            bool test = true;
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The three angle checks run first, then the element integers, then the focus values,
            // and the chain stops at the first mismatch.
            return test
                   && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                   && FirstElement == other.FirstElement
                   && LastElement == other.LastElement
                   && ElementAperture == other.ElementAperture
                   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                   && FocusingDepthType == other.FocusingDepthType;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply by 397 wrap around on overflow instead of
            // throwing.
            unchecked
            {
                // Trace with FirstElement 0, LastElement 15 and ElementAperture 16: hash is 0,
                // then 0*397^15=15, then 15*397=5955 and 5955^16=5971, then 5971*397=2370487 XORed
                // with the depth type's hash.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

/*
 * Describes a sector of focal-law beams: first and last refracted angles, the angle step, a
 * starting element, the aperture per beam, a focus depth and the depth reference. Equals compares
 * the angles and the depth with a 1e-14 tolerance, and the element fields and depth reference
 * exactly. The object overload casts with as, so null or another type gives false.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.FocalLaws
{
    //---------------------------------------------------------------------------------------
    // SectorialBeamFormationSetup
    /// <summary>
    /// Description of sectorial beam formation.
    /// </summary>
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        /// <summary>
        /// The first, last and step angles are stored independently, and this class derives nothing
        /// from them.
        /// </summary>
        [Description("Refracted Angle for the first beam.")]
        public double FirstBeamRefractedAngle;

        [Description("Refracted Angle for the last beam.")]
        public double LastBeamRefractedAngle;

        /// <summary>
        /// The step is compared on its own, so two setups with the same span but different steps
        /// are unequal.
        /// </summary>
        [Description("Increments of the beam angles.")]
        public double BeamRefractedAngleStep;

        /// <summary>
        /// Only a starting element and an aperture are stored. There is no last element or element
        /// step, unlike LinearBeamFormationSetup.
        /// </summary>
        [Description("Index of the first element of the first beam of the range.")]
        public int FirstElement;

        [Description("Count of element used in a beam.")]
        public int ElementAperture;

        [Description("Focus distance to generate in the metal.")]
        public double FocusDepth;

        /// <summary>
        /// Compared by value, so two setups with the same depth but a different reference are
        /// unequal.
        /// </summary>
        [Description("Distance indicated is the distance from the element center or a true depth.")]
        public FocusingDepthType FocusingDepthType;

        //-----------------------------------------------------------------------------------
        public bool Equals(SectorialBeamFormationSetup other)
        {
            bool test = true;
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Every angle and the depth need to be within 1e-14, and FirstElement, ElementAperture
            // and FocusingDepthType need to match exactly.
            return test
                   && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                   && FirstElement == other.FirstElement
                   && ElementAperture == other.ElementAperture
                   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                   && FocusingDepthType == other.FocusingDepthType;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // The as cast makes null or another type return false.
            return Equals(other as SectorialBeamFormationSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

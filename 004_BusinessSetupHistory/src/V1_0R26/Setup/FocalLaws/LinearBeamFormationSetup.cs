/*
 * Describes a linear range of focal-law beams: an element range, the aperture per beam, an element
 * step, a refracted angle, a focus depth, the depth reference and the formation strategy. Equals
 * compares the three integers and the two enums exactly and the three doubles with a 1e-14
 * tolerance through Comparison.AreApproximatelyEqual. It stops at the first difference. The object
 * overload casts with as, so null or another type gives false.
 */
using System;
using System.ComponentModel;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.FocalLaws
{
    //---------------------------------------------------------------------------------------
    // LinearBeamFormationSetup
    /// <summary>
    /// Description of linear beam formation.
    /// </summary>
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        [Description("Index of the first element of the first beam of the range.")]
        public int FirstElement;

        /// <summary>
        /// FirstElement and LastElement bound the elements used across all beams, while
        /// ElementAperture counts the elements in a single beam. The class itself checks no
        /// relation between them.
        /// </summary>
        [Description("Index of the last element of the last beam of the range.")]
        public int LastElement;

        [Description("Count of element used in a beam.")]
        public int ElementAperture;

        /// <summary>
        /// A double, unlike the integer element fields, so it is compared within tolerance rather
        /// than exactly.
        /// </summary>
        [Description("Increments of the elements to move the beams.")]
        public double ElementStep;

        [Description("Refracted Angle of the beams.")]
        public double BeamRefractedAngle;

        [Description("Focus distance to generate in the metal.")]
        public double FocusDepth;

        /// <summary>
        /// Compared by value, so two setups with the same depth but a different reference are
        /// unequal.
        /// </summary>
        [Description("Distance indicated is the distance from the element center or a true depth.")]
        public FocusingDepthType FocusingDepthType;

        /// <summary>
        /// Holds a BeamFormationType value. A difference in strategy alone makes two setups
        /// unequal.
        /// </summary>
        [Description("Focalised or defocalised beams strategy.")]
        public BeamFormationType FormationType;

        //-----------------------------------------------------------------------------------
        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The integer fields come first, so a cheap exact mismatch ends the comparison before
            // any tolerance test runs.
            return FirstElement == other.FirstElement
                   && LastElement == other.LastElement
                   && ElementAperture == other.ElementAperture
                   && Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                   && FocusingDepthType == other.FocusingDepthType
                   && FormationType == other.FormationType;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // Null or a non-matching type becomes null through as and yields false.
            return Equals(other as LinearBeamFormationSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

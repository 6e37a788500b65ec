/*
 * Describes a sectorial beam formation: a refracted-angle sweep from a first to a last angle by a
 * step, one aperture starting at FirstElement, and a focus depth with its type. Unlike the
 * compound setup it has no LastElement. Equals checks all seven fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup.FocalLaws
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
            // Starts true and is ANDed with each check. &= does not short-circuit, so all seven
            // comparisons run, and a single mismatch leaves the result false.
            bool equal = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Angles and focus depth use the 1e-14 tolerance. FirstElement, ElementAperture and
            // FocusingDepthType compare exactly.
            equal &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            equal &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            equal &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            equal &= FirstElement == other.FirstElement;
            equal &= ElementAperture == other.ElementAperture;
            equal &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
            equal &= FocusingDepthType == other.FocusingDepthType;
            return equal;
        }

        /// <summary>
        /// A non-matching type becomes null through as, and the typed overload returns false for
        /// null.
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

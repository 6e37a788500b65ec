/*
 * Holds the first and last refracted angles and step of a sectorial beam formation together with a
 * starting element, an aperture and focus settings, and compares two formations by value.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;

        /// <summary>
        /// Unlike the compound formation there is no LastElement field, so equality covers only the
        /// start element and aperture.
        /// </summary>
        public int FirstElement;
        public int ElementAperture;

        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(SectorialBeamFormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Angles and focus depth must agree within 1e-14, the two integers and the focusing
            // type must be identical, and evaluation stops at the first failing check.
            var comparison =
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
                FirstElement == other.FirstElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType;
            return comparison;
        }

        public override bool Equals(object other)
        {
            // Null or another type is passed on as null and answered false.
            return Equals(other as SectorialBeamFormationSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Describes a sectorial beam formation: a refracted-angle sweep from a first to a last angle by a
 * step, a first element and aperture, a skew, and focusing given as depth, distance and angle with
 * a focusing type. Equals compares the integers and the enum exactly and every double within
 * 1e-14.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.FocalLaws
{
    using BaseUtil.Net.Math;
    using BusinessSetupHistory.V1_0R49.Setup.Enums;
    using System;

    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        /// <summary>
        /// Unlike the compound and linear formations, this type has no LastElement field to
        /// compare.
        /// </summary>
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;
        public double SkewAngle;
        public FocusingDepthType FocusingDepthType;
        public double FocusDistance;
        public double FocusAngle;

        public bool Equals(SectorialBeamFormationSetup other)
        {
            // result starts true, so the final &= leaves it equal to the chained comparison.
            var result = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            const double tolerance = 0.00000000000001;

            // All ten fields take part. The angle sweep and skew are checked before the element
            // fields, and the && chain stops at the first mismatch.
            result &= Comparison.AreApproximatelyEqual(this.FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, tolerance) &&
                      Comparison.AreApproximatelyEqual(this.LastBeamRefractedAngle, other.LastBeamRefractedAngle, tolerance) &&
                      Comparison.AreApproximatelyEqual(this.BeamRefractedAngleStep, other.BeamRefractedAngleStep, tolerance) &&
                      Comparison.AreApproximatelyEqual(this.SkewAngle, other.SkewAngle, tolerance) &&
                      this.FirstElement == other.FirstElement &&
                      this.ElementAperture == other.ElementAperture &&
                      Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth, tolerance) &&
                      this.FocusingDepthType == other.FocusingDepthType &&
                      Comparison.AreApproximatelyEqual(this.FocusDistance, other.FocusDistance, tolerance) &&
                      Comparison.AreApproximatelyEqual(this.FocusAngle, other.FocusAngle, tolerance);
            return result;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

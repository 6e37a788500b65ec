/*
 * Describes a sectorial beam formation: a refracted-angle sweep from the first to the last angle
 * by a step, a starting element and aperture, a skew angle, and focusing given by depth, distance,
 * angle and depth type. Equals checks the sweep, the elements and the depth first, then the
 * focusing values, with every double checked within 1e-14.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;

        /// <summary>
        ///     Skew angle value.
        /// </summary>
        public double SkewAngle;

        public FocusingDepthType FocusingDepthType;
        /// <summary>
        /// FocusDistance and FocusAngle take part in Equals just as FocusDepth does, so setups that
        /// differ only in them are unequal.
        /// </summary>
        public double FocusDistance;
        public double FocusAngle;

        #region Equals Code ...

        public bool Equals(SectorialBeamFormationSetup other)
        {
            bool result = true;

            if (other == null)
                return false;

            if (this == other)
                return true;

            result &= FirstBeamRefractedAngle.AreApproximatelyEqual(other.FirstBeamRefractedAngle, 1e-14) &&
                      LastBeamRefractedAngle.AreApproximatelyEqual(other.LastBeamRefractedAngle, 1e-14) &&
                      BeamRefractedAngleStep.AreApproximatelyEqual(other.BeamRefractedAngleStep, 1e-14) &&
                      SkewAngle.AreApproximatelyEqual(other.SkewAngle, 1e-14) &&
                      FirstElement == other.FirstElement &&
                      ElementAperture == other.ElementAperture &&
                      FocusDepth.AreApproximatelyEqual(other.FocusDepth, 1e-14);

            // This second group is only folded in with &=. If the first group already failed,
            // result stays false whatever these values are.
            result &= FocusingDepthType == other.FocusingDepthType &&
                      FocusDistance.AreApproximatelyEqual(other.FocusDistance, 1e-14) &&
                      FocusAngle.AreApproximatelyEqual(other.FocusAngle, 1e-14);

            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}

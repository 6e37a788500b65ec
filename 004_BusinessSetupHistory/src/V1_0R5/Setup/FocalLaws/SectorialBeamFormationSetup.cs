/*
 * Describes a sectorial beam formation: refracted angles swept from first to last by a step over
 * one aperture starting at a given element, plus a focus depth and its type. Two setups are equal
 * when the angles and depth agree within 1e-14 and the element numbers and focusing type match
 * exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.FocalLaws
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

        #region Implementation of IEquatable<SectorialBeamFormationSetup>

        public bool Equals(SectorialBeamFormationSetup other)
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

            // Checks run in order and stop at the first mismatch. A sector with the same angles
            // but a different ElementAperture returns false once the integer checks are reached.
            return
                equals &&
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
                FirstElement == other.FirstElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType;
        }

        #endregion

        #region Overrides of Object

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

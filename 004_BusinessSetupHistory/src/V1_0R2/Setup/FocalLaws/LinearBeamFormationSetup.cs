/*
 * Describes a linear beam formation by element range, aperture, element step, one refracted angle
 * and focus depth, and compares two of them field by field, with the doubles within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The single & does not short-circuit, so every comparison runs even after one fails;
            // the result is the same as with &&.
            bool isEqual = FirstElement == other.FirstElement &
                           LastElement == other.LastElement &
                           ElementAperture == other.ElementAperture &
                           Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14) &
                           Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14) &
                           Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &
                           FocusingDepthType == other.FocusingDepthType;

            return isEqual;
        }

        public override bool Equals(object other)
        {
            // The as cast turns another type into null, which then compares false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

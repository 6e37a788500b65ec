/*
 * Holds a linear beam formation: the element range and aperture, the element step, the refracted
 * angle, and the focus depth with its depth type. Equals checks the three integer fields first,
 * then the three doubles within a tolerance of 1E-14, then the depth type, and stops at the first
 * mismatch.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.FocalLaws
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
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return FirstElement == other.FirstElement &&
                   LastElement == other.LastElement &&
                   ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1E-14) &&
                   Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1E-14) &&
                   FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // The as-cast turns null and other types into null, which
            // Equals(LinearBeamFormationSetup) rejects.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // This is the default object hash, not one derived from the fields.
            return base.GetHashCode();
        }
    }
}

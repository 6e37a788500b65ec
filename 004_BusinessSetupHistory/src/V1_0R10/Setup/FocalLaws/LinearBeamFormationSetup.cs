/*
 * Holds the parameters of a linear beam formation: first and last element, aperture, element step,
 * one refracted angle and the focus depth with its type. Equality compares the three integers and
 * the enum exactly and the three doubles with a 1e-14 tolerance.
 */
namespace BusinessSetupHistory.V1_0R10.Setup.FocalLaws
{
    using System;

    using BaseUtil.Net.Math;

    using Enums;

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
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The integer fields come first, so a mismatch there returns false before any
            // tolerance comparison runs through Comparison.AreApproximatelyEqual.
            return FirstElement == other.FirstElement &&
                   LastElement == other.LastElement &&
                   ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14) &&
                   Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                   FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

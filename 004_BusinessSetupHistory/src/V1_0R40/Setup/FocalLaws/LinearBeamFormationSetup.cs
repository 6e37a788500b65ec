/*
 * Describes a linear beam formation by element range and aperture, element step, one refracted
 * angle, a focus depth with its depth type, and a formation type. Equals compares all eight
 * fields.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.FocalLaws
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
        public BeamFormationType FormationType;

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

            // Every operand is evaluated because & does not short-circuit. The three doubles go
            // through the two-argument AreApproximatelyEqual, without the 1e-14 tolerance other
            // setups pass.
            bool areEqual = true
                    & FirstElement == other.FirstElement
                    & LastElement == other.LastElement
                    & ElementAperture == other.ElementAperture
                    & Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep)
                    & Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle)
                    & Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth)
                    & FocusingDepthType == other.FocusingDepthType
                    & FormationType == other.FormationType;

            return areEqual;
        }

        public override bool Equals(object other)
        {
            // A null or non-matching argument becomes null through the cast, and the typed
            // overload returns false for it.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

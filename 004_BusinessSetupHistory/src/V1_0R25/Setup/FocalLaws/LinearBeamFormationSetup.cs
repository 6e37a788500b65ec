/*
 * Holds the settings of a linear beam formation: an element range and aperture, element step,
 * refracted angle, focus depth and two enum kinds. Two setups are equal when the integers and
 * enums match exactly and the three doubles pass Comparison.AreApproximatelyEqual with 1E-14
 * passed as the tolerance.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup.FocalLaws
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

            // The && chain runs left to right and stops at the first false. Example: FirstElement
            // 0 against 1 fails at once, before any double is compared.
            return FirstElement == other.FirstElement &&
                   LastElement == other.LastElement &&
                   ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1E-14) &&
                   Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1E-14) &&
                   FocusingDepthType == other.FocusingDepthType && 
                   FormationType == other.FormationType;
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

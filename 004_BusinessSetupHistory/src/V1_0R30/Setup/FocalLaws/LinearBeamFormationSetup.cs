/*
 * Holds the element range, aperture, element step, refracted angle, focus settings and formation
 * type of a linear beam formation, and compares two of them.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.FocalLaws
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

        /// <summary>
        /// FormationType takes part in Equals, so two setups with identical geometry but different
        /// formation types are unequal.
        /// </summary>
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

            // The leading true leaves the result unchanged and every term is evaluated. The
            // doubles pass within Comparison's tolerance, while integers and enums must match
            // exactly.
            return
                true &
                (FirstElement == other.FirstElement) &
                (LastElement == other.LastElement) &
                (ElementAperture == other.ElementAperture) &
                (Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep)) &
                (Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle)) &
                (Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth)) &
                (FocusingDepthType == other.FocusingDepthType) &
                (FormationType == other.FormationType);
        }

        public override bool Equals(Object other)
        {
            // Other types arrive as null and return false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

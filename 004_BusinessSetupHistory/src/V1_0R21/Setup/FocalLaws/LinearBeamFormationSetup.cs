/*
 * Holds the parameters of a linear beam formation: the first and last element, the aperture, the
 * element step, the refracted angle, the focus depth and its type, and an IsAtZero flag. Equals
 * compares the integers and flags exactly and the three doubles within 1e-14. The object overload
 * routes through the typed one.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
        /// <summary>
        /// Compared with ==, so the two enum values must be identical.
        /// </summary>
        public FocusingDepthType FocusingDepthType;
        public bool IsAtZero;

        /// <summary>
        /// Suppose two setups match everywhere except IsAtZero. The operands are 1 &amp; 1 &amp; 1
        /// &amp; 1 &amp; 1 &amp; 1 &amp; 1 &amp; 0 = 0, and 0 != 0 is false, so the setups are
        /// unequal.
        /// </summary>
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

            // Each test becomes 1 or 0, and these are joined with the non-short-circuit &, so
            // every comparison runs. The result is true only when all eight give 1.
            return (Convert.ToInt32(FirstElement == other.FirstElement) &
                   Convert.ToInt32(LastElement == other.LastElement) &
                   Convert.ToInt32(ElementAperture == other.ElementAperture) &
                   Convert.ToInt32(Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14)) &
                   Convert.ToInt32(Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14)) &
                   Convert.ToInt32(Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)) &
                   Convert.ToInt32(FocusingDepthType == other.FocusingDepthType) &
                   Convert.ToInt32(IsAtZero == other.IsAtZero)) != 0;
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for a null or a foreign object, and the typed overload
            // returns false for it.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

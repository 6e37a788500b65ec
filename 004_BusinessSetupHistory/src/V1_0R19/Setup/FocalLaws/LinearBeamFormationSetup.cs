/*
 * Describes a linear beam formation: an element range, aperture and element step, one refracted
 * angle, a focus depth with its depth type, and an IsAtZero flag. Equals compares every field, the
 * three doubles through Comparison.AreApproximatelyEqual with 1e-14 and the rest exactly.
 */
using System;
using BusinessSetupHistory.V1_0R19.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.FocalLaws
{
	[Serializable]
	public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
	{
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;
        public bool IsAtZero;
        /// <summary>
        /// The &amp;&amp; chain stops at the first mismatch, and the integers come first, so a
        /// differing element range ends the check before any double is compared.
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

            return
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType &&
                IsAtZero == other.IsAtZero;
        }

        public override bool Equals(object other)
        {
            // An argument that is null or not a LinearBeamFormationSetup becomes null and yields
            // false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

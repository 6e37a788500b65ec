/*
 * Describes a compound beam formation: an element range and aperture, a sweep of refracted angles
 * from first to last by a step, and a focus depth with its depth type. Equals compares the integer
 * and enum fields exactly and the doubles within 1E-14. GetHashCode mixes only the exactly
 * compared fields, so instances that Equals accepts always share a hash.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R1.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(CompoundBeamFormationSetup other)
        {
            bool flag = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The three angle values are checked first, then the element range and aperture, then
            // the focus settings. Any single mismatch returns false.
            return flag &&
                   Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1E-14) &&
                   FirstElement == other.FirstElement &&
                   LastElement == other.LastElement &&
                   ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1E-14) &&
                   FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        /// <summary>
        /// The doubles are left out because values accepted within the tolerance can have different
        /// bits, and mixing them in could give equal objects different hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Worked example: FirstElement 1 and LastElement 16 give (1 * 397) ^ 16 = 413.
                // Then ElementAperture 8 gives (413 * 397) ^ 8 = 163961 ^ 8 = 163953, before the
                // depth type is mixed in. The unchecked block lets the multiplications wrap on
                // large values instead of throwing.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

/*
 * Holds one compound beam setup: a first and last element, an aperture, a refracted-angle sweep
 * given by first angle, last angle and step, and a focus depth with its type. Two setups are
 * compared field by field, with the doubles matched approximately and the rest matched exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double FirstBeamRefractedAngle; // in degrees
        public double LastBeamRefractedAngle; // in degrees
        public double BeamRefractedAngleStep; // in degrees
        public double FocusDepth; // in micro meters
        public FocusingDepthType FocusingDepthType;

        /// <summary>
        /// Each check is folded into result with &amp;=, which does not short-circuit, so all eight
        /// comparisons run even after a mismatch; the result is true only if every one holds.
        /// </summary>
        public bool Equals(CompoundBeamFormationSetup other)
        {
            var result = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            result &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle);
            result &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle);
            result &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep);
            result &= FirstElement == other.FirstElement;
            result &= LastElement == other.LastElement;
            result &= ElementAperture == other.ElementAperture;
            result &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
            result &= FocusingDepthType == other.FocusingDepthType;

            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            // Only the three ints and the enum feed the hash, so doubles that count as
            // approximately equal cannot give two equal setups different hashes. With elements 1,
            // 2 and aperture 3: (1*397) XOR 2 = 399, then (399*397) XOR 3 = 158400, which is
            // multiplied by 397 and XORed with the enum hash; unchecked lets the products wrap
            // instead of throwing.
            unchecked
            {
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

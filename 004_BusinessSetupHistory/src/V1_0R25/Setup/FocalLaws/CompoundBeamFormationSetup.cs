/*
 * Holds one compound beam formation's element range, aperture, angle sweep and focus, and decides
 * when two such setups match. The typed Equals does the comparison and the object overload
 * forwards to it, so both give the same answer. The hash mixes only the integer fields and the
 * focusing type. It leaves out the doubles that Equals compares within tolerance, so instances
 * that Equals calls equal still hash alike.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;

namespace BusinessSetupHistory.V1_0R25.Setup.FocalLaws
{
    /// <summary>
    /// Beam formation over a range of refracted angles. The angle fields and focus depth compare
    /// within 1E-14; element bounds, aperture and focusing type compare exactly.
    /// </summary>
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
            // With &= every comparison runs instead of stopping at the first mismatch. The result
            // matches a short-circuit chain.
            bool equals = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            equals &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1E-14);
            equals &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1E-14);
            equals &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1E-14);
            equals &= FirstElement == other.FirstElement;
            equals &= LastElement == other.LastElement;
            equals &= ElementAperture == other.ElementAperture;
            equals &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1E-14);
            equals &= FocusingDepthType == other.FocusingDepthType;
            return equals;
        }

        public override bool Equals(object other)
        {
            // Null and other types become null through the as-cast and give false.
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: elements 0 to 15 with aperture 16 give 0, then 0*397^15 = 15, then
                // 15*397^16 = 5955^16 = 5971, before the focusing type is mixed in; unchecked lets
                // large products wrap instead of throwing.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

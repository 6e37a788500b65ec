/*
 * Holds the element range, aperture, element step, refracted angle, focus settings and formation
 * type of a linear beam formation, and gives two such formations value equality.
 */
using BusinessSetupHistory.V1_0R37.Setup.Enums;
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R37.Setup.FocalLaws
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

            // The three doubles use Comparison.AreApproximatelyEqual without a tolerance argument,
            // so they rely on that method's default rather than the 1e-14 passed in the other
            // formation setups; the integers and both enums must match exactly.
            var comparison =
                 FirstElement == other.FirstElement &&
                 LastElement == other.LastElement &&
                 ElementAperture == other.ElementAperture &&
                 Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) &&
                 Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle) &&
                 Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &&
                FocusingDepthType == other.FocusingDepthType &&
                 FormationType == other.FormationType;
            return comparison;
        }

        public override bool Equals(object other)
        {
            // A null or differently typed argument becomes null through as and is rejected by the
            // typed overload's null check.
            return Equals(other as LinearBeamFormationSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

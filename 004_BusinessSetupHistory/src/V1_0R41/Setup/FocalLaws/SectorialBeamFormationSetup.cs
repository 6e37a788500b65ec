/*
 * Describes a sectorial beam formation: a sweep of refracted angles from first to last by a step,
 * a skew angle, a starting element with an aperture, and a focus depth with its depth type.
 * Equality checks every field, comparing the doubles approximately at 1e-14 and the integers and
 * enum exactly. There is no LastElement, so only FirstElement and ElementAperture constrain which
 * elements take part.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        //Physical Element Values
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;
        public double SkewAngle;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(SectorialBeamFormationSetup other)
        {
            bool result = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return result 
                && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && FirstElement == other.FirstElement
                && ElementAperture == other.ElementAperture
                && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                && FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // as turns null or a foreign type into null, which the typed Equals rejects.
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

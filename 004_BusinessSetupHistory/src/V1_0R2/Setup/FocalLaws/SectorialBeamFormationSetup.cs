/*
 * Describes a sectorial beam formation by a refracted-angle sweep from a first to a last angle in
 * fixed steps, plus a first element, an aperture and a focus depth; unlike the compound setup it
 * has no last element. Equals compares every field, with the doubles within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;

namespace BusinessSetupHistory.V1_0R2.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(SectorialBeamFormationSetup other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;

            // With the non-short-circuit &, all seven comparisons run before the result is known.
            bool isEqual =
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &
                FirstElement == other.FirstElement &
                ElementAperture == other.ElementAperture &
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &
                FocusingDepthType == other.FocusingDepthType;

            return isEqual;
        }

        public override bool Equals(object other)
        {
            // The as cast maps other types to null, which the typed overload rejects.
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

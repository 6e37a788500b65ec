/*
 * Describes a sectorial beam formation: one aperture starting at FirstElement, swept in refracted
 * angle from first to last by a step, with a focus depth and its type. There is no last-element
 * field, so among the integers equality covers only the start element and the aperture.
 */
using System;
using BusinessSetupHistory.V1_0R6.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.FocalLaws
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
            // Results are ANDed into this flag, so all seven comparisons run even after a
            // mismatch. The outcome is the same as a short-circuit chain.
            var equal = true;

            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            equal &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle,
                other.FirstBeamRefractedAngle);

            equal &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle,
                other.LastBeamRefractedAngle);

            equal &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep,
                other.BeamRefractedAngleStep);

            equal &= FirstElement == other.FirstElement;

            equal &= ElementAperture == other.ElementAperture;

            equal &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);

            equal &= FocusingDepthType == other.FocusingDepthType;

            return equal;
        }

        public override bool Equals(object other)
        {
            // Passes null for foreign types, which the typed overload rejects.
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

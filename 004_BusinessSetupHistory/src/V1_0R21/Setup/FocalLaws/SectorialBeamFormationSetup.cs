/*
 * Holds one sectorial beam formation as public fields and compares two of them field by field. The
 * three angles and the focus depth match within a 1e-14 tolerance through Comparison, while
 * FirstElement, ElementAperture and FocusingDepthType must match exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R21.Setup.Enums;

namespace BusinessSetupHistory.V1_0R21.Setup.FocalLaws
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
            const bool equals = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Null and same-instance cases have already returned, so this chain only compares two
            // distinct objects and stops at the first field that differs.
            return equals &&
                   Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
                   FirstElement == other.FirstElement &&
                   ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                   FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // Any argument that is not a SectorialBeamFormationSetup becomes null through the as
            // cast, so the typed overload returns false for it.
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

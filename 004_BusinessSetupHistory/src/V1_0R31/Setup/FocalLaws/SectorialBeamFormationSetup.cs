/*
 * Describes a sectorial scan: the first and last refracted angles, the angle step, the first
 * element, the element aperture, the focus depth and its type. Two setups are equal when the
 * integer and enum fields match exactly and every angle and the depth match approximately.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup.FocalLaws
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
            // The result starts at true and is then ANDed with one combined comparison.
            bool result = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The single & operator does not short-circuit, so every comparison runs even after
            // one has already failed. The doubles use Comparison.AreApproximatelyEqual with its
            // default arguments.
            result &=
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle) &
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle) &
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep) &
                FirstElement == other.FirstElement &
                ElementAperture == other.ElementAperture &
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &
                FocusingDepthType == other.FocusingDepthType;

            return result;
        }

        public override bool Equals(Object other)
        {
            // A null or foreign object becomes null and yields false in the typed overload.
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds the parameters of a sectorial beam formation, which sweeps a range of refracted angles
 * from one fixed aperture with a skew direction and focus settings, and defines value equality
 * over all of them. Every double field is matched by AreApproximatelyEqual at 1e-14, while the
 * first element, the aperture and the focusing type must match exactly.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth; //specified in the location where defects are expected 
        public double SkewAngle; // It is the angular direction of the sector of steering angles within the OX, OY plane with respect to -OY below (1D phased array) and -OY left (2D phased array)
        public FocusingDepthType FocusingDepthType;
        public double FocusDistance;
        public double FocusAngle;

        /// <summary>
        /// Each check is accumulated with &amp;=, so all ten comparisons run even after a mismatch.
        /// Null yields false and the same reference yields true.
        /// </summary>
        public bool Equals(SectorialBeamFormationSetup other)
        {
            bool equals = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            equals &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            equals &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            equals &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            // SkewAngle is part of equality, so two sectors that differ only in steering direction
            // are unequal.
            equals &= Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14);
            equals &= FirstElement == other.FirstElement;
            equals &= ElementAperture == other.ElementAperture;
            equals &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
            equals &= FocusingDepthType == other.FocusingDepthType;
            equals &= Comparison.AreApproximatelyEqual(FocusDistance, other.FocusDistance, 1e-14);
            equals &= Comparison.AreApproximatelyEqual(FocusAngle, other.FocusAngle, 1e-14);

            return equals;
        }

        public override bool Equals(object other)
        {
            // An object of another type becomes null through as, and therefore compares false.
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

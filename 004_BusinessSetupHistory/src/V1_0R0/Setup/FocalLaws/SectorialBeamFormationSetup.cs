/*
 * Holds a sectorial beam formation: the refracted-angle sweep from first to last with its step,
 * the first emitting element and the aperture, and the focus depth with its depth type. Equals
 * compares the doubles within 1E-14 and the integers and depth type exactly, in declaration order,
 * and stops at the first mismatch.
 */
using BusinessSetupHistory.V1_0R0.Setup.Enums;
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        //Beam angle
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        //Emission 
        public int FirstElement;
        public int ElementAperture;

        //Depth focalization
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(SectorialBeamFormationSetup other)
        {
            bool flag = true;

            // A null other gives false before any field is read, and the same reference gives true
            // without any comparison.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return flag &&
                   Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1E-14) &&
                   Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1E-14) &&
                   FirstElement == other.FirstElement &&
                   ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1E-14) &&
                   FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // The hash comes from the object reference, not from the fields.
            return base.GetHashCode();
        }
    }
}

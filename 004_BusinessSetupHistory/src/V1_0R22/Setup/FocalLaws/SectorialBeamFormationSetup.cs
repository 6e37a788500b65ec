using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.FocalLaws
{
    /// <summary>
    /// Describes a sectorial sweep of refracted angles from first to last by a step, fired from an
    /// aperture that starts at FirstElement and focused at a depth of a given type. Every field
    /// must match for equality, with doubles compared within 1e-14.
    /// </summary>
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
            // Seed for the AND chain below; it is never changed.
            bool result = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Bitwise & on bools keeps going past a mismatch, so all seven comparisons run every
            // time. Because == binds tighter than &, each integer or enum test is a complete bool
            // before it is combined.
            return result
                  & FirstBeamRefractedAngle.AreApproximatelyEqual(other.FirstBeamRefractedAngle, 1e-14)
                  & LastBeamRefractedAngle.AreApproximatelyEqual(other.LastBeamRefractedAngle, 1e-14)
                  & BeamRefractedAngleStep.AreApproximatelyEqual(other.BeamRefractedAngleStep, 1e-14)
                  & FirstElement == other.FirstElement
                  & ElementAperture == other.ElementAperture
                  & FocusDepth.AreApproximatelyEqual(other.FocusDepth, 1e-14)
                  & FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other) => Equals(other as SectorialBeamFormationSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.FocalLaws
{
    /// <summary>
    /// Describes a compound beam formation: an element range and aperture, a sweep of refracted
    /// angles from first to last by a step, and a focus depth with its type. Every field must match
    /// for equality, with doubles compared within 1e-14.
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
            // Starts as true so the chain below is a plain AND of all comparisons.
            bool result = true;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The non-short-circuit & runs every comparison even after a mismatch. Because ==
            // binds tighter than &, each integer or enum test becomes a bool before it is
            // combined.
            return result
                  & FirstBeamRefractedAngle.AreApproximatelyEqual(other.FirstBeamRefractedAngle, 1e-14)
                  & LastBeamRefractedAngle.AreApproximatelyEqual(other.LastBeamRefractedAngle, 1e-14)
                  & BeamRefractedAngleStep.AreApproximatelyEqual(other.BeamRefractedAngleStep, 1e-14)
                  & FirstElement == other.FirstElement
                  & LastElement == other.LastElement
                  & ElementAperture == other.ElementAperture
                  & FocusDepth.AreApproximatelyEqual(other.FocusDepth, 1e-14)
                  & FocusingDepthType == other.FocusingDepthType;
        }
        public override bool Equals(object other) => Equals(other as CompoundBeamFormationSetup);

        /// <summary>
        /// Hashes only the exactly compared integers and the enum. For elements 1 and 2 with
        /// aperture 3: 1 * 397 = 397, 397 ^ 2 = 399, 399 * 397 = 158403, ^ 3 = 158400, * 397 =
        /// 62884800, then XOR with the FocusingDepthType hash.
        /// </summary>
        public override int GetHashCode() => unchecked((((((FirstElement * 397) ^ LastElement) * 397) ^ ElementAperture) * 397) ^ FocusingDepthType.GetHashCode());
    }
}

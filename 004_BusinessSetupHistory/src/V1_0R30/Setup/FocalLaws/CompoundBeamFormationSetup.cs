/*
 * Holds the element range, aperture, refracted-angle range and step, and focus settings of a
 * compound beam formation. It compares two of them with tolerance on the angles and focus depth
 * and exact matches on the rest.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.FocalLaws
{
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
            bool result = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The single & evaluates every comparison even after one fails, giving the same result
            // && would. Integers and the focusing type must match exactly.
            result &=
                    Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle) &
                    Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle) &
                    Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep) &
                    FirstElement == other.FirstElement &
                    LastElement == other.LastElement &
                    ElementAperture == other.ElementAperture &
                    Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &
                    FocusingDepthType == other.FocusingDepthType;

            return result;
        }

        public override bool Equals(Object other)
        {
            // A null or different-type argument becomes null through as, and the typed Equals
            // turns that into false.
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes only exact-match fields, leaving out the tolerance-compared doubles so
                // equal instances hash alike. Example: elements 0 to 15, aperture 8 and a focusing
                // type hashing to 0 give 0, 15, 5963 and then 2367311.
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

/*
 * Defines a compound beam formation: an element range and an aperture swept over a range of
 * refracted angles, with a focus depth and a focusing type. Equality compares the angles and the
 * focus depth within tolerance, and the element fields and the focusing type exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : System.IEquatable<CompoundBeamFormationSetup>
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
            bool equal = true;
            if (other == null) { return false; }
            if (this == other) { return true; }
            

            return equal &&
                FirstBeamRefractedAngle.AreApproximatelyEqual(other.FirstBeamRefractedAngle) &&
                LastBeamRefractedAngle.AreApproximatelyEqual(other.LastBeamRefractedAngle) &&
                BeamRefractedAngleStep.AreApproximatelyEqual(other.BeamRefractedAngleStep) &&
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                FocusDepth.AreApproximatelyEqual(other.FocusDepth) &&
                FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // A null, or a type that does not match, becomes null through as, and the typed Equals
            // then returns false.
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared fields feed the hash; leaving out the tolerance-compared
            // doubles keeps instances that Equals accepts on the same hash. With FirstElement 1,
            // LastElement 2 and ElementAperture 3: 1*397 ^ 2 = 399, then 399*397 ^ 3 = 158400, and
            // 158400*397 is then XORed with the enum's hash. Large products wrap under unchecked.
            unchecked
            {
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
    }
}

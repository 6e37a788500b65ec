/*
 * Defines a sectorial beam formation: a sweep from a first to a last refracted angle in fixed
 * steps, starting at a first element with a given aperture, plus a focus depth, a skew angle and a
 * focusing type. Equality checks in two stages, and every field must agree.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : System.IEquatable<SectorialBeamFormationSetup>
    {
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;
        public double SkewAngle;
        public FocusingDepthType FocusingDepthType;

        public bool Equals(SectorialBeamFormationSetup other)
        {
            bool equal = true;
            if (other == null) { return false; }
            if (this == other) { return true; }

            // The three beam angles and the skew are checked first, all within tolerance; &= folds
            // their result into equal, which starts at true.
            equal &=
                FirstBeamRefractedAngle.AreApproximatelyEqual(other.FirstBeamRefractedAngle) &&
                LastBeamRefractedAngle.AreApproximatelyEqual(other.LastBeamRefractedAngle) &&
                BeamRefractedAngleStep.AreApproximatelyEqual(other.BeamRefractedAngleStep) &&
                SkewAngle.AreApproximatelyEqual(other.SkewAngle);

            // Next the element fields and the focusing type must match exactly, and the focus
            // depth within tolerance; a mismatch in either stage gives false.
            return equal &&
                   FirstElement == other.FirstElement &&
                   ElementAperture == other.ElementAperture &&
                   FocusDepth.AreApproximatelyEqual(other.FocusDepth) &&
                   FocusingDepthType == other.FocusingDepthType;

        }

        public override bool Equals(object other)
        {
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

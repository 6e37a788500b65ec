/*
 * Defines a linear beam formation: an element range, an aperture and an element step at one
 * refracted angle, plus a focus depth, a focusing type and a formation type.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : System.IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;
        public BeamFormationType FormationType;

        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }            

            // All eight fields must match: the int and enum fields exactly, the doubles within
            // AreApproximatelyEqual's tolerance. The && chain stops at the first mismatch.
            bool equal = 
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                ElementStep.AreApproximatelyEqual(other.ElementStep) &&
                BeamRefractedAngle.AreApproximatelyEqual(other.BeamRefractedAngle) &&
                FocusDepth.AreApproximatelyEqual(other.FocusDepth) &&
                FocusingDepthType == other.FocusingDepthType &&
                FormationType == other.FormationType;
            return equal;
        }

        public override bool Equals(object other)
        {
            // A null, or another type, arrives as null and gives false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Holds a linear beam formation: an element range and aperture stepped by ElementStep, a single
 * refracted angle, a focus depth with its depth type, and a formation type. Equality matches the
 * integers and enums exactly and the three doubles with the two-argument
 * Comparison.AreApproximatelyEqual, whose tolerance comes from Comparison.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup.FocalLaws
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
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The non-short-circuit & operator evaluates all eight comparisons every time, and the
            // result is true only if each one holds.
            return (this.FirstElement == other.FirstElement
                    & this.LastElement == other.LastElement
                    & this.ElementAperture == other.ElementAperture
                    & Comparison.AreApproximatelyEqual(this.ElementStep, other.ElementStep)
                    & Comparison.AreApproximatelyEqual(this.BeamRefractedAngle, other.BeamRefractedAngle)
                    & Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth)
                    & this.FocusingDepthType == other.FocusingDepthType
                    & this.FormationType == other.FormationType);
        }
        public override bool Equals(object other)
        {
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

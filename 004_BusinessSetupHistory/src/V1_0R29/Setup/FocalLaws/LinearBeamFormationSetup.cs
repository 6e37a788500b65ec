/*
 * Holds the parameters of a linear beam formation: element range, aperture, step, refracted angle,
 * focus depth and types. Two of them are compared field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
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
            // A null other is never equal, and Equals(object) sends any other type here as null.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The non-short-circuit & evaluates every comparison even after one fails, but the
            // result is the same as with &&. Doubles use Comparison.AreApproximatelyEqual's
            // default tolerance rather than an explicit 1e-14.
            return FirstElement == other.FirstElement &
				LastElement == other.LastElement &
				ElementAperture == other.ElementAperture &
				Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) &
				Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle) &
				Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &
				FocusingDepthType == other.FocusingDepthType &
				FormationType == other.FormationType;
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

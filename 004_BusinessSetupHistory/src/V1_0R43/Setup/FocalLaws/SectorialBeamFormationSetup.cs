/*
 * Holds a sectorial beam formation: a span of refracted angles with its step, a skew angle, the
 * first element and aperture, and focus settings by depth, distance and angle. Value equality
 * compares all ten fields, the seven doubles within 1e-14 and the rest exactly.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.FocalLaws
{
	public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
	{
        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;
        public double SkewAngle;
        public Enums.FocusingDepthType FocusingDepthType;
        public double FocusDistance;
        public double FocusAngle;

        public bool Equals(SectorialBeamFormationSetup other)
	    {
	        // Every &= runs even after a mismatch has already cleared the flag, because bool &=
	        // does not short-circuit.
	        bool equals = true;

	        if (other == null)
	        {
	            return false;
	        }

	        if (ReferenceEquals(this, other))
	        {
	            return true;
	        }

	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14);
	        equals &= FirstElement == other.FirstElement;
	        equals &= ElementAperture == other.ElementAperture;
	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
	        equals &= FocusingDepthType == other.FocusingDepthType;
	        // FocusDistance and FocusAngle are compared along with FocusDepth, whatever value
	        // FocusingDepthType holds.
	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(FocusDistance, other.FocusDistance, 1e-14);
	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(FocusAngle, other.FocusAngle, 1e-14);

            return equals;
	    }

		public override bool Equals(object other)
		{
		    // The as cast turns null and other types into null, which the typed overload rejects.
		    return Equals( other as SectorialBeamFormationSetup );
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}

/*
 * Holds a compound beam formation: an element range and aperture, a span of refracted angles with
 * a step, and a focus depth with its type. Equality checks every field and uses tolerance 1e-14
 * for the doubles, while the hash uses only the integer and enum fields.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.FocalLaws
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
	    public Enums.FocusingDepthType FocusingDepthType;

		public bool Equals(CompoundBeamFormationSetup other)
	    {
	        // The flag starts true and each &= clears it on a mismatch. Because &= on bool does
	        // not short-circuit, every comparison still runs after the first failure.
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
            equals &= FirstElement == other.FirstElement;
	        equals &= LastElement == other.LastElement;
	        equals &= ElementAperture == other.ElementAperture;
	        equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
	        equals &= FocusingDepthType == other.FocusingDepthType;

            return equals;
	    }

		public override bool Equals(object other)
		{
		    return Equals( other as CompoundBeamFormationSetup );
		}

		public override int GetHashCode()
		{
			// Only exactly compared fields enter the hash, so setups that are equal within the
			// angle or depth tolerance keep the same hash. Example: FirstElement 1, LastElement 16
			// and ElementAperture 8 give 397 ^ 16 = 413, then 413 * 397 ^ 8 = 163953 before the
			// enum step.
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

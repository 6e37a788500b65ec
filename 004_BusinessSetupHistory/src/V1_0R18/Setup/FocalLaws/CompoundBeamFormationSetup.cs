/*
 * Describes a compound beam formation and compares two of them field by field. It stores an
 * element range, an aperture, a sweep of refracted angles from first to last in fixed steps, and a
 * focus depth with its type. The doubles match within a 1e-14 tolerance, while the integers and
 * the enum must match exactly.
 */
using System;
using BusinessSetupHistory.V1_0R18.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.FocalLaws
{
    [Serializable]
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
	        bool returnValue = true;

	        if (other == null)
	        {
	            return false;
	        }

	        if (ReferenceEquals(this, other))
	        {
	            return true;
	        }

			return returnValue &&
                Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
				FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        /// <summary>
        /// Hashes only the exactly compared integers and the enum and leaves out the doubles, so
        /// two setups that Equals accepts within the tolerance still hash alike. unchecked lets the
        /// multiply by 397 wrap instead of throwing. With FirstElement 1, LastElement 16 and
        /// ElementAperture 8, the hash runs 1, then 397 ^ 16 = 413, then 413 * 397 ^ 8 = 163953,
        /// before the enum is folded in.
        /// </summary>
        public override int GetHashCode()
        {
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

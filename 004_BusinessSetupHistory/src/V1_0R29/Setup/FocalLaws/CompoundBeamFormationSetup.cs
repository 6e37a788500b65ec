/*
 * Holds compound focal-law settings, giving them value equality and a hash that agrees with it,
 * for the compound branch of a context group's beam comparison.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup.FocalLaws
{
    /// <summary>
    /// Compound scan: an element range with an aperture, swept over refracted angles. Angles, step
    /// and focus depth compare with tolerance; element numbers compare exactly.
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

		/// <summary>
		/// Angles, step and focus depth use the Comparison overload without DoublePrecision;
		/// element numbers, aperture and focusing type must match exactly.
		/// </summary>
		public bool Equals(CompoundBeamFormationSetup other)
		{
			bool v = true;

			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return v && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle) && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle) && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep) && FirstElement == other.FirstElement && LastElement == other.LastElement && ElementAperture == other.ElementAperture && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) && FocusingDepthType == other.FocusingDepthType;
		}

		public override bool Equals(object other)
		{
			return Equals(other as CompoundBeamFormationSetup);
		}

		/// <summary>
		/// Hashes only fields compared exactly, so setups equal within tolerance hash alike.
		/// Example: elements 1 to 16, aperture 8, HalfPathFocusing: (1*397)^16 = 413, (413*397)^8 =
		/// 163953, (163953*397)^1 = 65089340.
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

/*
 * Holds sectorial focal-law settings and gives them value equality, for the sectorial branch of a
 * context group's beam comparison.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup.FocalLaws
{
    /// <summary>
    /// Sectorial scan: one aperture starting at FirstElement, swept from the first to the last
    /// refracted angle. No last element is stored or compared.
    /// </summary>
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
	{
		public double FirstBeamRefractedAngle;
		public double LastBeamRefractedAngle;
		public double BeamRefractedAngleStep;
		public int FirstElement;
		public int ElementAperture;
		public double FocusDepth;
		public FocusingDepthType FocusingDepthType;

		/// <summary>
		/// FirstElement, ElementAperture and FocusingDepthType must match exactly; angles, step and
		/// focus depth use the Comparison overload without DoublePrecision, so that overload's
		/// default tolerance decides them.
		/// </summary>
		public bool Equals(SectorialBeamFormationSetup other)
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
			
			return v && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle) && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle) && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep) && FirstElement == other.FirstElement && ElementAperture == other.ElementAperture && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) && FocusingDepthType == other.FocusingDepthType;
		}

		/// <summary>
		/// Null or any other type becomes null through the as cast and returns false.
		/// </summary>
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

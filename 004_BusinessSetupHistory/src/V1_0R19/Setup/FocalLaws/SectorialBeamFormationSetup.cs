/*
 * Holds the angle sweep, starting element, aperture and focus settings of one sectorial beam
 * formation and decides whether two formations match. The three angles and FocusDepth compare
 * within 1e-14 through Comparison.AreApproximatelyEqual. FirstElement, ElementAperture and
 * FocusingDepthType compare exactly. The chain stops at the first mismatch.
 */
using System;
using BusinessSetupHistory.V1_0R19.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.FocalLaws
{
    /// <summary>
    /// Sector sweep of one aperture starting at FirstElement, from FirstBeamRefractedAngle to
    /// LastBeamRefractedAngle in steps of BeamRefractedAngleStep. Unlike the compound setup, it has
    /// no LastElement to compare.
    /// </summary>
    [Serializable]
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
        /// Null gives false and the same instance gives true before any field is read. The element
        /// numbers are integers compared exactly, so an aperture of 16 against 15 makes two
        /// formations unequal even when every angle matches.
        /// </summary>
        public bool Equals(SectorialBeamFormationSetup other)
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
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
                FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // The as cast maps null or another type to null, which the typed Equals rejects.
            return Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

/*
 * Describes a sectorial beam formation: refracted angles running from first to last by a step, a
 * first element and an aperture, and a focus depth with its type, all compared by value.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.FocalLaws
{
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        #region Methods

        public bool Equals(SectorialBeamFormationSetup other)
        {
            bool equal = true;

            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Angles and focus depth pass through Comparison.AreApproximatelyEqual, while
            // FirstElement, ElementAperture and FocusingDepthType must match exactly; this type
            // has no last element field to compare.
            return equal
                   && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle)
                   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep)
                   && FirstElement == other.FirstElement
                   && ElementAperture == other.ElementAperture && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth)
                   && FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // The as cast turns any other type into null, which the typed Equals rejects.
            return this.Equals(other as SectorialBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public double FirstBeamRefractedAngle;
        public double LastBeamRefractedAngle;
        public double BeamRefractedAngleStep;
        public int FirstElement;
        public int ElementAperture;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;

        #endregion
    }
}

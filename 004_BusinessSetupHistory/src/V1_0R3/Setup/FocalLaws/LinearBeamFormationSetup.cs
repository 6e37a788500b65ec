/*
 * Describes a linear beam formation by its first and last element, aperture, element step, one
 * refracted angle, and a focus depth with its type, and compares formations by value.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        #region Methods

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

            // Element indexes, aperture and focusing type must match exactly, while ElementStep,
            // BeamRefractedAngle and FocusDepth are compared within tolerance.
            return FirstElement == other.FirstElement && LastElement == other.LastElement
                   && ElementAperture == other.ElementAperture && Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep)
                   && Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle)
                   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) && FocusingDepthType == other.FocusingDepthType;
        }

        public override bool Equals(object other)
        {
            // A null or non-matching argument becomes null through the as cast, and the typed
            // Equals then returns false.
            return this.Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;
    #endregion
    }
}

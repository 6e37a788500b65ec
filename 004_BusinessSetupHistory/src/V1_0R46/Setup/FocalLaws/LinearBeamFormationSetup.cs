/*
 * Describes a linear beam formation: an element range and aperture, an element step, one refracted
 * angle, a focus depth with its type, and a formation type. Equals compares every field, with
 * integers and enums checked exactly and doubles checked with AreApproximatelyEqual.
 */
using System;
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup.FocalLaws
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

        #region Equals Code ...

        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other == null) 
                return false;

            if (this == other)
                return true;

            return 
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                ElementStep.AreApproximatelyEqual(other.ElementStep) &&
                BeamRefractedAngle.AreApproximatelyEqual(other.BeamRefractedAngle) &&
                FocusDepth.AreApproximatelyEqual(other.FocusDepth) &&
                FocusingDepthType == other.FocusingDepthType &&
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

        #endregion
    }
}

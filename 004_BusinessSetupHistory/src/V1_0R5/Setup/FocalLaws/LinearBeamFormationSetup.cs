/*
 * Describes a linear beam formation: an element range, aperture and element step, one refracted
 * angle, and a focus depth with its type. Two such setups are compared field by field.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R5.Setup.FocalLaws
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

        #region Implementation of IEquatable<LinearBeamFormationSetup>

        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The three doubles are compared with the helper's default tolerance, because no 1e-14
            // is passed here as in the other beam formation setups. The integers and the focusing
            // type must match exactly.
            return
                FirstElement == other.FirstElement &&
                LastElement == other.LastElement &&
                ElementAperture == other.ElementAperture &&
                Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) &&
                Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle) &&
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &&
                FocusingDepthType == other.FocusingDepthType;
        }

        #endregion

        #region Overrides of Object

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

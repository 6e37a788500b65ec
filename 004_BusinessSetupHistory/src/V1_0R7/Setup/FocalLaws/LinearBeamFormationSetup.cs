/*
 * Describes a linear beam formation: an element range, aperture and step, one refracted angle, and
 * a focus depth with its type. Equals compares the integers and the enum exactly and the doubles
 * approximately.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R7.Setup.Enums;

namespace BusinessSetupHistory.V1_0R7.Setup.FocalLaws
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

            // ElementStep, BeamRefractedAngle and FocusDepth use the two-argument Comparison call,
            // not the explicit 1e-14 of the compound and sectorial setups. Their tolerance is
            // whatever that form applies.
            return FirstElement == other.FirstElement && LastElement == other.LastElement &&
                   ElementAperture == other.ElementAperture && Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) && Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle)
                   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) && FocusingDepthType == other.FocusingDepthType;
        }

        /// <summary>
        /// A non-matching type becomes null through as, and the typed overload returns false for
        /// null.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

}

/*
 * Describes a linear beam formation: a range of physical elements with an aperture and element
 * step, one refracted angle, a focus depth with its depth type, and a formation type. Equality
 * checks all eight fields, comparing the integers and enums exactly and the doubles approximately
 * at 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        //Physical Element Values
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;
        public BeamFormationType FormationType;

        /// <summary>
        /// The integer comparisons come first, so a mismatch there short-circuits past the
        /// floating-point checks.
        /// </summary>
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

            return (true
                 && (FirstElement == other.FirstElement)
                 && (LastElement == other.LastElement)
                 && (ElementAperture == other.ElementAperture)
                 && Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14)
                 && Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14)
                 && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                 && (FocusingDepthType == other.FocusingDepthType)
                 && (FormationType == other.FormationType)); 
        }

        /// <summary>
        /// Null or another type becomes null through as, and the typed Equals then returns false.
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

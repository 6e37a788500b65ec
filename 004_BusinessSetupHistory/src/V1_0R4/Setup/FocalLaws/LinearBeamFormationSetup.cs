/*
 * Describes a linear beam formation: an element range, aperture and element step, one refracted
 * angle, and a focus depth with its type. Equals checks the integer fields and the enum exactly
 * and the three doubles within 1e-14.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.FocalLaws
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

            // The integer fields come first, so setups that differ in element range are rejected
            // before any tolerance comparison runs.
            return FirstElement == other.FirstElement 
                    && LastElement == other.LastElement 
                    && ElementAperture == other.ElementAperture 
                    && Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14)
                    && Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14)
                    && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                    && FocusingDepthType == other.FocusingDepthType;
        }

        /// <summary>
        /// The cast turns null or a foreign type into null, which the typed Equals rejects.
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

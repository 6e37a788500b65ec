/*
 * Holds the parameters of a linear beam formation (element range and aperture, element step, one
 * refracted angle, focus depth and its type, and formation type) and compares them field by field.
 * The integers and enums must match exactly, while the three doubles go through
 * Comparison.AreApproximatelyEqual at its default tolerance, unlike the compound setup, which
 * passes 1e-14.
 */
using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        #region Public Methods
        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The null and reference checks come first, so the accumulator is built only when a
            // real field-by-field comparison is needed; as with any &= chain, every clause runs
            // and all must hold.
            bool allClauseValidation = true;
            allClauseValidation &= (FirstElement == other.FirstElement);
            allClauseValidation &= (LastElement == other.LastElement);
            allClauseValidation &= (ElementAperture == other.ElementAperture);
            allClauseValidation &= Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep);
            allClauseValidation &= Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle);
            allClauseValidation &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
            allClauseValidation &= (FocusingDepthType == other.FocusingDepthType);
            allClauseValidation &= (FormationType == other.FormationType);

            return allClauseValidation;
        }

        public override bool Equals(Object other)
        {
            // The as-cast yields null for any other type, which the typed Equals turns into false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Public Fields
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;

        /// <summary>
        /// Angles in degree.
        /// </summary>
        public double ElementStep;

        /// <summary>
        /// Angles in degree.
        /// </summary>
        public double BeamRefractedAngle;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;
        public BeamFormationType FormationType;
        #endregion
    }
}

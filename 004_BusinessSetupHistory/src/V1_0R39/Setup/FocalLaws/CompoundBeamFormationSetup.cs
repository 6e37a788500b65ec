/*
 * Holds the parameters of a compound beam formation (element range, aperture, a first-to-last
 * refracted angle sweep with its step, and a focus depth with its type) and gives them value
 * equality. Doubles are matched within an absolute tolerance of 1e-14 through
 * Comparison.AreApproximatelyEqual, while the integers and the enum must match exactly. The hash
 * code mixes only the exactly compared fields, so two setups that Equals accepts always get the
 * same hash.
 */
using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.FocalLaws
{
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        #region Public Methods
        public bool Equals(CompoundBeamFormationSetup other)
        {
            // Each clause is folded in with &=, which does not short-circuit, so all eight
            // comparisons run even after an earlier mismatch; the result is true only when every
            // one holds.
            bool allClauseValidation = true;

            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            allClauseValidation &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14);
            allClauseValidation &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14);
            allClauseValidation &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14);
            allClauseValidation &= (FirstElement == other.FirstElement);
            allClauseValidation &= (LastElement == other.LastElement);
            allClauseValidation &= (ElementAperture == other.ElementAperture);
            allClauseValidation &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14);
            allClauseValidation &= (FocusingDepthType == other.FocusingDepthType);

            return allClauseValidation;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 wrap around instead of throwing
            // OverflowException in a build with overflow checking. Example: FirstElement 1,
            // LastElement 16 and ElementAperture 8 give 1*397=397, 397^16=413, 413*397=163961 and
            // 163961^8=163953, and a last step mixes in the enum's hash.
            unchecked
            {
                var hash = FirstElement;
                hash = (hash * 397) ^ LastElement;
                hash = (hash * 397) ^ ElementAperture;
                // The double fields are left out because they compare within a tolerance; hashing
                // them could give different hashes to setups that Equals calls equal.
                hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region Public Fields
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;

        /// <summary>
        /// Angle in degree.
        /// </summary>
        public double FirstBeamRefractedAngle;

        /// <summary>
        /// Angle in degree.
        /// </summary>
        public double LastBeamRefractedAngle;

        /// <summary>
        /// Angle in degree.
        /// </summary>
        public double BeamRefractedAngleStep;
        public double FocusDepth;
        public FocusingDepthType FocusingDepthType;
        #endregion
    }
}

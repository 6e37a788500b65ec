/*
 * Holds two target distances and a custom formation law file name; the distances compare within
 * ModelSetup.DoublePrecision and the name compares exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class FormationSetup : IEquatable<FormationSetup>
    {
        #region Fields

        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;
        /// <summary>
        /// Defaults to an empty string; an explicit null is still handled by Equals and the hash.
        /// </summary>
        public string CustomFormationLawFileName = "";

        #endregion Fields

        #region Methods

        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }
            // The distances go through Comparison.AreApproximatelyEqual with the shared
            // ModelSetup.DoublePrecision tolerance, so changing that constant changes equality
            // here and in GeneralDisplaySetup.
            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision)
                && CustomFormationLawFileName == other.CustomFormationLawFileName;
        }

        public override bool Equals(object other)
        {
            return Equals(other as FormationSetup);
        }

        public override int GetHashCode()
        {
            // The distances are compared approximately, so only the file name feeds the hash.
            return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();
        }

        /// <summary>
        /// Strings are immutable, so sharing the file name reference still gives an independent
        /// copy.
        /// </summary>
        public FormationSetup Clone()
        {
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
                CustomFormationLawFileName = CustomFormationLawFileName
            };
        }

        #endregion Methods
    }
}

/*
 * Holds two target distances and a custom formation law file name. Equality compares the distances
 * within ModelSetup.DoublePrecision and the name exactly, and Clone copies all three.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;
        /// <summary>
        /// Defaults to empty rather than null, so a fresh instance hashes the empty string.
        /// </summary>
        public string CustomFormationLawFileName = "";

        #region Equality

        public bool Equals(FormationSetup other)
        {
            if (other == null) return false;
            // A null other returns false. String == is ordinal and case-sensitive, so file names
            // that differ only in case are unequal.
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

        #endregion

        #region Cloner

        public FormationSetup Clone()
        {
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
                CustomFormationLawFileName = CustomFormationLawFileName,
            };
        }

        #endregion
    }
}

/*
 * Holds two TOFD target distances and a formation law file name. The distances are compared within
 * ModelSetup.DoublePrecision and the name is compared exactly.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;

        public double TofdTargetBackwallDistance;

        #region IEquatable implementation

        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The distances must agree within ModelSetup.DoublePrecision. The file names must be
            // identical under ordinal string ==, where null equals only null.
            return Comparison.AreApproximatelyEqual(
                    TofdTargetEntryPointDistance,
                    other.TofdTargetEntryPointDistance,
                    ModelSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(
                    TofdTargetBackwallDistance,
                    other.TofdTargetBackwallDistance,
                    ModelSetup.DoublePrecision) &&
                CustomFormationLawFileName == other.CustomFormationLawFileName;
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
        /// <summary>
        /// Starts as an empty string rather than null, so a new setup hashes and compares through
        /// the non-null branch.
        /// </summary>
        public string CustomFormationLawFileName = "";

        /// <summary>
        /// Strings are immutable, so sharing the file name between the original and the copy leaves
        /// the two independent.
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
    }
}

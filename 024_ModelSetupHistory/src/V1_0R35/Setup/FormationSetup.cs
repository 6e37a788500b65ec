/*
 * Holds the two Tofd target distances and a custom formation law file name, with tolerance-based
 * equality, a hash and a copy.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R35.Setup
{
    /// <summary>
    /// Being sealed, the class cannot be derived from, so the as-cast in Equals(object) never meets
    /// a derived type.
    /// </summary>
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;
        /// <summary>
        /// Defaults to an empty string, so a new instance hashes the empty string rather than
        /// taking the null branch.
        /// </summary>
        public string CustomFormationLawFileName = "";

        #region IEquatable<FormationSetup> Members

        public bool Equals(FormationSetup other)
        {
            if (other == null) return false;

            // The distances match within ModelSetup.DoublePrecision; the file name must match
            // exactly, including case.
            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) &&
                   CustomFormationLawFileName == other.CustomFormationLawFileName;
        }
        #endregion

        public override bool Equals(object other)
        {
            return Equals(other as FormationSetup);
        }

        public override int GetHashCode()
        {
            // The distances are compared approximately, so only the file name feeds the hash.
            return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();
        }

        public FormationSetup Clone()
        {
            // All three fields are value types or an immutable string, so the copy shares no
            // mutable state.
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
                CustomFormationLawFileName = CustomFormationLawFileName
            };
        }
    }
}

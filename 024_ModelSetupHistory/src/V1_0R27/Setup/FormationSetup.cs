/*
 * Stores two Tofd target distances and a custom formation-law file name, comparing the distances
 * within ModelSetup.DoublePrecision and the name exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;

        public double TofdTargetBackwallDistance;

        /// <summary>
        /// Defaults to an empty string, so a fresh instance hashes that empty name instead of
        /// falling back to 0.
        /// </summary>
        public string CustomFormationLawFileName = "";

        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) &&
                   CustomFormationLawFileName == other.CustomFormationLawFileName;
        }

        public override bool Equals(object other)
        {
            // The class is sealed, so this as-cast accepts only FormationSetup itself.
            return Equals(other as FormationSetup);
        }

        public override int GetHashCode()
        {
            // The distances are compared approximately, so only the file name feeds the hash.
            return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();
        }

        public FormationSetup Clone()
        {
            // Fields are doubles and a string, so the copy can be changed without touching the
            // source.
            return new FormationSetup
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
                CustomFormationLawFileName = CustomFormationLawFileName
            };
        }
    }
}

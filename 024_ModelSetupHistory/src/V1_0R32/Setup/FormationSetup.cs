/*
 * Holds a custom formation law file name and two TOFD target distances, comparing the distances
 * within ModelSetup.DoublePrecision and the name exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R32.Setup
{
    /// <summary>
    /// Sealed, so the as-cast in Equals(object) never admits a derived type.
    /// </summary>
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        /// <summary>
        /// Starts as an empty string, so a fresh setup does not equal one whose name is null.
        /// </summary>
        public string CustomFormationLawFileName = "";
        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;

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
            return Equals(other as FormationSetup);
        }

        public override int GetHashCode()
        {
            // The distances are compared approximately, so only the file name feeds the hash.
            return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();
        }

        /// <summary>
        /// Every field is a value type or an immutable string, so copying member by member already
        /// makes the copy independent of the source.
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

/*
 * Holds the Tofd target distances and the custom formation law file name. The distances are
 * compared within ModelSetup.DoublePrecision and the name is compared exactly.
 */
using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The name is compared with ==, so null and the default empty string differ.
            return TofdTargetEntryPointDistance.AreApproximatelyEqual(other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
                   TofdTargetBackwallDistance.AreApproximatelyEqual(
                       other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) &&
                   CustomFormationLawFileName == other.CustomFormationLawFileName;
        }

        public override bool Equals(object other)
        {
            // The as cast makes null or another type reach the typed Equals as null, which returns
            // false.
            return Equals(other as FormationSetup);
        }

        public override int GetHashCode()
        {
            // The distances are compared approximately, so only the file name feeds the hash.
            return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();
        }

        public FormationSetup Clone()
        {
            return new FormationSetup()
            {
                TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
                TofdTargetBackwallDistance = TofdTargetBackwallDistance,
                CustomFormationLawFileName = CustomFormationLawFileName,
            };
        }

        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;
        /// <summary>
        /// The name starts empty rather than null, so a new setup hashes its name normally.
        /// </summary>
        public string CustomFormationLawFileName = "";
    }
}

using BaseUtil.Net.Math;
using System;

namespace ModelSetupHistory.V1_0R30.Setup
{
    /// <summary>
    /// The formation setup of a model
    /// </summary>
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        /// <summary>
        /// Distance between the entry point and the target of the TOFD curve
        /// </summary>
        public double TofdTargetEntryPointDistance;

        /// <summary>
        /// Distance between the backwall and the target of the TOFD curve
        /// </summary>
        public double TofdTargetBackwallDistance;

        /// <summary>
        /// Filename of the custom formation law on the disk
        /// </summary>
        public string CustomFormationLawFileName = "";

        /// <summary>
        /// Both distances are compared within ModelSetup.DoublePrecision. The file name must match
        /// exactly, including case.
        /// </summary>
        public bool Equals(FormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) &&
                   this.CustomFormationLawFileName == other.CustomFormationLawFileName;
        }

        public override bool Equals(object other) => Equals(other as FormationSetup);

        // The distances are compared approximately, so only the file name feeds the hash.
        public override int GetHashCode() => CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();

        /// <summary>
        /// All fields are doubles or an immutable string, so the copy shares nothing mutable with
        /// the original.
        /// </summary>
        public FormationSetup Clone() => new FormationSetup
        {
            TofdTargetEntryPointDistance = this.TofdTargetEntryPointDistance,
            TofdTargetBackwallDistance = this.TofdTargetBackwallDistance,
            CustomFormationLawFileName = this.CustomFormationLawFileName,
        };
    }
}

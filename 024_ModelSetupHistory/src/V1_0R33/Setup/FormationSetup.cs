/*
 * Holds two TOFD target distances and a custom formation law file name. Equality compares the
 * distances approximately and the name exactly. The object overload casts with as, so an argument
 * of any other type becomes null and compares false.
 */
using System;
using BaseUtil.Net.Math;
using ModelSetupHistory.V1_0R33.Setup.Enums;

namespace ModelSetupHistory.V1_0R33.Setup
{
    public sealed class FormationSetup : IEquatable<FormationSetup>
	{
		public //RW
		double TofdTargetEntryPointDistance;

		public //RW
		double TofdTargetBackwallDistance;

		/// <summary>
		/// Starts as an empty string, so a new instance takes the null branch of GetHashCode only
		/// if the field is later set to null.
		/// </summary>
		public string CustomFormationLawFileName = "";

		public bool Equals(FormationSetup other)
		{
			if (other == null)
			{
				return false;
			}

			// Both distances pass ModelSetup.DoublePrecision to Comparison.AreApproximatelyEqual.
			// The name uses ordinal string equality, where two nulls match.
			return Comparison.AreApproximatelyEqual(this.TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) &&
				   Comparison.AreApproximatelyEqual(this.TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) &&
				   this.CustomFormationLawFileName == other.CustomFormationLawFileName;
		}

		public override bool Equals(object other)
		{
			return this.Equals(other as FormationSetup);
		}

        public override int GetHashCode()
        {
            // The distances are compared approximately, so only the file name feeds the hash.
            return CustomFormationLawFileName == null ? 0 : CustomFormationLawFileName.GetHashCode();
        }

        /// <summary>
        /// The fields are doubles and an immutable string, so the copy shares nothing mutable with
        /// this instance.
        /// </summary>
        public FormationSetup Clone()
        {
            return new FormationSetup
                {
                    TofdTargetEntryPointDistance = this.TofdTargetEntryPointDistance,
                    TofdTargetBackwallDistance = this.TofdTargetBackwallDistance,
                    CustomFormationLawFileName = this.CustomFormationLawFileName
                };
        }
    }
}

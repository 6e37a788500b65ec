/*
 * Holds formation parameters: two TOFD target distances and a custom formation law file name.
 * Equals compares the distances within ModelSetup.DoublePrecision and the file name exactly. Clone
 * copies all three fields, and since strings are immutable the copy is independent.
 */
using BaseUtil.Net.Math;
using System;

namespace Minoza.Model.Setup
{
    /// <summary>
    /// sealed means no derived type exists, so Equals(FormationSetup) needs no runtime type check.
    /// </summary>
    public sealed class FormationSetup : IEquatable<FormationSetup>
    {
        public double TofdTargetEntryPointDistance;
        public double TofdTargetBackwallDistance;
        public string CustomFormationLawFileName = "";

        public bool Equals(FormationSetup other)
      {
            if(other == null)
            {
                return false;
            }

            // A tolerance lets distances that differ only by rounding count as equal. The file
            // name uses string ==, which is ordinal and case-sensitive.
            return Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance,
                                                    other.TofdTargetEntryPointDistance,
                                                    ModelSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance,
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

/*
 * Holds two TOFD target distances and a custom formation law file name, with equality, a hash and
 * a copy. The Math alias points at the BaseUtil library, not System.Math.
 */
using System;
using Math = BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public sealed class FormationSetup : IEquatable<FormationSetup>
   {
      public bool Equals(FormationSetup other)
      {
         if (other == null)
         {
            return false;
         }

         // The distances count as equal within ModelSetup.DoublePrecision through the library
         // helper. The file name must match exactly, so null does not equal the default empty
         // string.
         return 
            Math.Comparison.AreApproximatelyEqual(TofdTargetEntryPointDistance, other.TofdTargetEntryPointDistance, ModelSetup.DoublePrecision) && 
            Math.Comparison.AreApproximatelyEqual(TofdTargetBackwallDistance, other.TofdTargetBackwallDistance, ModelSetup.DoublePrecision) && 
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
         // All three fields are doubles or a string, so the copy shares nothing that could be
         // changed in place.
         return new FormationSetup
         {
            TofdTargetEntryPointDistance = TofdTargetEntryPointDistance,
            TofdTargetBackwallDistance = TofdTargetBackwallDistance,
            CustomFormationLawFileName = CustomFormationLawFileName
         };
      }

      public double         TofdTargetEntryPointDistance;
      public double         TofdTargetBackwallDistance;
      public string         CustomFormationLawFileName = "";
   }
}

/*
 * Describes what a C-scan draws, three flags plus an optional gate, with value equality, a hash
 * and a copy. Equals(object) rejects other runtime types before the typed field comparison.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class CScanSourceSetup : IEquatable<CScanSourceSetup>
   {
      public bool Equals(CScanSourceSetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // Gate is nullable: two nulls match, and null against a gate does not.
         return IsThickness == other.IsThickness && 
                IsPosition == other.IsPosition &&
                IsAmplitude == other.IsAmplitude &&
                Gate == other.Gate;
      }

      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }

         if (ReferenceEquals(this, obj))
         {
            return true;
         }

         if (obj.GetType() != GetType())
         {
            return false;
         }

         return Equals((CScanSourceSetup) obj);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            // A null Gate hashes to 0. Example: IsThickness true and the rest false or null gives
            // 1, 397, 157609, then 62570773.
            int hashCode = IsThickness.GetHashCode();
            hashCode = (hashCode*397) ^ IsPosition.GetHashCode();
            hashCode = (hashCode*397) ^ IsAmplitude.GetHashCode();
            hashCode = (hashCode*397) ^ Gate.GetHashCode();
            return hashCode;
         }
      }

      public CScanSourceSetup Clone()
      {
         // Every field is a bool or a Nullable, which is a struct, so assignment gives the clone
         // its own values.
         return new CScanSourceSetup
         {
            IsThickness = IsThickness,
            IsPosition = IsPosition,
            IsAmplitude = IsAmplitude,
            Gate = Gate
         };
      }

      public bool                IsThickness;
      public bool                IsPosition;
      public bool                IsAmplitude;
      public GateID?             Gate;
   }
}

/*
 * Holds one alarm condition as three nullable values and gives it value equality, a matching hash
 * and a copy. Equals(object) rejects a different runtime type, then hands over to the typed
 * Equals, which compares the three fields.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class AlarmConditionSetup : IEquatable<AlarmConditionSetup>
   {
      public bool Equals(AlarmConditionSetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // Lifted == on nullables treats two nulls as equal and a null against a value as unequal.
         return GateID == other.GateID && IsSignaled == other.IsSignaled && ThicknessLimitType == other.ThicknessLimitType;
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

         return Equals((AlarmConditionSetup) obj);
      }

      public override int GetHashCode()
      {
         // A null field hashes to 0. Example: GateID 2 with the other two null gives 2, then 794,
         // then 315218.
         int hashCode = GateID.GetHashCode();
         hashCode = (hashCode*397) ^ IsSignaled.GetHashCode();
         hashCode = (hashCode*397) ^ ThicknessLimitType.GetHashCode();
         return hashCode;
      }

      public AlarmConditionSetup Clone()
      {
         return new AlarmConditionSetup
         {
            GateID = GateID,
            IsSignaled = IsSignaled,
            ThicknessLimitType = ThicknessLimitType
         };
      }

      public uint?                   GateID;
      public bool?                   IsSignaled;
      public ThicknessLimitType?     ThicknessLimitType;
   }
}

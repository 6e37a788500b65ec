/*
 * Describes one alarm: its switches, the group IDs it watches, an ordered list of conditions
 * combined by Operator, and count and timing values. Equals compares every field, GetHashCode
 * mixes the same fields with the 397 multiply-and-XOR scheme, and Clone builds a copy whose lists
 * are new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class AlarmSetup : IEquatable<AlarmSetup>
   {
      public bool Equals(AlarmSetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // Group IDs go through the library's content comparison. Conditions must match element by
         // element in the same order, using AlarmConditionSetup equality. SequenceEqual throws
         // ArgumentNullException when either AlarmConditions list is null.
         return (ID == other.ID) && 
            (IsEnabled == other.IsEnabled) &&
            (IsBuzzerEnabled == other.IsBuzzerEnabled) &&
            (IsDigitalOutputEnabled == other.IsDigitalOutputEnabled) &&
            (BaseUtil.Net.Collections.Comparison.IsContentEqual(SelectedGroupIDs, other.SelectedGroupIDs)) && 
            (AlarmConditions.SequenceEqual(other.AlarmConditions)) && 
            (Operator == other.Operator) && 
            (CountToRaise == other.CountToRaise) && 
            (Delay.Equals(other.Delay)) && 
            (HoldTime.Equals(other.HoldTime));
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

         return Equals((AlarmSetup) obj);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            // The unchecked cast wraps a uint above int.MaxValue, so 4294967295 becomes -1. Group
            // IDs are XORed after Distinct, so their order and repeats do not change the hash.
            // Conditions add only their count.
            int hashCode = (int) ID;
            hashCode = (hashCode*397) ^ IsEnabled.GetHashCode();
            hashCode = (hashCode*397) ^ IsBuzzerEnabled.GetHashCode();
            hashCode = (hashCode*397) ^ IsDigitalOutputEnabled.GetHashCode();
            hashCode = (hashCode*397) ^ (SelectedGroupIDs != null ? SelectedGroupIDs.Distinct().Aggregate(0, (h, id) => h ^ id.GetHashCode()) : 0);
            hashCode = (hashCode*397) ^ (AlarmConditions != null ? AlarmConditions.Count : 0);
            hashCode = (hashCode*397) ^ (int) Operator;
            hashCode = (hashCode*397) ^ CountToRaise;
            hashCode = (hashCode*397) ^ Delay.GetHashCode();
            hashCode = (hashCode*397) ^ HoldTime.GetHashCode();
            return hashCode;
         }
      }

      public AlarmSetup Clone()
      {
         // Both lists are rebuilt, and each condition is cloned, so the copy can be changed
         // without touching this setup. Both lists must be non-null, since Select throws on a null
         // source.
         return new AlarmSetup
         {
            ID = ID,
            AlarmConditions = AlarmConditions.Select(item => item.Clone()).ToList(),
            CountToRaise = CountToRaise,
            Delay = Delay,
            HoldTime = HoldTime,
            IsBuzzerEnabled = IsBuzzerEnabled,
            IsDigitalOutputEnabled = IsDigitalOutputEnabled,
            IsEnabled = IsEnabled,
            Operator = Operator,
            SelectedGroupIDs = new List<uint>(SelectedGroupIDs.Select(item => item))
         };
      }

      public uint                     ID;
      public bool                     IsEnabled;
      public bool                     IsBuzzerEnabled;
      public bool                     IsDigitalOutputEnabled;
      public List<uint>               SelectedGroupIDs;
      public List<AlarmConditionSetup>AlarmConditions;
      public BooleanOperator          Operator;
      public int                      CountToRaise;
      public double                   Delay;
      public double                   HoldTime;
   }
}

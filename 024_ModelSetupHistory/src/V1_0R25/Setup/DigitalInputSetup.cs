/*
 * Ties one digital input by ID to a command and an enabled flag, with value equality, a hash and a
 * copy. Equals(object) rejects other runtime types.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class DigitalInputSetup : IEquatable<DigitalInputSetup>
   {
      public bool Equals(DigitalInputSetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // ID takes part, so identical settings on two different inputs are not equal.
         return ID == other.ID && 
                InputCommand == other.InputCommand &&
                IsEnabled == other.IsEnabled;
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

         return Equals((DigitalInputSetup) obj);
      }

      public override int GetHashCode()
      {
         unchecked
         {
            // ID and the command enter as raw ints under unchecked. Example: ID 3, a command whose
            // value is 0, and enabled give 3, then 1191, then 472827 XOR 1, which is 472826.
            int hashCode = (int) ID;
            hashCode = (hashCode*397) ^ (int) InputCommand;
            hashCode = (hashCode*397) ^ IsEnabled.GetHashCode();
            return hashCode;
         }
      }

      public DigitalInputSetup Clone()
      {
         return new DigitalInputSetup
         {
            ID = ID, 
            InputCommand = InputCommand,
            IsEnabled = IsEnabled
         };
      }

      public uint                  ID;
      public DigitalInputCommand   InputCommand;
      public bool                  IsEnabled;
   }
}

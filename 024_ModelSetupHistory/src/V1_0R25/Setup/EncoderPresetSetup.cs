/*
 * Records which encoder preset is chosen. Equality rests on PresetId alone, and Clone copies it
 * but can only be called inside this assembly.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class EncoderPresetSetup : IEquatable<EncoderPresetSetup>
   {
      public bool Equals(EncoderPresetSetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         if (PresetId != other.PresetId)
         {
             return false;
         }
         
         return true;
      }

      internal EncoderPresetSetup Clone()
      {
         return new EncoderPresetSetup
         {
            PresetId = PresetId
         };
      }

      public EncoderPresetId PresetId;
   }
}

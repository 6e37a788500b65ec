using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R25.Setup
{
   /// <summary>
   /// Checksum plus a list of key/value trace entries.
   /// </summary>
   public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
   {
      public bool Equals(FileTraceabilitySetup other)
      {
         if (other == null)
         {
            return false;
         }

         return Checksum == other.Checksum && ReferenceEquals(TraceabilityParams, other.TraceabilityParams);
      }

      public override bool Equals(object other)
      {
         return Equals(other as FileTraceabilitySetup);
      }

      public override int GetHashCode()
      {
         // Multiplication binds tighter than XOR, so this is (Checksum hash * 397) ^ list hash.
         // Both Checksum and TraceabilityParams must be non-null here.
         return Checksum.GetHashCode() * 397 ^ TraceabilityParams.GetHashCode();
      }

      public string                   Checksum;
      /// <summary>
      /// XmlSerializer writes each list entry as a TraceItem element.
      /// </summary>
      [XmlArrayItem("TraceItem")]
      public List<KeyValuePairWrapper> TraceabilityParams;
   }
}

/*
 * Carries a checksum and an ordered list of traceability key/value items. XmlArrayItem makes each
 * list entry serialize to XML as a TraceItem element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R25.Setup
{
   public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
   {
      public bool Equals(FileTraceabilitySetup other)
      {
         if (other == null)
         {
            return false;
         }

         // The lists match when they are the same reference, both null included, or when both are
         // present with equal Key and Value pairs in the same order. The anonymous types compare
         // their members with default equality.
         return Checksum == other.Checksum &&
                (ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
                 (TraceabilityParams != null && other.TraceabilityParams != null &&
                  TraceabilityParams.Select(item => new { item.Key, item.Value })
                      .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
      }

      public override bool Equals(object other)
      {
         return Equals(other as FileTraceabilitySetup);
      }

      public override int GetHashCode()
      {
         // The list is compared by content, so only Checksum feeds the hash.
         return Checksum == null ? 0 : Checksum.GetHashCode();
      }

      public string                   Checksum;
      [XmlArrayItem("TraceItem")]
      public List<KeyValuePairWrapper> TraceabilityParams;
   }
}

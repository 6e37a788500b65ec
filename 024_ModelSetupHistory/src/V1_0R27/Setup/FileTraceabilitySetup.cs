/*
 * Holds a checksum string and a list of key and value trace items, written to XML as TraceItem
 * elements, with an equality check over both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        public string Checksum;

        [XmlArrayItem("TraceItem")]
        public List<KeyValuePairWrapper> TraceabilityParams;

        public bool Equals(FileTraceabilitySetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Items are projected to anonymous Key/Value pairs so they match by content and in
            // order; the lists also match when they are the same reference, both null included.
            return Checksum == other.Checksum &&
                   (ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
                    (TraceabilityParams != null && other.TraceabilityParams != null &&
                     TraceabilityParams.Select(item => new { item.Key, item.Value })
                         .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
        }
    }
}

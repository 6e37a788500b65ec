/*
 * Holds a checksum and an ordered list of trace key/value pairs; XmlSerializer writes each list
 * entry as a TraceItem element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        public string Checksum = null;

        [XmlArrayItem("TraceItem")]
        public List<KeyValuePairWrapper> TraceabilityParams = null;

        public bool Equals(FileTraceabilitySetup other)
        {
            if (other == null) return false;

            // The lists match when they are the same reference, two nulls included, or when both
            // are non-null with equal keys and values in the same order.
            return Checksum == other.Checksum &&
                   (ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
                    (TraceabilityParams != null && other.TraceabilityParams != null &&
                     TraceabilityParams.Select(item => new { item.Key, item.Value })
                         .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
        }

    }
}

/*
 * Stores a checksum and an ordered list of key/value trace items, with an equality check over
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        public string Checksum;

        /// <summary>
        /// XmlSerializer writes each list entry as a TraceItem element.
        /// </summary>
        [XmlArrayItem("TraceItem")]
        public List<KeyValuePairWrapper> TraceabilityParams;

        public bool Equals(FileTraceabilitySetup other)
        {
            if(other == null)
            {
                return false;
            }

            // Anonymous objects compare Key and Value by value, so the lists match when they hold
            // equal pairs in the same order. They also match when both fields are the same
            // reference, which includes both being null.
            return this.Checksum == other.Checksum &&
                (ReferenceEquals(this.TraceabilityParams, other.TraceabilityParams) ||
                 (this.TraceabilityParams != null && other.TraceabilityParams != null &&
                  this.TraceabilityParams.Select(item => new { item.Key, item.Value })
                      .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
        }

    }
}

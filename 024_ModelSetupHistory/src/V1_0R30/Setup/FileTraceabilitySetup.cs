/*
 * Holds a checksum and an ordered list of string key/value pairs shaped for XML serialization,
 * with equality that compares both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R30.Setup
{
    /// <summary>
    /// Pair of key value used to serialize a dictionary with string type keys
    /// </summary>
    public class KeyValuePairWrapper
    {
        public string Key;
        public string Value;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public KeyValuePairWrapper()
        {

        }

        public KeyValuePairWrapper(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }

    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        public string Checksum;

        /// <summary>
        /// Each list entry is written as a TraceItem element.
        /// </summary>
        [XmlArrayItem("TraceItem")]
        public List<KeyValuePairWrapper> TraceabilityParams;

        public bool Equals(FileTraceabilitySetup other)
        {
            if (other == null) return false;
            // The wrapper does not override Equals, so pairs are projected to anonymous objects,
            // which compare Key and Value by value. Order matters, and two null lists match
            // through ReferenceEquals.
            return Checksum == other.Checksum &&
                   (ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
                    (TraceabilityParams != null && other.TraceabilityParams != null &&
                     TraceabilityParams.Select(item => new { item.Key, item.Value })
                         .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
        }
    }
}

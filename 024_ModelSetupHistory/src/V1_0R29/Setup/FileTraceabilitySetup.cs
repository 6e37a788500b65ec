/*
 * Holds a file checksum and its list of traceability key/value pairs. Two setups are equal when
 * the checksum matches and the pairs match in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        public bool Equals(FileTraceabilitySetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The pairs are projected to anonymous Key/Value objects, which compare by value, so
            // separate wrapper instances with equal strings match. Two null lists match each
            // other, but one null list does not match a set list.
            return Checksum == other.Checksum &&
                (ReferenceEquals(TraceabilityParams, other.TraceabilityParams) ||
                 (TraceabilityParams != null && other.TraceabilityParams != null &&
                  TraceabilityParams.Select(item => new { item.Key, item.Value })
                      .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));
        }

        public string Checksum;

        /// <summary>
        /// Each list item is serialized under the element name TraceItem.
        /// </summary>
        [XmlArrayItem("TraceItem")]
        public List<KeyValuePairWrapper> TraceabilityParams;
    }
}

/*
 * Holds a checksum and an ordered list of traceability key/value entries, each written to XML as a
 * TraceItem element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Minoza.Model.Setup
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

            // KeyValuePairWrapper has no value Equals, so entries are projected to anonymous
            // types, which compare Key and Value by value. Order matters, and a null list equals
            // only another null list.
            return this.Checksum == other.Checksum &&
                   (ReferenceEquals(this.TraceabilityParams, other.TraceabilityParams) ||
                    (this.TraceabilityParams != null && other.TraceabilityParams != null &&
                     this.TraceabilityParams.Select(item => new { item.Key, item.Value })
                         .SequenceEqual(other.TraceabilityParams.Select(item => new { item.Key, item.Value }))));

        }
    }
}

/*
 * Stores a checksum and an ordered list of key/value string pairs, which XmlSerializer writes as
 * TraceItem elements. Equality compares the checksum and the content of the pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R24.Setup
{
    [Serializable]
    public class KeyValuePairWrapper
    {
        #region Fields

        public string Key;
        public string Value;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to rebuild items when reading.
        /// </summary>
        public KeyValuePairWrapper()
        {
        }

        public KeyValuePairWrapper(string key, string value)
        {
            Key = key;
            Value = value;
        }

        #endregion Constructors
    }

    [Serializable]
    public class FileTraceabilitySetup : IEquatable<FileTraceabilitySetup>
    {
        #region Fields

        public string Checksum;
        [XmlArrayItem("TraceItem")]
        public List<KeyValuePairWrapper> TraceabilityParams;

        #endregion Fields

        #region Methods

        public bool Equals(FileTraceabilitySetup other)
        {
            if (other == null)
            {
                return false;
            }
            // The pairs are projected to anonymous objects, which compare Key and Value by value,
            // since the wrapper has no Equals of its own. A shared list or two null lists match,
            // and a single null list fails.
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
            // Only the checksum is hashed, and equal setups always share a checksum.
            return Checksum == null ? 0 : Checksum.GetHashCode();
        }

        #endregion Methods
    }
}

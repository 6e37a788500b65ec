/*
 * Records whether a merged B-scan window is enabled and the first and last context indices it
 * covers. All three fields are compared exactly.
 */
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    [Serializable]
    public sealed class MergedBScanWindowSetup : IEquatable<MergedBScanWindowSetup>
    {
        /// <summary>
        /// The attribute names are given explicitly, so renaming these fields leaves the XML names
        /// unchanged.
        /// </summary>
        [XmlAttribute("IsEnabled")]
        public bool IsEnabled;

        [XmlAttribute("FirstContextIndex")]
        public int FirstContextIndex;

        [XmlAttribute("LastContextIndex")]
        public int LastContextIndex;

        public bool Equals(MergedBScanWindowSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(other, this))
                return true;

            return other.IsEnabled == this.IsEnabled && other.FirstContextIndex == this.FirstContextIndex && other.LastContextIndex == this.LastContextIndex;
        }


        public override bool Equals(object obj)
        {
            return this.Equals(obj as MergedBScanWindowSetup);
        }

        /// <summary>
        /// A constant, so equal windows always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }
    }
}

/*
 * Holds two weld flags and an optional template type, with value equality, a hash code and a copy
 * method. Equals compares all three fields, and Equals(object) also demands the exact same runtime
 * type, so a derived instance never equals a base one.
 */
using ModelSetupHistory.V1_0R29.Setup.Enums;
using System;

namespace ModelSetupHistory.V1_0R29.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public bool HasRoot;
        public bool HasOffset;
        public WeldTemplateType? WeldTemplateType;

        public bool Equals(WeldSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return (HasRoot == other.HasRoot)
                   && (HasOffset == other.HasOffset)
                   && (WeldTemplateType == other.WeldTemplateType);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((WeldSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // WeldTemplateType is left out of the hash; hashes still agree with Equals, but
                // setups that differ only in template type share a hash.
                return (HasRoot.GetHashCode() * 397) ^ HasOffset.GetHashCode();
            }
        }

        /// <summary>
        /// Every field is a value type, so the copy shares no state with its source.
        /// </summary>
        public WeldSetup Clone()
        {
            return new WeldSetup
            {
                HasOffset = HasOffset,
                HasRoot = HasRoot,
                WeldTemplateType = WeldTemplateType
            };
        }
    }
}

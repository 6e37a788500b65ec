/*
 * Describes a weld by root and offset flags and an optional template type, with value equality, a
 * hash and a copy.
 */
using System;

using static Minoza.SetupHistoryConverter.ReflectionConverter;

using ModelSetupHistory.V1_0R35.Setup.Enums;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public bool HasRoot;

        public bool HasOffset;

        public WeldTemplateType? WeldTemplateType;

        #region IEquatable<WeldSetup> Methods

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
            // WeldTemplateType is compared with lifted ==, so two unset templates match, and an
            // unset template never matches a set one.
            return
                HasRoot == other.HasRoot &&
                HasOffset == other.HasOffset &&
                WeldTemplateType == other.WeldTemplateType;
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

            // Requiring the exact runtime type keeps a derived instance from equaling a base one.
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
                // The template type is not hashed, so setups that differ only in template share a
                // hash; this stays consistent with Equals.
                return (HasRoot.GetHashCode() * 397) ^ HasOffset.GetHashCode();
            }
        }

        public WeldSetup Clone()
        {
            return new WeldSetup
            {
                HasOffset = HasOffset,
                HasRoot = HasRoot,
                WeldTemplateType = WeldTemplateType
            };
        }
        #endregion
    }
}

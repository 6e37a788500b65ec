/*
 * Holds a weld's root flag, offset flag and template choice. Equality compares all three fields
 * while the hash uses only the two flags, and Clone returns an independent copy because every
 * field is a value type.
 */
using System;
using Minoza.Model.Setup.Enums;

namespace Minoza.Model.Setup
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

            // The nullable template compares lifted, so two nulls are equal but a null and a value
            // are not.
            return
                HasRoot == other.HasRoot
                && HasOffset == other.HasOffset
                && WeldTemplateType == other.WeldTemplateType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check keeps an instance of a derived type from being equal to a base
            // instance.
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
                // Setups that differ only in template share a hash, and equality still tells them
                // apart.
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
    }
}

/*
 * Holds a weld's root and offset flags and an optional template type, with value equality, hashing
 * and Clone.
 */
namespace ModelSetupHistory.V1_0R27.Setup
{
    using System;
    using Enums;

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

            // The lifted == on the nullable template type makes two unset types equal, and an
            // unset type unequal to any set one.
            return this.HasRoot == other.HasRoot && this.HasOffset == other.HasOffset && this.WeldTemplateType == other.WeldTemplateType;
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

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((WeldSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two flags are hashed, so setups that differ only in template type share
                // a hash code while Equals still separates them. Equal setups therefore always
                // hash alike.
                return (this.HasRoot.GetHashCode() * 397) ^ this.HasOffset.GetHashCode();
            }
        }

        public WeldSetup Clone()
        {
            return new WeldSetup
            {
                HasOffset = this.HasOffset,
                HasRoot = this.HasRoot,
                WeldTemplateType = this.WeldTemplateType
            };
        }
    }
}

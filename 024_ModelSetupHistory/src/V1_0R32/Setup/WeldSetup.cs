/*
 * Describes a weld by root and offset flags and an optional template type. Equality covers all
 * three fields, the hash covers the two flags, and Clone copies all three.
 */
using ModelSetupHistory.V1_0R32.Setup.Enums;

namespace ModelSetupHistory.V1_0R32.Setup
{
    public class WeldSetup : System.IEquatable<WeldSetup>
    {
        public bool HasRoot;

        public bool HasOffset;

        public WeldTemplateType? WeldTemplateType;

        public bool Equals(WeldSetup other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // The nullable template type matches only when both sides are null or both hold the
            // same value.
            return HasRoot == other.HasRoot && HasOffset == other.HasOffset &&
                   WeldTemplateType == other.WeldTemplateType;
        }

        public override bool Equals(object obj)
        {
            if(obj is null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type, so a derived instance never equals a plain
            // WeldSetup.
            return obj.GetType() == GetType() && Equals((WeldSetup)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Leaving WeldTemplateType out keeps the hash consistent with Equals, since equal
                // instances share both flags; HasRoot true and HasOffset true give 397 ^ 1 = 396.
                return (HasRoot.GetHashCode() * 397) ^ HasOffset.GetHashCode();
            }
        }

        public WeldSetup Clone()
        {
            return new WeldSetup()
            {
                HasOffset        = HasOffset,
                HasRoot          = HasRoot,
                WeldTemplateType = WeldTemplateType
            };
        }
    }
}

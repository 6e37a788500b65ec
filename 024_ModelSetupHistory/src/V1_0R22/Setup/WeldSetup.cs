/*
 * Holds three weld-shape settings as public fields and gives them value equality and copying. Two
 * setups are equal when both flags match and the optional template matches, where two null
 * templates also count as a match. Clone returns a new instance carrying the same three values.
 */
using System;
using ModelSetupHistory.V1_0R22.Setup.Enums;

namespace ModelSetupHistory.V1_0R22.Setup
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

            return HasRoot == other.HasRoot && HasOffset == other.HasOffset && WeldTemplateType == other.WeldTemplateType;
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

            // An exact runtime type check, so an instance of a derived type never equals a plain
            // WeldSetup, even with identical fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((WeldSetup)obj);
        }

        public override int GetHashCode()
        {
            // Only the two flags feed the hash, which still agrees with Equals. For example,
            // HasRoot true and HasOffset false give (1*397)^0 = 397 whatever the template, so
            // setups that differ only in template share a hash.
            return (HasRoot.GetHashCode() * 397) ^ HasOffset.GetHashCode();
        }

        public WeldSetup Clone()
        {
            return new WeldSetup
                   {
                       HasOffset = HasOffset,
                       HasRoot = HasRoot,
                       WeldTemplateType = WeldTemplateType,
                   };
        }
    }
}

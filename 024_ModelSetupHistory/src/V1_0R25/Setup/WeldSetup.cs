/*
 * Holds a weld's root and offset flags and an optional template type. It compares by value and
 * copies field by field in Clone.
 */
using System;
using ModelSetupHistory.V1_0R25.Setup.Enums;

namespace ModelSetupHistory.V1_0R25.Setup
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
            if (this == other)
            {
                return true;
            }
            if (HasRoot == other.HasRoot && HasOffset == other.HasOffset)
            {
                // This is a nullable comparison: two unset template types match, but an unset and
                // a set one do not.
                return WeldTemplateType == other.WeldTemplateType;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (this == obj)
            {
                return true;
            }
            // The exact runtime type must match, so a derived instance never equals a base one
            // through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ModelSetupHistory.V1_0R25.Setup.WeldSetup)obj);
        }

        public override int GetHashCode()
        {
            // WeldTemplateType takes no part in the hash. Setups that differ only in the template
            // type share a hash but still compare unequal.
            return HasRoot.GetHashCode() * 397 ^ HasOffset.GetHashCode();
        }

        public ModelSetupHistory.V1_0R25.Setup.WeldSetup Clone()
        {
            return new ModelSetupHistory.V1_0R25.Setup.WeldSetup
            {
                HasOffset = HasOffset,
                HasRoot = HasRoot,
                WeldTemplateType = WeldTemplateType
            };
        }
    }
}

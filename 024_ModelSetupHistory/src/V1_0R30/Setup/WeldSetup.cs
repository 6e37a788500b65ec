/*
 * Describes a weld by root and offset flags and an optional template type. It gives field-wise
 * equality over all three and a Clone that copies them. The hash uses only the two flags, which
 * still agrees with Equals because equal objects have equal flags.
 */
using System;
using ModelSetupHistory.V1_0R30.Setup.Enums;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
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

            // WeldTemplateType is nullable, so two nulls compare equal, and null never equals a
            // value.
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

            // An exact runtime type match is required, so an instance of a derived class never
            // equals a base instance through this overload.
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
                var hashCode = HasRoot.GetHashCode();
                // For HasRoot true and HasOffset true, 1 * 397 ^ 1 gives 396. Unchecked lets the
                // multiply wrap rather than throw.
                hashCode = (hashCode * 397) ^ HasOffset.GetHashCode();

                return hashCode;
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


        public bool HasRoot;
        public bool HasOffset;

        public WeldTemplateType? WeldTemplateType;
    }
}

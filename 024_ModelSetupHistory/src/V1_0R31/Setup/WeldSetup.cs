/*
 * Weld shape flags plus an optional template type, with value equality and a clone that copies
 * each member.
 */
using System;
using ModelSetupHistory.V1_0R31.Setup.Enums;

namespace ModelSetupHistory.V1_0R31.Setup
{
    public class WeldSetup :
        IEquatable<WeldSetup>
    {
        /// <summary>
        /// Root properties
        /// </summary>
        public bool HasRoot;

        /// <summary>
        /// Cap properties
        /// </summary>
        public bool HasOffset;

        /// <summary>
        /// Because this is nullable, an unset template differs from every template value and equals
        /// only another unset template.
        /// </summary>
        public WeldTemplateType? WeldTemplateType;


        /// <inheritdoc />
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

            return HasRoot == other.HasRoot &&
                HasOffset == other.HasOffset &&
                WeldTemplateType == other.WeldTemplateType;
        }

        /// <inheritdoc />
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

            // The exact type check makes an instance of a derived type unequal even when all its
            // fields match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((WeldSetup)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // Only the two flags feed the hash, so setups that differ only in WeldTemplateType
                // collide. For example, HasRoot true and HasOffset false give (1*397)^0 = 397.
                var hashCode = HasRoot.GetHashCode();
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
    }
}

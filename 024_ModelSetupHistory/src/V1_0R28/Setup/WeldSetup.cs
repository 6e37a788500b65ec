/*
 * Root and offset flags plus an optional weld template type, compared on all three, hashed on the
 * two flags and copied field by field.
 */
using System;
using ModelSetupHistory.V1_0R28.Setup.Enums;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class WeldSetup : IEquatable<WeldSetup>
    {
        public bool HasRoot { get; set; }

        public bool HasOffset { get; set; }

        public WeldTemplateType? WeldTemplateType { get; set; }

        /// <inheritdoc />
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

            // The nullable template type compares with lifted ==, so null matches only null.
            return HasRoot == other.HasRoot && HasOffset == other.HasOffset &&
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

            // Runtime types must match exactly, so a derived instance never equals a WeldSetup.
            if (obj.GetType() != GetType())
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
                // The template type is left out of the hash, so setups that differ only there
                // share a hash yet still compare unequal.
                return (HasRoot.GetHashCode() * 397) ^ HasOffset.GetHashCode();
            }
        }

        /// <summary>
        ///     Clone the <see cref="WeldSetup" />
        /// </summary>
        /// <returns>The deep clone</returns>
        public WeldSetup Clone()
        {
            // All three values are copied by assignment; the nullable template type is a value
            // type, so nothing is shared.
            return new WeldSetup
            {
                HasOffset = HasOffset, HasRoot = HasRoot, WeldTemplateType = WeldTemplateType
            };
        }
    }
}

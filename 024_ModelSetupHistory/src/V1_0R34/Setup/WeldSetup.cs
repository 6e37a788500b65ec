/*
 * Describes a weld by root and offset flags and an optional weld template type, with field-wise
 * equality and copying.
 */
using ModelSetupHistory.V1_0R34.Setup.Enums;


namespace ModelSetupHistory.V1_0R34.Setup
{
    public class WeldSetup: System.IEquatable<WeldSetup>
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

            // WeldTemplateType uses lifted ==, so two unset templates match and an unset one
            // differs from any set one.
            return HasRoot == other.HasRoot && HasOffset == other.HasOffset && WeldTemplateType == other.WeldTemplateType;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((WeldSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Leaves WeldTemplateType out of the hash, so equal welds still hash alike. Since
                // true hashes to 1 and false to 0, HasRoot = true and HasOffset = false give 397 ^
                // 0 = 397.
                return (HasRoot.GetHashCode()*397) ^ HasOffset.GetHashCode();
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

/*
 * Describes a weld by root and offset flags and an optional template type. It compares all three,
 * hashes only the two flags and copies the fields.
 */
namespace ModelSetupHistory.V1_0R24.Setup
{
    using ModelSetupHistory.V1_0R24.Setup.Enums;

    public class WeldSetup : System.IEquatable<WeldSetup>
    {
        public bool HasRoot;
        public bool HasOffset;
        public WeldTemplateType? WeldTemplateType;

        public bool Equals(WeldSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The nullable template compares equal only when both are null or both hold the same
            // value.
            return HasRoot == other.HasRoot && HasOffset == other.HasOffset && WeldTemplateType == other.WeldTemplateType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((WeldSetup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Booleans hash to 1 or 0, so HasRoot true with HasOffset false gives 397, and
                // both true gives 396. Leaving out the template still keeps equal welds hashing
                // alike.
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

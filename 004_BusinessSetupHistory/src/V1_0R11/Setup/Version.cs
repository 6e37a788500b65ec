/*
 * Holds a four-part version number (major, minor, build type and build) with value equality, a
 * copy constructor and a compact text form. Major 1, Minor 0, Type R and Build 11 print as
 * V1_0R11. The hash XORs the four fields, and equal versions always produce equal hashes.
 */
namespace BusinessSetupHistory.V1_0R11.Setup
{
    public class Version
    {
        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies the four value fields one by one. A null argument throws NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        /// <summary>
        /// For 1.0 R 11: 1 ^ 0 ^ 3 (R) ^ 11 = 9. XOR ignores order, so 1.2 and 2.1 with the same
        /// type and build share a hash, while Equals still tells them apart.
        /// </summary>
        public override int GetHashCode() => Major ^ Minor ^ (int) Type ^ Build;

        public override bool Equals(object other) => Equals(other as Version);

        public bool Equals(Version version)
        {
            if (version == null)
            {
                return false;
            }

            if (ReferenceEquals(this, version))
            {
                return true;
            }

            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        public override string ToString()
        {
            // Type prints its enum member name, so the build letter follows the minor number with
            // no separator.
            return $"V{Major}_{Minor}{Type}{Build}";
        }

        public enum BuildType
        {
            D, // debug
            A, // alpha
            B, // beta
            R, // release
        }
    }
}

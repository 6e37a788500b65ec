/*
 * Represents a version as a major number, a minor number, a build type and a build number, with
 * value equality, copying and a compact string form.
 */
namespace ModelSetupHistory.V1_0R34.Setup
{
    public class Version : System.IEquatable<Version>
    {
        /// <summary>
        /// The members take the implicit values D = 0, A = 1, B = 2 and R = 3, and GetHashCode uses
        /// these values.
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        { }

        /// <summary>
        /// Copies all four fields; a null argument throws NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public Version Clone()
        {
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // XOR of the four parts, so 1.0 R 34 hashes to 1 ^ 0 ^ 3 ^ 34 = 32, and swapping major
            // and minor leaves the hash unchanged.
            return Major ^ Minor ^ (int) Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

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

            return Major == version.Major && Minor == version.Minor && Type == version.Type &&
                   Build == version.Build;
        }

        public override string ToString()
        {
            // Type prints its member name, so 1.0 R 34 renders as V1_0R34.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

/*
 * Represents a version as major, minor, build type and build number. It has a copy constructor,
 * value equality and a compact text form.
 */
namespace BusinessSetupHistory.V1_0R12.Setup
{
    public class Version
    {
        public byte Major;
        public byte Minor;
        public enum BuildType
        {
            D = 0,
            A = 1,
            B = 2,
            R = 3
        }

        public BuildType Type;
        public byte Build;


        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields, and other must not be null.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override int GetHashCode()
        {
            // The hash is the XOR of the four values, so 1, 0, type value 3 and build 12 give 14.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as Version);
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

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 12 print as V1_0R12.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

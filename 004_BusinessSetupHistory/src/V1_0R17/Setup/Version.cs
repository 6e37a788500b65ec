/*
 * Stores a setup version as a major number, a minor number, a build type and a build number,
 * compares versions field by field and formats them as a tag. For example, Major 1, Minor 0, Type
 * R and Build 17 print as V1_0R17.
 */
namespace BusinessSetupHistory.V1_0R17.Setup
{
    public class Version
    {
        public enum BuildType
        {
            D = 0,
            A = 1,
            B = 2,
            R = 3
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies the four value fields one by one, so other must not be null.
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
            // XORs the four fields. Equal versions always hash alike, but different versions can
            // collide: 1, 2, R (3), 0 gives 1 ^ 2 ^ 3 ^ 0 = 0, the same as an all-zero version.
            return Major ^ Minor ^ (int)Type ^ Build;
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

            return Major == version.Major
                   && Minor == version.Minor
                   && Type == version.Type
                   && Build == version.Build;
        }

        public override string ToString()
        {
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

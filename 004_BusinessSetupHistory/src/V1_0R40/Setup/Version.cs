/*
 * Holds a four-part version (major, minor, build type, build number), compares versions field by
 * field and formats them as text.
 */
using System;

namespace BusinessSetupHistory.V1_0R40.Setup
{
    public class Version : IEquatable<Version>
    {
        public Byte Major;
        public Byte Minor;
        public BuildType Type;
        public Byte Build;

        public enum BuildType
        {
            D = 0,
            A,
            B,
            R
        }

        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields from other, which must not be null.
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
            // XORs the four fields; for 1, 0, R (3) and 40 the hash is 1 ^ 0 ^ 3 ^ 40 = 42.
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

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // Type prints as its enum name, so Major 1, Minor 0, Type R and Build 40 give V1_0R40.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

/*
 * Holds a version as major and minor numbers, a build type and a build number. It gives exact
 * equality and formats the version as a compact tag.
 */
using System;

namespace BusinessSetupHistory.V1_0R21.Setup
{
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// The members take the values 0 to 3 in declaration order, and those values feed the hash.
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
        {

        }

        /// <summary>
        /// Copies all four fields. A null argument throws NullReferenceException.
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
            // For Major 1, Minor 0, Type R (3) and Build 21: 1 ^ 0 ^ 3 ^ 21 = 23.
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

            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 21 format as "V1_0R21".
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

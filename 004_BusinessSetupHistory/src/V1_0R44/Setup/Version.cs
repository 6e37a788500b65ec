/*
 * Represents a version as major, minor, build type and build number, with value equality, a copy
 * constructor and a compact string form.
 */
using System;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    public class Version : IEquatable<Version>
    {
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
        /// Copies the four fields; passing null throws NullReferenceException.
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
            // XORs all four parts; for 1, 0, R (enum value 3) and 44 this gives 1 ^ 0 ^ 3 ^ 44 =
            // 46.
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
            // For Major 1, Minor 0, Type R and Build 44 the result is "V1_0R44".
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

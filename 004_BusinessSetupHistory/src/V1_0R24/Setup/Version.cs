/*
 * Represents a version as major, minor, build type and build, with value equality and a compact
 * string form.
 */
using System;

namespace BusinessSetupHistory.V1_0R24.Setup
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
        /// Copies the four fields of other, which must not be null.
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
            // XOR of the four values: 1, 0, R (3) and 24 give 1 ^ 0 ^ 3 ^ 24 = 26, and swapping
            // major and minor gives the same hash.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version is null)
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
            // Enum values print as their names, so major 1, minor 0, type R and build 24 give
            // "V1_0R24".
            return $"V{Major}_{Minor}{Type}{Build}";
        }
	}
}

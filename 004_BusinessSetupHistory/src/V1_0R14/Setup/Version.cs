/*
 * Represents a version as a major number, a minor number, a build type letter and a build number,
 * with value equality and a compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R14.Setup
{
    public class Version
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
        /// Copies all four fields; other must not be null.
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
            // The fields are XORed, so 1, 0, R and 14 give 1 ^ 0 ^ 3 ^ 14 = 12; versions with
            // major and minor swapped share a hash, and Equals tells them apart.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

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
            // The enum name is printed, so 1, 0, R and 14 become V1_0R14.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

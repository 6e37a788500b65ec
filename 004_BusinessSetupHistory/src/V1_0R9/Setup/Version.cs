/*
 * Holds a version as a major number, a minor number, a build type and a build number. It provides
 * value equality, a copy constructor and a compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class Version
    {
        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public enum BuildType
        {
            D,
            A,
            B,
            R
        }

        public Version()
        {
        }

        /// <summary>
        /// other must be non-null; its four fields are copied one by one.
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
            // XOR keeps equal versions on equal hashes but ignores order, so major 1 with minor 2
            // hashes the same as major 2 with minor 1 when type and build match.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version == null)
                return false;
            if (ReferenceEquals(this, version))
                return true;
            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // The enum prints as its member name, so Major 1, Minor 0, type R and Build 9 give
            // V1_0R9.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

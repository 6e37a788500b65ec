/*
 * Represents a version as major, minor, build type and build number, with value equality and a
 * compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R25.Setup
{
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// The members have underlying values 0 through 3 in declared order, and these values feed
        /// into GetHashCode.
        /// </summary>
        public enum BuildType { D, A, B, R }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields. other must not be null.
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
            // XOR of the fields: 1, 0, R (3) and 25 give 1 ^ 0 ^ 3 ^ 25 = 27. Equal versions
            // always match, though swapping Major and Minor gives the same hash.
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
            // Major 1, Minor 0, Type R and Build 25 render as V1_0R25.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

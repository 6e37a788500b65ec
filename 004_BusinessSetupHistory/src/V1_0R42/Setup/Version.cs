/*
 * Represents a version as major, minor, build type and build number, with a copy constructor,
 * exact field-wise equality and a compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// </summary>
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// D is 0, and A, B and R follow implicitly as 1, 2 and 3.
        /// </summary>
        public enum BuildType
        {
            D = 0,
            A,
            B,
            R,
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// All four fields are copied; a null argument throws NullReferenceException on the first
        /// field read.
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
            // XOR of the four fields. Swapped fields share a hash, for example Major 1 with Minor
            // 2 and Major 2 with Minor 1, which is allowed because only equal versions need to
            // share one.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (ReferenceEquals(null, version))
                return false;

            if (ReferenceEquals(this, version))
                return true;

            return Major == version.Major
                   && Minor == version.Minor
                   && Type == version.Type
                   && Build == version.Build;
        }

        public override string ToString()
        {
            // Type prints by its enum name, so Major 1, Minor 0, Type R and Build 42 give V1_0R42.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

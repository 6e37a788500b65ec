/*
 * Holds a version as major, minor, build type and build number. It offers a copy constructor,
 * exact equality, an XOR hash and a compact string form.
 */
using System;

namespace BusinessSetupHistory.V1_0R34.Setup
{
    public class Version : IEquatable<Version>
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

        public Version() { }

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
            // For example, 1, 0, R (3) and 34 give 1 ^ 0 ^ 3 ^ 34 = 32. Different versions can
            // share a hash.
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

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // The enum prints by name, so 1, 0, R and 34 format as "V1_0R34".
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

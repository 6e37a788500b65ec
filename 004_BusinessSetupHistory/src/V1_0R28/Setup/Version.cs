/*
 * Represents a version as major, minor, build type and build number, with a copy constructor,
 * value equality and a text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Members take the values 0 to 3 in declaration order, and those values feed the hash
        /// code.
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R
        };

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
            // XOR of the four parts. For 1, 0, R (3) and 28 it gives 1 ^ 0 ^ 3 ^ 28 = 30.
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

        /// <summary>
        /// Type prints as its enum name, so 1, 0, R, 28 becomes V1_0R28.
        /// </summary>
        public override string ToString()
        {
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

/*
 * Holds a four-part setup version (major, minor, build type, build number) with value equality, a
 * copy constructor that Clone uses, and a compact text form. Equality compares all four fields,
 * and the hash XORs the same four, so equal versions always hash alike.
 */
using System;

namespace ModelSetupHistory.V1_0R21.Setup
{
    public class Version : IEquatable<Version>
    {
        public enum BuildType
        {
            D,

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
        /// The argument must not be null; every field is a byte or enum, so the copy shares nothing
        /// with the source.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public Version Clone()
        {
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // For example, 1, 0, R (3) and 21 give 1^0^3^21 = 23; swapping Major and Minor yields
            // the same hash.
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
            // The enum name is printed as is, so 1, 0, R and 21 render as V1_0R21.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

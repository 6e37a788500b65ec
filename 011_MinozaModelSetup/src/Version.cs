/*
 * Represents a setup format version as major, minor, build type and build number, with field-wise
 * equality, a copy constructor that Clone uses, and a compact string form.
 */
using System;

namespace Minoza.Model.Setup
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
        { }

        /// <summary>
        /// Copies the four fields; a null argument throws NullReferenceException.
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
            // XORs the four values directly; for V1_0R36, where R is enum value 3, the hash is 1 ^
            // 0 ^ 3 ^ 36 = 38.
            return Major
                   ^ Minor
                   ^ (int)Type
                   ^ Build;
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
            // For example, Major 1, Minor 0, Type R and Build 36 give V1_0R36.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

/*
 * Represents a version as three bytes plus a build letter, formats it as a compact tag and
 * compares it by value.
 */
using System;

namespace ModelSetupHistory.V1_0R36.Setup
{
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Declaration order gives D = 0, A = 1, B = 2 and R = 3, the numbers the hash uses, while
        /// ToString prints the member name.
        /// </summary>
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
        /// Copies all four fields, and a null argument throws a NullReferenceException.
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
            // Example: 1.0 R36 gives 1 ^ 0 ^ 3 ^ 36 = 38. With XOR, swapped field values collide,
            // and Equals still tells them apart.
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
            // Example: Major 1, Minor 0, Type R and Build 36 yield V1_0R36.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

/*
 * Four-part version number (major, minor, build type, build) with field-wise equality, copying and
 * a compact text form. Clone goes through the copy constructor, and both Equals overloads end in
 * the typed field comparison.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ModelSetupHistory.V1_0R30.Setup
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
        /// Copies all four fields, so the copy compares equal to the source. A null argument throws
        /// NullReferenceException.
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
            // The bytes and enum value are XORed as ints. For 1, 0, R (value 3), 30 this gives 1 ^
            // 0 ^ 3 ^ 30 = 28, and different versions can share a hash.
            return Major ^ Minor ^  (int)Type ^  Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        [SuppressMessage("ReSharper", "InvertIf")]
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

            return Major == version.Major && Minor == version.Minor
                                          && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // For Major 1, Minor 0, Type R and Build 30, this yields "V1_0R30".
            return $"V{Major}_{Minor}{Type.ToString()}{Build}";
        }
    }
}

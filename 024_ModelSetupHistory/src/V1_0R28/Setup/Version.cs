/*
 * A four-part version made of three bytes and a build type, with value equality, a copy
 * constructor used by Clone and a compact text form.
 */
using System;

namespace ModelSetupHistory.V1_0R28.Setup
{
    public class Version : IEquatable<Version>
    {
        public byte Major { get; set; }
        public byte Minor { get; set; }
        public BuildType Type { get; set; }
        public byte Build { get; set; }

        public Version()
        {
        }

        /// <summary>
        /// Throws if other is null, since each field is read from it.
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

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // XOR of the parts: 1, 0, R (3) and 28 give 1 ^ 0 ^ 3 ^ 28 = 30; since XOR ignores
            // position, swapping Major and Minor yields the same hash.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        /// <inheritdoc />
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

            if (this == version)
            {
                return true;
            }

            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Example: Major 1, Minor 0, type R and Build 28 give "V1_0R28".
            return $"V{Major}_{Minor}{Type}{Build}";
        }

        /// <summary>
        /// Values follow declaration order from 0, so reordering the members changes both the casts
        /// and the hash values.
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R
        }
    }
}

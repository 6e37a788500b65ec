/*
 * A version made of major and minor bytes, a build type and a build byte. It can be copied,
 * compared field by field and formatted as a short tag.
 */
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class Version : IEquatable<Version>
    {
        public byte Major;
        public byte Minor;
        /// <summary>
        /// Modifier indicating publication type
        /// </summary>
        public enum BuildType { D, A, B, R } // Dev, Alpha, Beta, Release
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

        #region IEquatable

        /// <inheritdoc cref="object.GetHashCode" />
        public override int GetHashCode()
        {
            // The fields are XORed without shifts. Example: 1, 0, R (value 3 in declaration order)
            // and 41 give 1 ^ 0 ^ 3 ^ 41 = 43, so versions with swapped values can share a hash.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        /// <inheritdoc cref="object.Equals(object)" />
        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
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

        #endregion IEquatable

        /// <inheritdoc cref="object.ToString" />
        public override string ToString()
        {
            // The enum prints as its name, so Major 1, Minor 0, Type R and Build 41 format as
            // "V1_0R41".
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

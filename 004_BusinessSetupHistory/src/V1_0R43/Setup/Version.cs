/*
 * Holds a major, minor, build type and build number, compares versions field by field and formats
 * them as text. For Major 1, Minor 0, Type R and Build 43, ToString gives V1_0R43 and GetHashCode
 * gives 1 ^ 0 ^ 3 ^ 43 = 41.
 */
using System;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class Version : IEquatable<Version>
    {
        public byte Major;

        public byte Minor;

        public BuildType Type;

        public byte Build;

        public Version()
        { }
        
        /// <summary>
        /// Copies all four fields from other, which must not be null.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        #region equals
        public override int GetHashCode() => Major ^ Minor ^ (int)Type ^ Build;

        public override bool Equals(object other) => Equals(other as Version);

        public bool Equals(Version version)
        {
            if (version is null)
                return false;
            if (ReferenceEquals(this, version))
                return true;

            return Major == version.Major
                && Minor == version.Minor
                && Type == version.Type
                && Build == version.Build;
        }
        #endregion

        public override string ToString() =>
            $"V{Major}_{Minor}{Type}{Build}";

        #region types
        /// <summary>
        /// The members take the values 0 to 3 in declaration order. GetHashCode casts Type to int,
        /// so reordering them changes hash codes.
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R
        }
        #endregion
    }
}

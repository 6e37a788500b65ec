/*
 * Represents a four-part version number (major, minor, build type and build). It provides a copy
 * constructor, equality on all four parts and a compact string form.
 */
using System;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class Version : IEquatable<Version>
    {
        public enum BuildType
        {
            D = 0,
            A = 1,
            B = 2,
            R = 3,
        }
        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields, and a null argument throws NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        #region Equality

        /// <summary>
        /// For example, 1, 0, R (3) and 47 give 1^0^3^47 = 45. XOR collides often, but equal
        /// versions always hash the same.
        /// </summary>
        public override int GetHashCode() { return Major ^ Minor ^ (int)Type ^ Build; }
        public override bool Equals(object other) { return Equals(other as Version); }
        public bool Equals(Version version)
        {
            if (version == null) { return false; }           
            if (ReferenceEquals(this, version)) { return true; }

            return Major == version.Major
                   && Minor == version.Minor
                   && Type == version.Type
                   && Build == version.Build;
        }

        #endregion

        #region Serialization

        public override string ToString()
        {
            // The enum prints as its member name, so 1, 0, R and 47 render as V1_0R47.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }

        #endregion
    }
}

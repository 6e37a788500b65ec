/*
 * Represents a version as major, minor, build type and build bytes, with value equality, a copy
 * constructor and a compact text form.
 */
using System;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class Version : IEquatable<Version>
    {
        #region Enumerations

        public enum BuildType
        {
            D,
            A,
            B,
            R
        }

        #endregion

        #region Variables

        public byte Major;

        public byte Minor;

        public BuildType Type;

        public byte Build;
        #endregion

        #region Constructors

        public Version()
        {
        }

        /// <summary>
        /// A null argument throws NullReferenceException on the first field read.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        #endregion

        #region Methods

        public Version Clone()
        {
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // XORs the four fields. With D, A, B and R numbered 0 to 3, Major 1, Minor 0, Type R
            // and Build 35 give 1 ^ 0 ^ 3 ^ 35 = 33.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        #endregion

        #region IEquatable<Version> Methods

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
            return
                Major == version.Major &&
                Minor == version.Minor &&
                Type == version.Type &&
                Build == version.Build;
        }

        public override string ToString()
        {
            // Places no separators between minor, type and build, so the version above prints as
            // V1_0R35.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
        #endregion
    }
}

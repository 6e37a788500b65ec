/*
 * Holds a four-part version of major, minor, build-type letter and build, with copying, exact
 * value equality and a text form. ToString puts the enum letter between minor and build, so Major
 * 1, Minor 0, Type R and Build 48 gives V1_0R48.
 */
using System;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class Version : IEquatable<Version>
    {
        public enum BuildType
        {
            D, //DEVELOPMENT
            A, //ALPHA
            B, //BETA
            R, //RELEASE
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        #region Public methods

        public Version()
        {

        }

        /// <summary>
        /// Copies field by field; other must not be null, or the first read throws
        /// NullReferenceException.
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
            // Equal versions get equal hashes, but XOR also lets 1.2 and 2.1 with the same type
            // and build collide; Equals still tells them apart.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (ReferenceEquals(null, version))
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
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }

        #endregion
    }
}

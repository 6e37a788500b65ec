using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R29.Setup
{
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// Member order fixes the underlying values D=0, A=1, B=2, R=3, which feed the hash.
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

        #region Constructor

        public Version()
        {
        }

        /// <summary>
        /// Throws NullReferenceException if other is null.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        #endregion Constructor

        #region Public Methods

        public override int GetHashCode()
        {
            // Example: 1.0 R29 gives 1 ^ 0 ^ 3 ^ 29 = 31. XOR lets different versions share a
            // hash, for instance when Major and Minor are swapped.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version == null)
                return false;
            if (ReferenceEquals(this, version))
                return true;
            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        /// <summary>
        ///     Return the short string. The short string is of kind "VX_YA" (X is Major, Y is Minor, A is build type and Build is
        ///     the build number)
        /// </summary>
        /// <returns>the version in its short string type</returns>
        public override string ToString()
        {
            // Type prints by its name, so 1, 0, R, 29 gives "V1_0R29".
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }

        #endregion Public Methods
    }
}

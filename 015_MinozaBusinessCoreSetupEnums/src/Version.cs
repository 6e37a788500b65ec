using System;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Represents the software version.
    /// </summary>
    public class Version : IEquatable<Version>
    {
        #region Enums
        /// <summary>
        /// Specify the build types.
        /// D = Debug
        /// A = Alpha
        /// B = Beta
        /// R = Release
        /// </summary>
        public enum BuildType
        {
            /// <summary>
            /// Members take the values 0 to 3 in declaration order. Reordering them changes the
            /// stored numbers and the hash.
            /// </summary>
            D,
            A,
            B,
            R,

        }
        #endregion

        #region Fileds
        /// <summary>
        /// Major version.
        /// </summary>
        public byte Major;

        /// <summary>
        /// Minor version.
        /// </summary>
        public byte Minor;

        /// <summary>
        /// Build type.
        /// </summary>
        public BuildType Type;

        /// <summary>
        /// Build.
        /// </summary>
        public byte Build;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Version"/> class.
        /// </summary>
        public Version() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Version"/> class.
        /// </summary>
        /// <param name="other">The another instance.</param>
        public Version(Version other)
        {
            // Throws NullReferenceException when other is null.
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }
        #endregion

        #region IEquatable

        #region Ovverride
        /// <summary>
        /// Override of the virtual method GetHashCode()
        /// </summary>
        public override int GetHashCode()
        {
            // Example: Major 1, Minor 0, Type R (3), Build 50 gives 1^0^3^50 = 48. XOR ignores
            // which field a value came from, so 1.2 and 2.1 with the same type and build share a
            // hash.
            return Major ^ Minor ^ (int)Type ^ Build;
        }
        /// <summary>
        /// Override of the virtual method Equals(Object)
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }
        #endregion

        #region IEquatable members

        /// <summary>
        /// Compare 2 Version objects.
        /// </summary>
        /// <param name="version">Version object to compare.</param>
        /// <returns> Return if the 2 Version objects are identicals.</returns>
        public bool Equals(Version version)
        {
            if (version == null) return false;
            if (ReferenceEquals(this, version)) return true;
            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }
        #endregion
        #endregion

        #region Method

        /// <summary>
        /// Override of the virtual method ToString().
        /// </summary>
        public override string ToString()
        {
            // Major 1, Minor 0, R, Build 50 gives "V1_0R50"; the build type prints as its letter
            // name.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
        #endregion
    }
}

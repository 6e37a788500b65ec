/*
 * Represents a version as major, minor, build type and build bytes, with a copy constructor, exact
 * equality on all four fields and a compact text form.
 */
using System;

namespace BusinessSetupHistory.V1_0R1.Setup
{
    /// <summary>
    /// Version number
    /// </summary>
    public class Version
    {
        #region Attributes

        public byte Major;

        public byte Minor;

        public Version.BuildType Type;

        public byte Build;

        #endregion

        #region Methods
        /// <summary>
        /// Default constructor
        /// </summary>
        public Version()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other"> Element to copy</param>
        public Version(Version other)
        {
            // Every field is read from other, so other must not be null.
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override int GetHashCode()
        {
            // XOR of the four fields, with Type as its enum index, so 1, 0, R and 1 give 1 ^ 0 ^ 3
            // ^ 1 = 3. Swapping Major and Minor gives the same hash, and Equals then tells the two
            // apart.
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

            return (Major == version.Major) && (Minor == version.Minor) && (Type == version.Type) && (Build == version.Build);
        }

        public override string ToString()
        {
            // Type prints by name, so 1, 0, R and 1 give V1_0R1, and the letter separates Minor
            // from Build.
            return String.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
        #endregion

        #region Nested type
        /// <summary>
        /// Build type
        /// </summary>
        public enum BuildType
        {
            D,
            A,
            B,
            R
        };
        #endregion

    }
}

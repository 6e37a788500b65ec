using System;

namespace BusinessSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Represent a version of the history
    /// </summary>
    public class Version
    {
        /// <summary>
        /// List of types of builds available in Felix.
        /// </summary>
        public enum BuildType
        {
            /// <summary>
            /// Debug version of Felix
            /// </summary>
            D,
            /// <summary>
            /// Released version of Felix after verification
            /// </summary>
            A,
            /// <summary>
            /// Released version on users's sites
            /// </summary>
            B,
            /// <summary>
            /// Release candidate Version of Felix
            /// </summary>
            R
        }

        /// <summary>
        /// Major
        /// </summary>
        public byte Major;

        /// <summary>
        /// Minor
        /// </summary>
        public byte Minor;

        /// <summary>
        /// Type of build of Felix
        /// </summary>
        public BuildType Type;

        /// <summary>
        /// Build
        /// </summary>
        public byte Build;

        /// <summary>
        /// Constructor
        /// </summary>
        public Version()
        {
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="other">instance to copy from</param>
        public Version(Version other)
        {
            // Each field is copied by value. A null argument throws NullReferenceException.
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }

        /// <summary>
        /// Get a hash code for this instance.
        /// </summary>
        /// <returns>A hash code value for this instance.</returns>
        /// <remarks>To get the hash code, all properties <see cref="Major"/>, <see cref="Minor"/>, <see cref="Type"/>, <see cref="Build"/> are exclusively XOR'd because exclusif cases are very low.</remarks>
        public override int GetHashCode()
        {
            // This hash uses the same four fields as Equals, so equal versions always share a
            // hash. Each operand fits in a byte and Type runs from 0 to 3, so the result stays
            // within 0 to 255. Example: 1, 0, R (3), 6 gives 1 ^ 0 ^ 3 ^ 6 = 4. Swapping Major and
            // Minor gives the same hash, and Equals still tells them apart.
            return Major ^ Minor ^ (int) Type ^ Build;
        }

        /// <summary>
        /// Determines whether this instance and another specified object have the same value. (Assumes that the object is an <see cref="Version"/>)
        /// </summary>
        /// <param name="other">The object to compare to this instance.</param>
        /// <returns>True if the value of the value parameter is the same as this instance; otherwise, false</returns>
        public override bool Equals(object other)
        {
            return this.Equals(other as Version);
        }

        /// <summary>
        /// Determines whether this instance and another specified object have the same value.
        /// </summary>
        /// <param name="version">The object to compare to this instance.</param>
        /// <returns>True if the value of the value parameter is the same as this instance; otherwise, false</returns>
        /// <remarks>To be considered equal to another <see cref="Version"/>, the two instances must have the same <see cref="Major"/>, <see cref="Minor"/>, <see cref="Type"/> and <see cref="Build"/>.</remarks>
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

            return (this.Major == version.Major)
                && (this.Minor == version.Minor)
                && (this.Type == version.Type)
                && (this.Build == version.Build);
        }

        /// <summary>
        /// Gets the version as a formatted <see cref="String" />.
        /// </summary>
        /// <returns>The formatted <see cref="String" /> of the version.</returns>
        public override string ToString()
        {
            // Type prints by its enum name, so 1, 0, R, 6 gives "V1_0R6". Minor and Build print
            // without padding.
            return String.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

namespace BusinessSetupHistory.V1_0R7.Setup
{
    /// <summary>
    /// Represents the class containing information between versions
    /// </summary>
    public class Version
    {
        /// <summary>
        /// Represent the Major second number of the version number
        /// </summary>
        /// <remarks>
        /// <para>Major and Minor number represent Major and Minor number of this SetupFile Type version</para>
        /// </remarks>
        public byte Major;

        /// <summary>
        /// Represent the minor number of the version number
        /// </summary>
        /// <remarks>
        /// <para>Major and Minor number represent Major and Minor number of this SetupFile Type version</para>
        /// </remarks>
        public byte Minor;

        /// <summary>
        /// Represent the type of build this is.
        /// </summary>
        /// <remarks>
        /// <para>This can be Delivery, Alpha, Beta or Release</para>
        /// </remarks>
        public BuildType Type;

        /// <summary>
        /// Represent the build number of the version number
        /// </summary>
        public byte Build;
        /// <summary>
        /// The enumeration that represents the type of build.
        /// </summary>
        public enum BuildType
        {
            /// <summary>
            /// This represents a delivery build.
            /// </summary>
            D,
            /// <summary>
            /// This represents an alpha build.
            /// </summary>
            A,
            /// <summary>
            /// This represents a beta build.
            /// </summary>
            B,
            /// <summary>
            /// This represents a release build.
            /// </summary>
            R
        }

        /// <summary>
        /// Constructor of the Version
        /// </summary>
        public Version()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">other object to copy</param>
        public Version(Version other)
        {
            // Copies field by field; the argument must not be null.
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        /// <summary>
        /// Returns a hash value for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures such as a hash table.</returns>
        public override int GetHashCode()
        {
            // XOR of the four parts. For example, 1, 0, R (enum value 3) and 7 give 1 ^ 0 ^ 3 ^ 7
            // = 5. Different versions can share a hash, and Equals then tells them apart.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current Version.
        /// </summary>
        /// <param name="other">The System.Object to compare with the current Version.</param>
        /// <returns>true if the specified System.Object is equal to the current Version; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        /// <summary>
        /// Returns if this Version instance is equal to the given Version instance.
        /// </summary>
        /// <param name="version">The version to compare with.</param>
        /// <returns>true if both versions are equal, false otherwise or if the given version is null.</returns>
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

            // All four parts must match exactly, including the build type.
            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The enum prints by name, so Major 1, Minor 0, Type R and Build 7 give "V1_0R7". A
            // Version made with the parameterless constructor has Type D, the first enum value,
            // and prints as "V0_0D0".
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

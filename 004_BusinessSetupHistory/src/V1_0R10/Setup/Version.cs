namespace BusinessSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Version information element
    /// </summary>
    public class Version
    {
        /// <summary>
        /// Types of builds for setup version computation.
        /// </summary>
        public enum BuildType
        {
            /// <summary>
            /// Dev
            /// </summary>
            D,

            /// <summary>
            /// Alpha
            /// </summary>
            A,

            /// <summary>
            /// Beta
            /// </summary>
            B,

            /// <summary>
            /// RC
            /// </summary>
            R
        }

        /// <summary>
        /// All parts start at zero, and Type starts at BuildType.D, the first enum member.
        /// </summary>
        public Version()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="Version"/> class.
        /// </summary>
        /// <param name="other">The other Version</param>
        public Version(Version other)
        {
            // Copies all four parts. other must not be null or this throws NullReferenceException.
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        /// <summary>
        /// Major version
        /// </summary>
        public byte Major;

        /// <summary>
        /// Minor version
        /// </summary>
        public byte Minor;

        /// <summary>
        /// Build type, (alpha, beta, ...)
        /// </summary>
        public BuildType Type;

        /// <summary>
        /// Build number
        /// </summary>
        public byte Build;

        /// <summary>
        /// Returns hashcode
        /// </summary>
        /// <returns>hashcode</returns>
        public override int GetHashCode()
        {
            // Equal versions always hash alike. Versions that are not equal can collide: V1_2D3
            // and V2_1D3 both give 1^2^0^3 = 0.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        /// <summary>
        /// Tests whether this version is equal to another object.
        /// </summary>
        /// <param name="other">the object with which to compare this version</param>
        /// <returns>true if <paramref name="other"/> is an version equal to
        /// this version</returns>
        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        /// <summary>
        /// Tests whether this version is equal to another object.
        /// </summary>
        /// <param name="version">the object with which to compare this version</param>
        /// <returns>true if <paramref name="version"/> is an version equal to
        /// this version</returns>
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

            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns> a string representation</returns>
        public override string ToString()
        {
            // Type prints as its member letter: Major 1, Minor 0, Type R, Build 10 gives
            // "V1_0R10". Only that letter separates the Minor digits from the Build digits.
            return $"V{Major}_{Minor}{Type}{Build}";
        }
    }
}

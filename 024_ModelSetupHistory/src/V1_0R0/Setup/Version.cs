/*
 * Represents a version as major, minor, build type and build numbers, with value equality, copying
 * and a compact string form. Clone goes through the copy constructor, and equality, hash and
 * ToString all use the same four fields.
 */
namespace ModelSetupHistory.V1_0R0.Setup
{
    /// <summary>
    /// Version information
    /// </summary>
    public class Version : System.IEquatable<Version>
    {
        public enum BuildType
        {
            /// <summary>
            /// The declared order gives D=0, A=1, B=2 and R=3; these numbers feed GetHashCode.
            /// </summary>
            D, A, B, R
        }

        #region C O N S T R U C T O R ( S ) & D E S T R U C T O R

        /// <summary>
        /// Constructor
        /// </summary>
        public Version()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="other"></param>
        public Version(Version other)
        {
            // other must be non-null, because its fields are read without a check.
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        #endregion C O N S T R U C T O R ( S ) & D E S T R U C T O R

        #region MEMBERS

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;
        #endregion MEMBERS

        #region Methods

        /// <summary>
        /// Deep copy this object.
        /// </summary>
        /// <returns>Cloned version.</returns>
        public Version Clone()
        {
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // XOR of the four values: 1, 0, R (3), 0 gives 1^0^3^0 = 2. Swapping Major and Minor
            // yields the same hash.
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
            // Type prints as its enum name, so 1, 0, R, 0 gives V1_0R0.
            return $"V{Major}_{Minor}{Type}{Build}";
        }

        #endregion Methods
    }
}

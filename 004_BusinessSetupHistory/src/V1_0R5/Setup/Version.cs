/*
 * Holds a version made of major, minor, build type and build numbers, with a copy constructor,
 * value equality and a compact string form.
 */
using System;

namespace BusinessSetupHistory.V1_0R5.Setup
{
    public class Version
    {
        #region Type
        public enum BuildType
        {
            D, 
            A, 
            B, 
            R
        }
        #endregion

        #region Descriptors
        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;
        #endregion

        #region Ctors
        public Version() { }
        /// <summary>
        /// Copies all four fields. The argument other must not be null, or a NullReferenceException
        /// is thrown.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type  = other.Type;
            Build = other.Build;
        }
        #endregion

        #region Public methods
        public override int GetHashCode()
        {
            // Example: Major 1, Minor 0, Type R (enum value 3) and Build 5 hash to 1^0^3^5 = 7.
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

            return Major == version.Major
                && Minor == version.Minor
                && Type == version.Type
                && Build == version.Build;
        }

        public override string ToString()
        {
            // The enum prints by member name, so Major 1, Minor 0, Type R and Build 5 give V1_0R5.
            return String.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
        #endregion
    }
}

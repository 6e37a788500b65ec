/*
 * Represents a version as a major number, a minor number, a build type and a build number, each
 * stored in one byte except the type. Equality compares all four fields exactly, and the hash code
 * XORs them. ToString writes V, the major number, an underscore, the minor number, the type letter
 * and the build number.
 */
using System;

namespace BusinessSetupHistory.V1_0R30.Setup
{
    public class Version : IEquatable<Version>
    {
        #region Public Fields

        public byte Major;
                
        public byte Minor;
        
        public BuildType Type;

        public byte Build;
        
        #endregion Public Fields

        #region Public Class Enums

        /// <summary>
        /// Declares D, A, B and R with the implicit values 0 to 3.
        /// </summary>
        public enum BuildType : int
        {
            D,
            A,
            B,
            R
        }

        #endregion

        #region Constructors
        
        public Version() {}
        
        /// <summary>
        /// Copies all four fields. other must not be null, because the first field read would throw
        /// NullReferenceException.
        /// </summary>
        public Version(Version other)
        {
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        #endregion Constructors

        #region Public Methods

        public override int GetHashCode()
        {
            unchecked
            {
                // Example: 1, 0, R (3) and 30 hash to 1 ^ 0 ^ 3 ^ 30 = 28. XOR lets different
                // versions collide, such as 1.2 and 2.1, which costs only lookup speed.
                return Major ^ 
                       Minor ^ 
                       ((int) Type) ^
                       Build;
            }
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
            
            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        public override string ToString()
        {
            // Enum formatting writes the member name, so Major 1, Minor 0, Type R and Build 30
            // give V1_0R30.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }

        #endregion Public Methods
    }
}

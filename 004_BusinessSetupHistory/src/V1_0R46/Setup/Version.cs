/*
 * Represents a firmware version as major, minor, build type and build number, with exact field
 * equality and a formatted text form.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    /// <summary>
    /// Datatype that represent a firware version : V{Major}_{Minor}{BuildType}{Build}
    /// </summary>
    public class Version : IEquatable<Version>
    {
        /// <summary>
        /// ToString prints the member name rather than its number.
        /// </summary>
        public enum BuildType
        {
            D = 0,
            A = 1,
            B = 2,
            R = 3
        }

        public byte Major;
        public byte Minor;
        public BuildType Type;
        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies the four fields. A null argument throws NullReferenceException.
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
            // XOR of the four fields. Example: 1, 0, R (3) and 46 give 1^0^3^46 = 44. Versions
            // such as 1.2 and 2.1 with the same type and build share a hash, and Equals still
            // tells them apart.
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

            // All four fields must match exactly, with no tolerance.
            return Major == version.Major && Minor == version.Minor && Type == version.Type && Build == version.Build;
        }

        public override string ToString()
        {
            // Example: Major 1, Minor 0, Type R and Build 46 format as V1_0R46.
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

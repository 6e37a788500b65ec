/*
 * Holds a four-part version number with value equality over all four parts and formats it as a
 * text tag.
 */
using System;

namespace BusinessSetupHistory.V1_0R22.Setup
{
    public class Version : IEquatable<Version>
    {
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

        public Version()
        {
            // Default
        }

        /// <summary>
        /// Copies the four fields one by one; a null argument throws NullReferenceException on the
        /// first read.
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
            // XORs the parts, with the enum at its declared position 0 to 3. For 1, 0, R, 22 this
            // is 1^0^3^22 = 20, and swapped parts, such as Major and Minor, give the same hash.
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

            return
                Major == version.Major &&
                Minor == version.Minor &&
                Type == version.Type &&
                Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 22 print as V1_0R22, since the enum prints its
            // name.
            return string.Format("V{0}_{1}{2}{3}",
                Major.ToString(),
                Minor.ToString(),
                Type.ToString(),
                Build.ToString());
        }
    }
}

/*
 * Stores a four-part version (major, minor, build type letter, build number), compares all four
 * parts exactly and formats them as text. Inside this namespace, the name Version refers to this
 * class, not System.Version.
 */
using System;

namespace BusinessSetupHistory.V1_0R15.Setup
{
    public class Version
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
        }

        /// <summary>
        /// Copies each part from other, which must not be null.
        /// </summary>
        public Version(Version other)
        {
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }

        public override int GetHashCode()
        {
            // XOR mixes the parts; for 1, 0, R (underlying 3) and 15 it gives 1 ^ 0 ^ 3 ^ 15 = 13.
            return this.Major ^ this.Minor ^ (int)this.Type ^ this.Build;
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as Version);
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

            return this.Major == version.Major &&
                   this.Minor == version.Minor &&
                   this.Type == version.Type &&
                   this.Build == version.Build;
        }

        public override string ToString()
        {
            // Enum values print as their names, so Major 1, Minor 0, Type R and Build 15 give
            // "V1_0R15".
            return string.Format("V{0}_{1}{2}{3}", new object[] { this.Major, this.Minor, this.Type, this.Build });
        }
    }
}

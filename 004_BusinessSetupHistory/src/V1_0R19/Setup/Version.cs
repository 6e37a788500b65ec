/*
 * Holds a major/minor/build-type/build version that can be copied and compared field by field;
 * ToString renders Major 1, Minor 0, Type R, Build 19 as "V1_0R19".
 */
using System;

namespace BusinessSetupHistory.V1_0R19.Setup
{
    public class Version
    {
        public byte Major;
        public byte Minor;

        public enum BuildType
        {
            D,
            A,
            B,
            R
        }

        public BuildType Type;

        public byte Build;

        public Version()
        {
        }

        /// <summary>
        /// Copies all four fields; other must be non-null, or the first read throws.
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
            // XOR of the four fields, so equal versions always hash alike, while 1.2 and 2.1 with
            // the same type and build share a hash.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(object other)
        {
            // A null or non-Version argument becomes null through as and yields false.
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

            return this.Major == version.Major && this.Minor == version.Minor &&
                this.Type == version.Type && this.Build == version.Build;
        }

        public override string ToString()
        {
            return string.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

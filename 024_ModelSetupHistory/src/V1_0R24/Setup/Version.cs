/*
 * Holds a version as major, minor, build-type and build bytes, with a copy constructor behind
 * Clone, value equality, an XOR hash and a compact string form.
 */
using System;

namespace ModelSetupHistory.V1_0R24.Setup
{
    public class Version : IEquatable<Version>
    {
        public enum BuildType
        {
            /// <summary>
            /// D is 0, and A, B and R follow as 1, 2 and 3; these numbers feed the hash.
            /// </summary>
            D = 0,
            A,
            B,
            R
        }

        public byte Major = 0;
        public byte Minor = 0;
        public Version.BuildType Type = BuildType.D;
        public byte Build = 0;

        public Version()
        {
        }

        public Version(Version other)
        {
            this.Major = other.Major;
            this.Minor = other.Minor;
            this.Type = other.Type;
            this.Build = other.Build;
        }

        public Version Clone()
        {
            return new Version(this);
        }

        public override int GetHashCode()
        {
            // XOR of small values collides easily, and equality still decides. For example, 1, 0,
            // R, 24 gives 1 ^ 0 ^ 3 ^ 24 = 26.
            return (int)this.Major ^ (int)this.Minor ^ (int)this.Type ^ (int)this.Build;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version == null)
                return false;

            if (Object.ReferenceEquals(this, version))
                return true;

            return this.Major == version.Major &&
                this.Minor == version.Minor &&
                this.Type == version.Type &&
                this.Build == version.Build;
        }

        public override string ToString()
        {
            // The build type prints by name, so Major 1, Minor 0, Type R and Build 24 give
            // V1_0R24.
            return String.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

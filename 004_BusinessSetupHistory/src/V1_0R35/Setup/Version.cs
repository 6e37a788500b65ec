/*
 * Identifies a version by major, minor, build type and build number. Versions are compared field
 * by field and printed as a compact tag.
 */
using System;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class Version : IEquatable<Version>
    {
        public enum BuildType { D, A, B, R }
        public Byte Major;
        public Byte Minor;
        public BuildType Type;
        public Byte Build;

        public Version()
        { }

        public Version(Version other)
        {
            // other must not be null. All four fields are value types, so the copy is independent
            // of the source.
            Major = other.Major;
            Minor = other.Minor;
            Type = other.Type;
            Build = other.Build;
        }

        public override int GetHashCode()
        {
            // The fields are XORed without mixing, so 1.0 R35 gives 1^0^3^35 = 33, where R is the
            // fourth enum member.
            return Major ^ Minor ^ (int)Type ^ Build;
        }

        public override bool Equals(Object other)
        {
            return Equals(other as Version);
        }

        public bool Equals(Version version)
        {
            if (version == null) { return false; }

            if (ReferenceEquals(this, version)) { return true; }

            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 35 print as V1_0R35.
            return String.Format("V{0}_{1}{2}{3}", Major, Minor, Type, Build);
        }
    }
}

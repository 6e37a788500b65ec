/*
 * Identifies a version by major, minor, build type and build number. Two versions match only when
 * all four parts are exactly equal, and ToString prints them in the same form as this namespace's
 * name.
 */
using System;

namespace BusinessSetupHistory.V1_0R20.Setup
{
    public class Version
    {
        public byte Major;
        public byte Minor;

        public BuildType Type;
        public byte Build;
        public Version() {}

        /// <summary>
        /// Copies the four fields one by one. All are value types, so the copy is independent of
        /// its source.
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
            // The XOR of the parts can collide: 1.2 and 2.1 with the same type and build hash
            // alike, while Equals still tells them apart.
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

            return Major == version.Major &&
                   Minor == version.Minor &&
                   Type == version.Type &&
                   Build == version.Build;
        }

        public override string ToString()
        {
            // Major 1, Minor 0, Type R and Build 20 give "V1_0R20", because the enum prints by
            // name.
            return $"V{Major}_{Minor}{Type}{Build}";
        }

        public enum BuildType
        {
            D,A,B,R
        }
    }
}
